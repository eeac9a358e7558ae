/*
 * Counts of rooms, adults and children as ints; HotelAvailabilityFilter holds a list of these.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class occupancies
    {
        public int rooms { get; set; }
        public int adults { get; set; }
        public int children { get; set; }
    }
}
