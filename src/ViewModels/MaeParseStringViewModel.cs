/*
 * An int nResult and a JSON text, which the tests parse when nResult is 1.
 */
namespace WebApplicationBedsRateApi.ViewModels
{
    public class MaeParseStringViewModel
    {
        public int nResult { get; set; }
        public string sJsonResult { get; set; }
    }
}
