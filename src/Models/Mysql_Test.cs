/*
 * Two-member row shape, iIdTest as the key and vcTest as text, filled by MyTestRepository from a
 * stored procedure.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace WebApplicationBedsRateApi.Models
{
    [DataContract]
    public class Mysql_Test
    {
        [DataMember, Key]
        public int iIdTest { get; set; }
        [DataMember]
        public string vcTest { get; set; }
    }
}
