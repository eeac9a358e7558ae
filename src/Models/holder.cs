/*
 * A name and surname pair, nested in BookingOperation.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class holder
    {
        public string name { get; set; }
        public string surname { get; set; }
    }
}
