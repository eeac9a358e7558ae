/*
 * Registration body: agency fields plus its first user's sNroDocumentoUsuario, names, sUsuario and
 * password; the tests post these fields and get 1, or -1 when the document or user name is taken.
 */
namespace WebApplicationBedsRateApi.ViewModels
{
    public class MyAgenciaRegisterViewModel
    {
        public string sNroDocumento { get; set; }
        public string sRazonSocial { get; set; }
        public string sRepresentanteLegal { get; set; }
        public string sTelefono { get; set; }
        public string sCorreoElectronico { get; set; }
        public string sDireccion { get; set; }
        public string sNroDocumentoUsuario { get; set; }
        public string sNombre { get; set; }
        public string sApellido { get; set; }
        public string sUsuario { get; set; }
        public string sContrasenaSegura { get; set; }
    }
}
