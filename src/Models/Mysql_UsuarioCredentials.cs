/*
 * Shape of the rows that Usuario_beds_ObtenerxId returns through DefaultContext.UsuarioAgencia:
 * user identity, two separate flags bActivo and bActivoAgencia, and the agency id and
 * vcRazonSocial.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApplicationBedsRateApi.Models
{
    public class Mysql_UsuarioCredentials
    {
        [Key]
        public int iIdUsuario { get; set; }
        public string vcNombre { get; set; }
        public string vcApellido { get; set; }
        public string vcUsuario { get; set; }
        public bool bSuperUsuario { get; set; }
        public bool bActivo { get; set; }
        public bool bActivoAgencia { get; set; }
        public int iIdAgencia { get; set; }
        public string vcRazonSocial { get; set; }
    }
}
