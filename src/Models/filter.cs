/*
 * Limits for HotelAvailabilityFilter: maxHotels and maxRooms are int arrays rather than single
 * ints, rates are doubles, and the category ints default to 0.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class filter
    {
        public int[] maxHotels { get; set; }
        public int[] maxRooms { get; set; }
        public double minRate { get; set; }
        public double maxRate { get; set; }
        public int maxRatesPerRoom { get; set; }
        public int minCategory { get; set; }
        public int maxCategory { get; set; }
        public string contract { get; set; }
    }
}
