/*
 * Postal address as six strings (two address lines, city, state, postalCode and countryCode), held
 * by paymentData.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class billingAddress
    {
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string postalCode { get; set; }
        public string countryCode { get; set; }
    }
}
