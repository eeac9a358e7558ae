/*
 * Business layer for users, between the controllers and IMyUsuarioRepository. Login and credential
 * lookups return a MyUsuarioAgenciaViewModel or null, which SecurityController uses to decide on
 * issuing a token. The listing, lookup, update and registration methods return ready
 * IActionResults and take the agency id from the caller for scoping. Passwords go through
 * SecureCrypto.PasswordEncoding before any comparison or write in this class, so login and storage
 * must use the same encoding.
 */
using System;
using System.Security.Claims;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.IdentityModel.Tokens.Jwt;

using WebApplicationBedsRateApi.Helpers;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.Models;
using WebApplicationBedsRateApi.ViewModels;

namespace WebApplicationBedsRateApi.Services
{
    public class MyUsuarioService : IMyUsuarioService
    {
        private readonly IConfiguration _Configuration;
        private readonly ILogger _logger;
        private IMyUsuarioRepository _myUsuarioRepository;
        private readonly HttpClient _httpClient = new HttpClient();
        /// <summary>
        /// Shared by login, update and registration, so all three produce and compare values in the
        /// same encoded form.
        /// </summary>
        private SecureCrypto _SecureCrypto = new SecureCrypto();

        public MyUsuarioService(IConfiguration Configuration, IMyUsuarioRepository myTestRepository, ILogger<MyUsuarioService> logger)
        {
            _Configuration = Configuration;
            _myUsuarioRepository = myTestRepository;
            _logger = logger;
        }

        public async Task<MyUsuarioAgenciaViewModel> GetUserLoginAsync(MyUsuarioViewModel User)
        {
            var b = await _myUsuarioRepository.GetUserLoginAsync(User.sUsuario);
            // Login succeeds only if the stored value equals the encoding of the submitted
            // password. An unknown user name and a wrong password both return null, so callers
            // cannot tell them apart.
            if (b == null || b.vcContrasenaSegura != _SecureCrypto.PasswordEncoding(User.sContrasenaSegura))
            {
                return null;
            }

            // The view model is built from the login row and carries no password.
            var query = new MyUsuarioAgenciaViewModel 
                        { 
                            nIdUsuario = b.iIdUsuario, 
                            sUsuario = b.vcUsuario, 
                            sCorreoElectronico = b.vcCorreoElectronico, 
                            Agencia = new Models.Relation_AgenciaUser
                            {
                                nIdAgencia = b.iIdAgencia,
                                sRazonSocial = b.vcRazonSocialAgencia,
                            }, 
                            bSuperUsuario = b.bSuperUsuario,
                            bActivoAgencia = b.bActivoAgencia
                        };

            return query;
        }

        public async Task<MyUsuarioAgenciaViewModel> GetUserCredentialsbyIdAsync(int nIdUsuario)
        {
            var b = await _myUsuarioRepository.GetUserCredentialsAsync(nIdUsuario);
            // Null for an unknown id; SecurityController answers with result 0 on refresh and with
            // 400 on getUserCredentials.
            if (b == null)
            {
                return null;
            }

            // bActivoAgencia is set both on the nested Agencia, which SecurityController checks,
            // and on the view model itself.
            var query = new MyUsuarioAgenciaViewModel 
                        { 
                            nIdUsuario = b.iIdUsuario, 
                            sUsuario = b.vcUsuario, 
                            sCorreoElectronico = b.vcCorreoElectronico, 
                            Agencia = new Models.Relation_AgenciaUser
                            {
                                nIdAgencia = b.iIdAgencia,
                                sRazonSocial = b.vcRazonSocialAgencia,
                                bActivoAgencia = b.bActivoAgencia
                            }, 
                            bSuperUsuario = b.bSuperUsuario,
                            bActivo = b.bActivo,
                            bActivoAgencia = b.bActivoAgencia
                        };

            return query;
        }

        public async Task<IActionResult> GetUsers(int iIdAgencia)
        {
            var _result = new MaeJsonListDataResponse();
            var myUsuario = await _myUsuarioRepository.GetUsers(iIdAgencia);

            // result is 1 even for an empty list; meta is not filled for lists.
            _result.result = 1;
            _result.data = myUsuario;
            _result.meta = null;

            return new OkObjectResult(_result);
        }

