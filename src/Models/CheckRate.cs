/*
 * Combines an upselling flag and a language with rooms, each a rateKey plus paxes.
 */
using System.Collections.Generic;

namespace WebApplicationBedsRateApi.Models
{
    public class CheckRate
    {
        public bool upselling { get; set; }
        public string language { get; set; }
        public List<rooms> rooms { get; set; }
    }
}
