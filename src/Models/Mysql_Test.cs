using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace WebApplicationBedsRateApi.Models
{
    [DataContract]
    public class Mysql_Test
    {
        [Key]
        public int iIdTest { get; set; }
        public string vcTest { get; set; }
    }
}
