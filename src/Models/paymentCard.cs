/*
 * Every card field is a string here; cardType is a string, separate from the cardType enum in
 * Helpers.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class paymentCard
    {
        public string cardType { get; set; }
        public string cardNumber { get; set; }
        public string cardHolderName { get; set; }
        public string expiryDate { get; set; }
        public string cardCVC { get; set; }
    }
}
