/*
 * Builds an availability query from the small nested models: stay, geolocation, filter, boards,
 * occupancies, keywords, hotels and reviews, plus scalar flags and codes. Nested objects stay null
 * until they are set.
 */
using System.Collections.Generic;

namespace WebApplicationBedsRateApi.Models
{
    public class HotelAvailabilityFilter
    {
        public stay stay { get; set; }
        public geolocation geolocation { get; set; }
        public filter filter { get; set; }
        public boards boards { get; set; }
        /// <summary>
        /// This member is typed roomAvailability, not the rooms class that carries rate keys.
        /// </summary>
        public roomAvailability rooms { get; set; }
        public bool dailyRate { get; set; }
        public string sourceMarket { get; set; }
        public bool aifUse { get; set; }
        public int platform { get; set; }
        public string language { get; set; }
        public List<occupancies> occupancies { get; set; }
        public keywords keywords { get; set; }
        public hotels hotels { get; set; }
        public List<review> review { get; set; }
        public string[] accommodations { get; set; }
        public string[] inclusions { get; set; }
    }    
}
