/*
 * Query values with public setters and no logic: the from/to ints default to 0, the arrays stay
 * null when unset, and start and end are kept as unparsed strings.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class BookingFilter
    {
        public string filterType { get; set; }
        public string status { get; set; }
        public int from { get; set; }
        public int to { get; set; }
        public string clientReference { get; set; }
        public string creationUser { get; set; }
        public string[] country { get; set; }
        public string[] destination { get; set; }
        public int[] hotel { get; set; }
        public string start { get; set; }
        public string end { get; set; }
        public string[] references { get; set; }
    }
}
