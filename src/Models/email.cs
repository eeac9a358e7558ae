/*
 * The to, from, title and body strings, nested in voucher.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class email
    {
        public string to { get; set; }
        public string from { get; set; }
        public string title { get; set; }
        public string body { get; set; }
    }
}
