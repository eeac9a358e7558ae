/*
 * Groups one request's data: holder, payment and voucher objects, references and a remark, a
 * double tolerance, a language, and a list of rooms, each a rateKey with its paxes.
 */
using System.Collections.Generic;

namespace WebApplicationBedsRateApi.Models
{
    public class BookingOperation
    {
        public string echoToken { get; set; }
        public holder holder { get; set; }
        public paymentData paymentData { get; set; }
        public string clientReference { get; set; }
        public string creationUser { get; set; }
        public string remark { get; set; }
        public voucher voucher { get; set; }
        public double tolerance { get; set; }
        public string language { get; set; }
        public List<rooms> rooms { get; set; }
    }
}
