/*
 * An int array of keyword codes with an allIncluded flag, for HotelAvailabilityFilter.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class keywords
    {
        public bool allIncluded { get; set; }
        public int[] keyword { get; set; }
    }
}
