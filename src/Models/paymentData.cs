/*
 * Groups card, contact, billing, threeDsData and device objects with an int webPartner;
 * BookingOperation holds one of these.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class paymentData
    {
        public paymentCard paymentCard { get; set; }
        public contactData contactData { get; set; }
        public billingAddress billingAddress { get; set; }
        public threeDsData threeDsData { get; set; }
        public int webPartner { get; set; }
        public device device { get; set; }
    }
}
