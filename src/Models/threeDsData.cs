/*
 * The option and version strings plus an infoProvided object, nested in paymentData.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class threeDsData
    {
        public string option { get; set; }
        public string version { get; set; }
        public infoProvided infoProvided { get; set; }
    }
}
