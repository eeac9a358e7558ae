/*
 * Extends ContentFilter with a countryCodes array, which stays null when unset.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class DestinationFilter : ContentFilter
    {
        public string[] countryCodes { get; set; }
    }
}
