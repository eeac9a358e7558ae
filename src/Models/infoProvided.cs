/*
 * The id, cavv and eci strings, nested in threeDsData.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class infoProvided
    {
        public string id { get; set; }
        public string cavv { get; set; }
        public string eci { get; set; }
    }
}
