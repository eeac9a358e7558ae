/*
 * Maps one user row, read through DefaultContext.usuario_beds by MyUsuarioRepository for listing,
 * lookup and update. iIdUsuario is the key, and iIdAgencia scopes those queries. UpdateUser
 * replaces vcContrasenaSegura, vcKey, iIdUsuarioRegistro and dtFechaRegistro with the stored
 * values, so whatever a caller sends in them is discarded on update.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace WebApplicationBedsRateApi.Models
{
    [DataContract]
    public class Mysql_Usuario
    {
        [DataMember, Key]
        public int iIdUsuario { get; set; }
        [DataMember(IsRequired = true)]

        public int iIdAgencia { get; set; }
        [DataMember(IsRequired = true)]

        public string vcNroDocumento { get; set; }
        [DataMember(IsRequired = true)]

        public string vcNombre { get; set; }
        [DataMember(IsRequired = true)]

        public string vcApellido { get; set; }
        [DataMember(IsRequired = true)]

        public string vcUsuario { get; set; }
        [DataMember(IsRequired = true)]

        public string vcContrasenaSegura { get; set; }
        [DataMember(IsRequired = true)]

        public string vcCorreoElectronico { get; set; }
        [DataMember(IsRequired = true)]

        public bool bActivo { get; set; }
        [DataMember(IsRequired = true)]

        public DateTime dtFechaRegistro { get; set; }
        /// <summary>
        /// This is the only nullable member, so unset means null, whereas the other ints default to
        /// 0.
        /// </summary>
        [DataMember]

        public int? iIdUsuarioRegistro { get; set; }
        [DataMember(IsRequired = true)]

        public bool bSuperUsuario { get; set; }
        [DataMember(IsRequired = true)]
        public string vcKey { get; set; }
    }
}
