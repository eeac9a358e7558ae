/*
 * Flat set of one agency's fields: text fields are strings, bActivo and bAgenciaExterna are flags,
 * and nIdUsuarioRegistro, nIdUsuarioAlta and dtFechaAlta may be null while dtFechaRegistro may
 * not.
 */
namespace WebApplicationBedsRateApi.ViewModels
{
    public class AgenciaViewModel
    {
        public int nIdAgencia { get; set; }
        public string sNroDocumento { get; set; }
        public string sRazonSocial { get; set; }
        public string sRepresentanteLegal { get; set; }
        public string sTelefono { get; set; }
        public string sCorreoElectronico { get; set; }
        public string sDireccion { get; set; }
        public bool bActivo { get; set; }
        public int? nIdUsuarioRegistro { get; set; }
        public DateTime dtFechaRegistro { get; set; }
        public DateTime? dtFechaAlta { get; set; }
        public int? nIdUsuarioAlta { get; set; }
        public bool bAgenciaExterna { get; set; }
        public string sUsuarioAlta { get; set; }
        public string sUsuarioRegistro { get; set; }
    }
}
