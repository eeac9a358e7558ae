/*
 * Holds only the pagination object, nested inside the envelope's meta.
 */
namespace WebApplicationBedsRateApi.ViewModels
{
    public class MaeJsonMetaResponse
    {
        public MaeJsonPagination pagination { get; set; }
    }
}
