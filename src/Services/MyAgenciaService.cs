/*
 * Handles agency registration, lookup, listing and update by calling the agency and user
 * repositories and wrapping their results in MaeJsonListDataResponse objects. Registration is the
 * only path that uses both repositories. It first checks that neither the document number nor the
 * user name exists and inserts the agency. It then derives a per-user secret key from the new
 * agency id and uses it to encrypt the password before inserting the user. Read methods map
 * repository entities with vc/i-prefixed fields onto AgenciaViewModel with s/n-prefixed fields,
 * and UpdateAgencia maps the other way.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.Models;
using WebApplicationBedsRateApi.ViewModels;
using System.Linq;
using System.Security.Cryptography;
using WebApplicationBedsRateApi.Helpers;
using Newtonsoft.Json;

namespace WebApplicationBedsRateApi.Services
{
    /*
     * Description: Servicio de Agencia
    */
    public class MyAgenciaService : IMyAgenciaService
    {
        private readonly IMyAgenciaRepository _mysqlAgencia;
        private readonly IMyUsuarioRepository _mysqlUsuario;
        private readonly ILogger _logger;

        public MyAgenciaService(
            IMyAgenciaRepository mysqlAgencia,
            IMyUsuarioRepository mysqlUsuario,
            ILogger<MyAgenciaService> logger)
        {
            _mysqlAgencia = mysqlAgencia;
            _mysqlUsuario = mysqlUsuario;
            _logger = logger;
            _logger.LogInformation("Agencia services load ok.");
            
        }

        /// <summary>
        /// Registrar Agencia
        /// </summary>
        /// <param name="Agencia"></param>
        /// <returns></returns>
        public async Task<IActionResult> SetAgenciaRegistrar(MyAgenciaRegisterViewModel Agencia)
        {
            try
            {
                // Both lookups run before any insert; a nonzero value from either blocks
                // registration.
                var iExiste = await _mysqlAgencia.GetAgenciaVerificarExistencia(Agencia.sNroDocumento);
                var iUserExiste = await _mysqlUsuario.GetUsuarioVerificarExistencia(Agencia.sUsuario);

                if (iExiste == 0 && iUserExiste == 0)
                {
                    var idAgencia = await _mysqlAgencia.SetAgenciaRegistrar(Agencia.sNroDocumento, Agencia.sRazonSocial, Agencia.sRepresentanteLegal, Agencia.sTelefono, Agencia.sCorreoElectronico, Agencia.sDireccion);
                    
                    // A nonpositive id means the agency insert gave no usable key, so no user is
                    // created and data is 0.
                    if (idAgencia > 0){
                        // The key input is the agency id followed by the Base64 of a new GUID. The
                        // GUID's 16 bytes give 24 Base64 characters, so agency 42 yields '42' plus
                        // 24 characters before Utils.Encrypt is applied. The GUID makes the key
                        // differ between registrations.
                        string sSecretKeyUsuario = Utils.Encrypt(string.Format("{0}{1}", idAgencia, Convert.ToBase64String(Guid.NewGuid().ToByteArray())));
                        // The password is encrypted with that per-user key, and the same key is
                        // passed to SetUsuarioRegistrar along with the encrypted value.
                        string sContrasenaSegura = Utils.EncriptarSecure(Agencia.sContrasenaSegura, sSecretKeyUsuario);
                        // The agency's e-mail address is reused as the user's e-mail.
                        var bResultado = await _mysqlUsuario.SetUsuarioRegistrar(idAgencia, Agencia.sNroDocumentoUsuario, Agencia.sNombre, Agencia.sApellido, Agencia.sUsuario, sContrasenaSegura, Agencia.sCorreoElectronico, 0, sSecretKeyUsuario, true, true);

                        // result is 1 for every outcome that throws no exception, and data carries
                        // the outcome: 1 registered, 0 agency or user insert failed, -1 document
                        // or user name already taken.
                        return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = bResultado ? 1 : 0, meta = null });
                    }
                    
                    return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = 0, meta = null });
                }

                return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = -1, meta = null });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Agencia services error: " + ex.Message);
                // Any exception returns 409 Conflict with no body. This includes an exception
                // thrown by the user insert after the agency insert has already succeeded.
                return new ConflictResult();
            }
        }

        /// <summary>
        /// Verificar de existencia Agencia
        /// </summary>
        /// <param name="sNroDocumento"></param>
        /// <returns></returns>
        public async Task<IActionResult> GetAgenciaVerificarExistencia(string sNroDocumento)
        {
            try
            {
                var iExiste = await _mysqlAgencia.GetAgenciaVerificarExistencia(sNroDocumento);
                // The repository's existence value is returned as data unchanged.
                return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = iExiste, meta = null });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Agencia services error: " + ex.Message);
                return new ConflictResult();
            }
        }

        /// <summary>
        /// Lista de todas las agencias
        /// </summary>
        /// <returns></returns>
        public async Task<IActionResult> GetAgencias()
        {
            try
            {
                var agencias = await _mysqlAgencia.GetAgencias();
                if (agencias != null)
                {
                    // Select is deferred, so the mapping runs when the response is enumerated
                    // during serialization, outside this try block.
                    var data = agencias.Select(p => new AgenciaViewModel { 
                        nIdAgencia = p.iIdAgencia,
                        sNroDocumento = p.vcNroDocumento,
                        sRazonSocial = p.vcRazonSocial,
                        sRepresentanteLegal = p.vcRepresentanteLegal,
                        sCorreoElectronico = p.vcCorreoElectronico,
                        sTelefono = p.vcTelefono,
                        bActivo = p.bActivo,
                        sDireccion = p.vcDireccion,
                        nIdUsuarioRegistro = p.iIdUsuarioRegistro,
                        dtFechaRegistro = p.dtFechaRegistro,
                        dtFechaAlta = p.dtFechaAlta,
                        nIdUsuarioAlta = p.iIdUsuarioAlta,
                        bAgenciaExterna = p.bAgenciaExterna,
                        sUsuarioAlta = p.vcUsuarioAlta,
                        sUsuarioRegistro = p.vcUsuarioRegistro
                    });

                    return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = data, meta = null });
                }
                else
                {
                    // A null list is reported as success with null data, not as 404.
                    return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = null, meta = null });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Agencias services error: " + ex.Message);
                // Read failures return result 0 inside a 200 reply, rather than the 409 used by
                // registration.
                return new OkObjectResult(new MaeJsonListDataResponse { result = 0, data = null, meta = null });
            }
        }

        /// <summary>
        /// Get Agencia x iId
        /// </summary>
        /// <param name="iIdAgencia"></param>
        /// <returns></returns>
        public async Task<IActionResult> GetAgenciaxBy(int iIdAgencia)
        {
            try
            {
                var agencia = await _mysqlAgencia.GetAgenciaxBy(iIdAgencia);

                if (agencia != null)
                {
                    // This mapping leaves sUsuarioAlta and sUsuarioRegistro unset, unlike the list
                    // mapping in GetAgencias.
                    var data = new AgenciaViewModel
                    {
                        nIdAgencia = agencia.iIdAgencia,
                        sNroDocumento = agencia.vcNroDocumento,
                        sRazonSocial = agencia.vcRazonSocial,
                        sRepresentanteLegal = agencia.vcRepresentanteLegal,
                        sCorreoElectronico = agencia.vcCorreoElectronico,
                        sTelefono = agencia.vcTelefono,
                        bActivo = agencia.bActivo,
                        sDireccion = agencia.vcDireccion,
                        nIdUsuarioRegistro = agencia.iIdUsuarioRegistro,
                        dtFechaRegistro = agencia.dtFechaRegistro,
                        dtFechaAlta = agencia.dtFechaAlta,
                        nIdUsuarioAlta = agencia.iIdUsuarioAlta,
                        bAgenciaExterna = agencia.bAgenciaExterna,
                    };

                    return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = data, meta = null });
                }

                return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = null, meta = null });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Agencia services error: " + ex.Message);
                return new OkObjectResult(new MaeJsonListDataResponse { result = 0, data = null, meta = null });
            }
        }

        /// <summary>
        /// Actualizar datos de la Agencia
        /// </summary>
        /// <param name="agencia"></param>
        /// <returns></returns>
        public async Task<IActionResult> UpdateAgencia(int id, AgenciaViewModel agencia)
        {
            // There is no try block here, so repository exceptions propagate to the caller.
            // dtFechaAlta is kept only when nIdUsuarioAlta has a value; when nIdUsuarioAlta is
            // null it becomes null whatever date was supplied. dtFechaRegistro and the user name
            // fields are not copied, so they keep their defaults in the entity.
            var data = new Mysql_Agencia
            {
                iIdAgencia = agencia.nIdAgencia,
                vcNroDocumento = agencia.sNroDocumento,
                vcRazonSocial = agencia.sRazonSocial,
                vcRepresentanteLegal = agencia.sRepresentanteLegal,
                vcCorreoElectronico = agencia.sCorreoElectronico,
                vcTelefono = agencia.sTelefono,
                bActivo = agencia.bActivo,
                vcDireccion = agencia.sDireccion,
                iIdUsuarioRegistro = agencia.nIdUsuarioRegistro,
                iIdUsuarioAlta = agencia.nIdUsuarioAlta,
                dtFechaAlta = agencia.nIdUsuarioAlta == null ? default(DateTime?) : agencia.dtFechaAlta,
                bAgenciaExterna = agencia.bAgenciaExterna
            };

            // The route id is passed separately from data.iIdAgencia, and the two are not compared
            // here.
            var iResult = await _mysqlAgencia.UpdateAgencia(id, data);

            // A zero result is treated as no matching agency and answered with 404.
            if (iResult == 0)
            {
                return new NotFoundResult();
            }

            return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = null, meta = null });
        }
    }
}
