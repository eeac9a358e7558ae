/*
 * User operations for the controllers. The two credential methods return a view model or null, the
 * latter when the user is missing or, for login, the password does not match; SecurityController
 * uses them to decide on tokens. The rest return ready IActionResults.
 */
using Microsoft.AspNetCore.Mvc;

using WebApplicationBedsRateApi.Models;
using WebApplicationBedsRateApi.ViewModels;
using System.Threading.Tasks;

namespace WebApplicationBedsRateApi.Interfaces
{
    public interface IMyUsuarioService
    {
        Task<MyUsuarioAgenciaViewModel> GetUserLoginAsync(MyUsuarioViewModel User);

        Task<MyUsuarioAgenciaViewModel> GetUserCredentialsbyIdAsync(int nIdUsuario);

        Task<IActionResult> GetUsers(int iIdAgencia);

        Task<IActionResult> GetUserxBy(int iIdUsuario, int iIdAgencia);

        Task<IActionResult> UpdateUser(int id, int idEmpresa, UserViewModel user);

        Task<IActionResult> AddUser(int iIdUserRegistro, int iIdAgencia, UserViewModel user);
    }
}
