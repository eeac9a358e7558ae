/*
 * Maps user rows from an IMyUsuarioRepository into view models and action results. Login decrypts
 * the stored secret with the key saved beside it and compares it to the given password. AddUser
 * creates that key and secret the same way, so the two must stay in step. List and write methods
 * wrap results in MaeJsonListDataResponse with result 1 or 0. Every method catches exceptions,
 * logs them, and returns null or a 409 Conflict.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using WebApplicationBedsRateApi.Helpers;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.Models;
using WebApplicationBedsRateApi.ViewModels;

namespace WebApplicationBedsRateApi.Services
{
    public class MyUsuarioService : IMyUsuarioService
    {
        private readonly IMyUsuarioRepository _mysqlUsuario;
        private readonly ILogger _logger;

        public MyUsuarioService(IMyUsuarioRepository mysqlUsuario, ILogger<MyUsuarioService> logger)
        {
            this._mysqlUsuario = mysqlUsuario;
            this._logger = logger;
            // Logged on each construction, so how often it appears depends on how the service is
            // registered.
            this._logger.LogInformation("Usuario services load ok.");
        }

        /// <summary>
        /// Returns null for an unknown user, a wrong password or any exception, so callers cannot
        /// tell these cases apart; on success a second repository call adds the agency data.
        /// </summary>
        public async Task<MyUsuarioAgenciaViewModel> GetUserLoginAsync(MyUsuarioViewModel User)
        {
            try
            {
                // The lookup uses only the user name; the password is checked here, not in the
                // repository.
                var login_result = await this._mysqlUsuario.GetUserLoginAsync(User.sUsuario);
                if (login_result != null)
                {
                    // The key comes from the same row as the secret, matching AddUser, which
                    // stores sKey next to the encrypted password.
                    string _plain = Utils.DecryptSecure(login_result.vcContrasenaSegura, login_result.vcKey);
                    // string.Compare is case-sensitive and culture-aware, and only 0 counts as a
                    // match; for example, "Abc" against "abc" is nonzero, so the method returns
                    // null.
                    if (string.Compare(_plain, User.sPassword) == 0)
                    {
                        // If this call returns null, the object initializer below throws, and the
                        // catch turns that into a null result.
                        var pData = await this._mysqlUsuario.GetUserCredentialsAsync(login_result.iIdUsuario);

                        var response = new MyUsuarioAgenciaViewModel
                        {
                            nIdUsuario = pData.iIdUsuario,
                            sNombre = pData.vcNombre,
                            sApellido = pData.vcApellido,
                            sUsuario = pData.vcUsuario,
                            bSuperUsuario = pData.bSuperUsuario,
                            bActivo = pData.bActivo,
                            Agencia = new Mysql_AgenciaCredentialsViewModel
                            {
                                nIdAgencia = pData.iIdAgencia,
                                sRazonSocial = pData.vcRazonSocial,
                                bActivoAgencia = pData.bActivoAgencia,
                            }
                        };

                        return response;
                    }
                    return null;
                }
                else return null;

            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, $"Usuario services error: {ex.Message}");
                return null;
            }

        }

        /// <summary>
        /// Builds the same view model as the login path, but without any password check, from the
        /// user id alone.
        /// </summary>
        public async Task<MyUsuarioAgenciaViewModel> GetUserCredentialsbyIdAsync(int nIdUsuario)
        {
            try
            {
                // A null row here also ends in the catch block and a null return, not a separate
                // not-found signal.
                var pData = await this._mysqlUsuario.GetUserCredentialsAsync(nIdUsuario);
                var response = new MyUsuarioAgenciaViewModel
                {
                    nIdUsuario = pData.iIdUsuario,
                    sNombre = pData.vcNombre,
                    sApellido = pData.vcApellido,
                    sUsuario = pData.vcUsuario,
                    bSuperUsuario = pData.bSuperUsuario,
                    bActivo = pData.bActivo,
                    Agencia = new Mysql_AgenciaCredentialsViewModel
                    {
                        nIdAgencia = pData.iIdAgencia,
                        sRazonSocial = pData.vcRazonSocial,
                        bActivoAgencia = pData.bActivoAgencia,
                    }
                };

                return response;
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, $"Usuario services error: {ex.Message}");
                return null;
            }
        }


        /// <summary>
        /// A null payload still gives 200 with result 1 and null data, so callers must check data
        /// rather than result.
        /// </summary>
        public async Task<IActionResult> GetUsers(int iIdAgencia)
        {
            try
            {
                var payload = await _mysqlUsuario.GetUsers(iIdAgencia);

                if (payload != null)
                {
                    // The projection leaves the password field of UserViewModel unset, so no
                    // secret goes into the response.
                    var response = payload.Select(p => new UserViewModel
                    {
                        nIdUsuario = p.iIdUsuario,
                        bActivo = p.bActivo,
                        bSuperUsuario = p.bSuperUsuario,
                        sApellido = p.vcApellido,
                        sCorreoElectronico = p.vcCorreoElectronico,
                        sNombre = p.vcNombre,
                        sNroDocumento = p.vcNroDocumento,
                        sUsuario = p.vcUsuario,
                    });
                    return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = response, meta = null });
                }
                else
                {
                    return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = null, meta = null });
                }
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, $"Usuario services error: {ex.Message}");
                return new ConflictResult();
            }
        }

        /// <summary>
        /// Both ids go to the repository; a missing row gives 200 with result 1 and null data,
        /// unlike UpdateUser, which returns 404.
        /// </summary>
        public async Task<IActionResult> GetUserxBy(int iIdUsuario, int iIdAgencia)
        {
            try
            {
                var p = await _mysqlUsuario.GetUserxBy(iIdUsuario, iIdAgencia);

                if (p != null)
                {
                    UserViewModel response = new UserViewModel
                    {
                        nIdUsuario = p.iIdUsuario,
                        bActivo = p.bActivo,
                        bSuperUsuario = p.bSuperUsuario,
                        sApellido = p.vcApellido,
                        sCorreoElectronico = p.vcCorreoElectronico,
                        sNombre = p.vcNombre,
                        sNroDocumento = p.vcNroDocumento,
                        sUsuario = p.vcUsuario,
                    };
                    return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = response, meta = null });
                }
                else
                {
                    return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = null, meta = null });
                }
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, $"Usuario services error: {ex.Message}");
                return new ConflictResult();
            }
        }

        /// <summary>
        /// A false insert returns 200 with result 0 rather than an error status; only an exception
        /// gives 409.
        /// </summary>
        public async Task<IActionResult> AddUser(int iIdUserRegistro, int iIdAgencia, UserViewModel user)
        {
            try
            {
                // The key is the agency id followed by the Base64 form of a new GUID, then passed
                // through Utils.Encrypt; for agency 12 that is "12" plus 24 Base64 characters,
                // since 16 GUID bytes encode to 24 characters with "==" padding.
                string sKey = Utils.Encrypt(string.Format("{0}{1}", iIdAgencia, Convert.ToBase64String(Guid.NewGuid().ToByteArray())));
                // Only this key can recover the password later, because GetUserLoginAsync reads it
                // back as vcKey.
                string _pass_encrypt = Utils.EncriptarSecure(user.sContrasenaSegura, sKey);

                // iIdUserRegistro is passed through unchanged next to the user's fields, the key
                // and the encrypted password.
                var insert = await this._mysqlUsuario.SetUsuarioRegistrar(iIdAgencia, user.sNroDocumento, user.sNombre, user.sApellido, user.sUsuario, _pass_encrypt, user.sCorreoElectronico, iIdUserRegistro, sKey, user.bActivo, user.bSuperUsuario);
                if (insert)
                {
                    return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = null, meta = null });
                }
                else
                {
                    return new OkObjectResult(new MaeJsonListDataResponse { result = 0, data = null, meta = null });
                }
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, $"Usuario services error: {ex.Message}");
                return new ConflictResult();
            }
        }

        /// <summary>
        /// The row id comes from user.nIdUsuario and is also passed separately as id, while
        /// idEmpresa replaces any agency on the model; no password or key fields are set here.
        /// </summary>
        public async Task<IActionResult> UpdateUser(int id, int idEmpresa, UserViewModel user)
        {
            try
            {
                Mysql_Usuario mysql = new Mysql_Usuario
                {
                    iIdUsuario = user.nIdUsuario,
                    bActivo = user.bActivo,
                    bSuperUsuario = user.bSuperUsuario,
                    iIdAgencia = idEmpresa,
                    vcApellido = user.sApellido,
                    vcCorreoElectronico = user.sCorreoElectronico,
                    vcNombre = user.sNombre,
                    vcNroDocumento = user.sNroDocumento,
                    vcUsuario = user.sUsuario
                };

                var result = await this._mysqlUsuario.UpdateUser(id, mysql);

                // Only 0 maps to 404; any other value, including a negative one, gives 200 with
                // result 1.
                if (result == 0)
                {
                    return new NotFoundResult();
                }
                else
                {
                    return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = null, meta = null });
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from building the row, becomes a 409 Conflict with
                // the details only in the log.
                this._logger.LogError(ex, $"Usuario services error: {ex.Message}");
                return new ConflictResult();
            }
        }

    }
}
