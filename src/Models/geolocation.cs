/*
 * Coordinates, a radius and a unit, plus secondary coordinates, as doubles that default to 0 when
 * unset.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class geolocation
    {
        public double longitude { get; set; }
        public double latitude { get; set; }
        public double radius { get; set; }
        public string unit { get; set; }
        public double secondaryLatitude { get; set; }
        public double secondaryLongitude { get; set; }
    }
}
