/*
 * An array of board codes plus an included flag, nested in HotelAvailabilityFilter.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class boards
    {
        public string[] board { get; set; }
        public bool included { get; set; }
    }
}
