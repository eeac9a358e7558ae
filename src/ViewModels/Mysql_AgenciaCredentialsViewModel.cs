/*
 * Agency id, sRazonSocial and bActivoAgencia, nested under agencia in the sign-in answer.
 */
namespace WebApplicationBedsRateApi.ViewModels
{
    public class Mysql_AgenciaCredentialsViewModel
    {
        public int nIdAgencia { get; set; }
        public string sRazonSocial { get; set; }
        public bool bActivoAgencia { get; set; }
    }
}
