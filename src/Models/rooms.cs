/*
 * A rateKey with its list of paxes, used by CheckRate and BookingOperation.
 */
using System.Collections.Generic;

namespace WebApplicationBedsRateApi.Models
{
    public class rooms
    {
        public string rateKey { get; set; }
        public List<paxes> paxes { get; set; }
    }
}
