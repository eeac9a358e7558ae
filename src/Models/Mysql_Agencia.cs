/*
 * Maps one agency row, with iIdAgencia as the key. IsRequired makes the data-contract serializer
 * reject input that lacks those members. The nullable members can hold null, while non-nullable
 * ones default to 0, false or DateTime.MinValue.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace WebApplicationBedsRateApi.Models
{
    [DataContract]
    public class Mysql_Agencia
    {
        /// <summary>
        /// [Key] marks the Entity Framework primary key, and DataMember includes it in
        /// data-contract serialization.
        /// </summary>
        [DataMember, Key]
        public int iIdAgencia { get; set; }
        [DataMember(IsRequired = true)]

        public string vcNroDocumento { get; set; }
        [DataMember(IsRequired = true)]

        public string vcRazonSocial { get; set; }
        [DataMember(IsRequired = true)]

        public string vcRepresentanteLegal { get; set; }
        [DataMember]

        public string vcTelefono { get; set; }
        [DataMember]

        public string vcCorreoElectronico { get; set; }
        [DataMember]

        public string vcDireccion { get; set; }
        [DataMember(IsRequired = true)]

        public bool bActivo { get; set; }
        /// <summary>
        /// dtFechaRegistro is non-nullable, so an unset value is DateTime.MinValue rather than
        /// null.
        /// </summary>
        [DataMember(IsRequired = true)]

        public DateTime dtFechaRegistro { get; set; }
        /// <summary>
        /// The user-id and date members from here on are nullable, unlike the registration date.
        /// </summary>
        [DataMember]

        public int? iIdUsuarioRegistro { get; set; }
        [DataMember]

        public DateTime? dtFechaAlta { get; set; }
        [DataMember]

        public int? iIdUsuarioAlta { get; set; }
        [DataMember(IsRequired = true)]

        public bool bAgenciaExterna { get; set; }
        [DataMember]

        public int? iIdUsuarioAdministrador { get; set; }
    }
}