        public async Task<IActionResult> GetUserxBy(int iIdUsuario, int iIdAgencia)
        {
            var _result = new MaeJsonListDataResponse();
            var myUsuario = await _myUsuarioRepository.GetUserxBy(iIdUsuario, iIdAgencia);
            // A user outside the given agency is reported as 404, just like a missing one.
            if (myUsuario == null)
            {
                return new NotFoundResult();
            }

            // meta
            var _result_meta_view_column = new MaeJsonListMetaViewColumnsResponse();
            // Same single-record meta as the agency lookup: one view column keyed by the user id,
            // one record, one page of size 20.
            _result_meta_view_column.nIdViewColumn = myUsuario.iIdUsuario;
            _result_meta_view_column.vcKeyViewColumn = myUsuario.iIdUsuario.ToString();

            var _result_meta_view_columns = new List<MaeJsonListMetaViewColumnsResponse>();
            _result_meta_view_columns.Add(_result_meta_view_column);

            var _result_meta_size = new MaeJsonListMetaSizeResponse();
            _result_meta_size.nTotalCount = 1;
            _result_meta_size.nPageCount = 1;
            _result_meta_size.nPageSize = 20;
            _result_meta_size.nCurrentPage = 1;

            var _result_meta = new MaeJsonListMetaResponse();
            _result_meta.sortAttribute = null;
            _result_meta.sortOrder = null;
            _result_meta.searchRecord = null;
            _result_meta.viewColumns = _result_meta_view_columns;
            _result_meta.size = _result_meta_size;

            _result.result = 1;
            _result.data = myUsuario;
            _result.meta = _result_meta;
            
            return new OkObjectResult(_result);
        }

        public async Task<IActionResult> UpdateUser(int id, int idAgencia, UserViewModel user)
        {
            var result = -1;

            // The entity is built from scratch only to carry values; the agency id comes from the
            // caller's token, not the request body.
            Mysql_Usuario _mysqlUsuario = new Mysql_Usuario();
            _mysqlUsuario.iIdAgencia = idAgencia;
            _mysqlUsuario.vcCodigoDocumento = user.vcCodigoDocumento;
            _mysqlUsuario.vcNombreUsuario = user.vcNombreUsuario;
            _mysqlUsuario.vcApellidoUsuario = user.vcApellidoUsuario;
            _mysqlUsuario.vcUsuario = user.vcUsuario;
            _mysqlUsuario.vcCorreoElectronico = user.vcCorreoElectronico;
            // The submitted password is encoded and stored on every update, so the body's password
            // always replaces the stored one.
            _mysqlUsuario.vcContrasenaSegura = _SecureCrypto.PasswordEncoding(user.vcContrasenaSegura);
            _mysqlUsuario.iIdUsuarioActualizo = user.iIdUsuarioActualizo;
            _mysqlUsuario.bActivo = user.bActivo;
            _mysqlUsuario.bSuperUsuario = user.bSuperUsuario;

            // -1 when the user is not in this agency; otherwise the number of saved entries.
            result = await _myUsuarioRepository.UpdateUser(id, _mysqlUsuario);

            return new OkObjectResult(new { result = result, data = (object?)null, meta = (object?)null });
        }

        public async Task<IActionResult> AddUser(int iIdUserRegistro, int iIdAgencia, UserViewModel user)
        {
            // The registering user and agency come from the token. The password is encoded before
            // reaching the stored procedure, and vcKeyUsuario is passed as the key.
            var myUsuario = await _myUsuarioRepository.SetUsuarioRegistrar(
                iIdAgencia, 
                user.vcCodigoDocumento, 
                user.vcNombreUsuario, 
                user.vcApellidoUsuario, 
                user.vcUsuario, 
                _SecureCrypto.PasswordEncoding(user.vcContrasenaSegura), 
                user.vcCorreoElectronico, 
                iIdUserRegistro, 
                user.vcKeyUsuario, 
                user.bActivo, 
                user.bSuperUsuario);

            // result is always 1; whether the insert produced an id is reported only in data, as
            // true or false.
            return new OkObjectResult(new { result = 1, data = myUsuario, meta = (object?)null });
        }
    }
}
