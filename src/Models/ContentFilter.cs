/*
 * Shared content query values: fields, codes, language, a from/to int range and lastUpdateTime as
 * a string. CountryFilter and DestinationFilter extend this type.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class ContentFilter
    {
        public string[] fields { get; set; }
        public string[] codes { get; set; }
        public string language { get; set; }
        public int from { get; set; }
        public int to { get; set; }
        public bool useSecondaryLanguage { get; set; }
        public string lastUpdateTime { get; set; }
    }
}
