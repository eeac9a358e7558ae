/*
 * Row returned by Usuario_beds_LoginSeguro: the user key with the stored vcContrasenaSegura and
 * vcKey values.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApplicationBedsRateApi.Models
{
    public class Mysql_UsuarioLogin
    {
        [Key]
        public int iIdUsuario { get; set; }
        public string vcContrasenaSegura { get; set; }
        public string vcKey { get; set; }
    }
}
