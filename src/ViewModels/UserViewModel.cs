/*
 * One user's fields; the tests post them without nIdUsuario to add a user, and put a listed user
 * back with its id to rename it.
 */
namespace WebApplicationBedsRateApi.ViewModels
{
    public class UserViewModel
    {
        public int nIdUsuario { get; set; }
        public string sNroDocumento { get; set; }
        public string sNombre { get; set; }
        public string sApellido { get; set; }
        public string sUsuario { get; set; }
        public string sContrasenaSegura { get; set; }
        public string sCorreoElectronico { get; set; }
        public bool bActivo { get; set; }
        public bool bSuperUsuario { get; set; }
    }
}
