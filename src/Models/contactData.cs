/*
 * Email and phoneNumber strings, nested in paymentData.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class contactData
    {
        public string email { get; set; }
        public string phoneNumber { get; set; }
    }
}
