/*
 * The id, ip and userAgent strings, nested in paymentData.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class device
    {
        public string id { get; set; }
        public string ip { get; set; }
        public string userAgent { get; set; }
    }
}
