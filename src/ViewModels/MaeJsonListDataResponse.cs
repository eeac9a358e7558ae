/*
 * Envelope pairing an int result with any data object and a meta block.
 */
namespace WebApplicationBedsRateApi.ViewModels
{
    public class MaeJsonListDataResponse
    {
        public int result { get; set; }
        public object data { get; set; }
        public MaeJsonMetaResponse meta { get; set; }
    }
}
