/*
 * A language, an email object and a logo string, nested in BookingOperation.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class voucher
    {
        public string language { get; set; }
        public email email { get; set; }
        public string logo { get; set; }
    }
}
