/*
 * Repeats the agency members of Mysql_Agencia and adds vcUsuarioAlta and vcUsuarioRegistro strings
 * next to their numeric ids. The class carries DataContractAttribute, but no member here has a
 * DataMember attribute. Nullable ints and dates may be null, while the other value types default
 * to zero values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace WebApplicationBedsRateApi.Models
{
    [DataContractAttribute]
    public class Relation_AgenciaUser
    {
        [Key]
        public int iIdAgencia { get; set; }
        public string vcNroDocumento { get; set; }
        public string vcRazonSocial { get; set; }
        public string vcRepresentanteLegal { get; set; }
        public string vcTelefono { get; set; }
        public string vcCorreoElectronico { get; set; }
        public string vcDireccion { get; set; }
        public bool bActivo { get; set; }
        public DateTime dtFechaRegistro { get; set; }
        public int? iIdUsuarioRegistro { get; set; }
        public DateTime? dtFechaAlta { get; set; }
        public int? iIdUsuarioAlta { get; set; }
        public bool bAgenciaExterna { get; set; }
        public string vcUsuarioAlta { get; set; }
        public string vcUsuarioRegistro { get; set; }
    }    
}
