/*
 * Adds nothing to ContentFilter beyond an explicit parameterless constructor.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class CountryFilter : ContentFilter
    {
        public CountryFilter() { }
    }
}
