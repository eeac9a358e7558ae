/*
 * The checkIn and checkOut values as unparsed strings, plus shiftDays and allowOnlyShift.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class stay
    {
        public string checkIn { get; set; }
        public string checkOut { get; set; }
        public int[] shiftDays { get; set; }
        public bool allowOnlyShift { get; set; }
    }
}
