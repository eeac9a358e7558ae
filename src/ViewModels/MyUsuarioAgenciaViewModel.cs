/*
 * Sign-in answer: the user's id, names and flags, their agency under Agencia, and a token, which
 * the tests send back as a bearer token.
 */
namespace WebApplicationBedsRateApi.ViewModels
{
    public class MyUsuarioAgenciaViewModel
    {
        public int nIdUsuario { get; set; }
        public string sNombre { get; set; }
        public string sApellido { get; set; }
        public string sUsuario { get; set; }
        public bool bSuperUsuario { get; set; }
        public bool bActivo { get; set; }
        public Mysql_AgenciaCredentialsViewModel Agencia { get; set; }
        public string sTokenSecurity { get; set; }
    }
}
