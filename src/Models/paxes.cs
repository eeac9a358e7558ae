/*
 * One person listed under rooms: roomId and age as ints, with type, name and surname as strings.
 */
namespace WebApplicationBedsRateApi.Models
{
    public class paxes
    {
        public int roomId { get; set; }
        public string type { get; set; }
        public int age { get; set; }
        public string name { get; set; }
        public string surname { get; set; }
    }
}
