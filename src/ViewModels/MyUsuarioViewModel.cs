/*
 * Login pair, posted as sUsuario and sPassword to api/security/authenticate.
 */
namespace WebApplicationBedsRateApi.ViewModels
{
    public class MyUsuarioViewModel
    {
        public string sUsuario { get; set; }
        public string sPassword { get; set; }
    }
}
