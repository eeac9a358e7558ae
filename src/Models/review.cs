/*
 * A review type with a min/max double rate range and a minimum count; HotelAvailabilityFilter
 * holds a list.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class review
    {
        public string type { get; set; }
        public double minRate { get; set; }
        public double maxRate { get; set; }
        public int minReviewCount { get; set; }        
    }
}
