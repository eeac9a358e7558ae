/*
 * Carries bookingId, language and cancellationFlag as plain strings, with no parsing.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class BookingFilterDetail
    {
        public string bookingId { get; set; }
        public string language { get; set; }
        public string cancellationFlag { get; set; }
    }
}
