/*
 * Room codes plus an included flag, used as the rooms member of HotelAvailabilityFilter.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class roomAvailability
    {
        public string[] room { get; set; }
        public bool included { get; set; }
    }
}
