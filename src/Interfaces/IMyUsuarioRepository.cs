/*
 * Data access contract for users: a stored-procedure insert that reports success as a bool, an
 * existence check, login and credential reads, agency-scoped lists and lookups, and an update.
 * Lookups return null when nothing matches, and MyUsuarioService turns results into view models or
 * HTTP results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using WebApplicationBedsRateApi.Contexts;
using WebApplicationBedsRateApi.Models;
using WebApplicationBedsRateApi.ViewModels;

namespace WebApplicationBedsRateApi.Interfaces
{
    public interface IMyUsuarioRepository
    {
        Task<bool> SetUsuarioRegistrar(int nIdAgencia, string sNroDocumento, string sNombre, string sApellido, string sUsuario, string sContrasenaSegura, string sCorreoElectronico, int nIdUsuarioRegistro, string vcKey, bool bActivo, bool bSuperUsuario);

        Task<int> GetUsuarioVerificarExistencia(string sUsuario);

        Task<Mysql_UsuarioLogin> GetUserLoginAsync(string sUsuario);

        Task<Mysql_UsuarioCredentials> GetUserCredentialsAsync(int nIdUsuario);

        Task<List<Mysql_Usuario>> GetUsers(int iIdAgencia);

        Task<Mysql_Usuario> GetUserxBy(int iIdUsuario, int iIdAgencia);

        Task<int> UpdateUser(int id, Mysql_Usuario user);
    }
}
