/*
 * Wraps one int array of hotel codes for HotelAvailabilityFilter.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class hotels
    {
        public int[] hotel { get; set; }
    }
}
