/*
 * Holds hotelCodes as one string, unlike HotelFilter's int array, plus a language and a flag.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class HotelDetailFilter
    {
        public string hotelCodes { get; set; }
        public string language { get; set; }
        public bool useSecondaryLanguage { get; set; }
    }
}
