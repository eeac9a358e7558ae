/*
 * Hotel query values: destination and country codes, an int array of codes, fields, a from/to
 * range and flags. includeHotels and lastUpdateTime are strings, and the bools default to false.
 */
namespace WebApplicationBedsRateApi.Models
{
    public  class HotelFilter
    {
        public string destinationCode { get; set; }
        public string countryCode { get; set; }
        public int[] codes { get; set; }
        public string includeHotels { get; set; }
        public string[] fields { get; set; }
        public string language { get; set; }
        public int from { get; set; }
        public int to { get; set; }
        public bool useSecondaryLanguage { get; set; }
        public string lastUpdateTime { get; set; }
        public bool PMSRoomCode { get; set; }
    }
}
