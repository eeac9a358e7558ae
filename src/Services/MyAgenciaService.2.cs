/*
 * Turns agency repository results into HTTP responses. Each method calls one IMyAgenciaRepository
 * method and wraps the outcome in a body with result, data and meta fields, using either a
 * MaeJsonListDataResponse or an anonymous object with those three fields. Only the single-agency
 * lookup fills meta, with fixed paging values for one record; a missing agency there is the one
 * case answered with 404.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.Models;
using WebApplicationBedsRateApi.ViewModels;

namespace WebApplicationBedsRateApi.Services
{
    public class MyAgenciaService : IMyAgenciaService
    {
        private readonly IConfiguration _Configuration;
        private readonly ILogger _logger;
        private IMyAgenciaRepository _myAgenciaRepository;
        private readonly HttpClient _httpClient = new HttpClient();
        public MyAgenciaService(IConfiguration Configuration, IMyAgenciaRepository myAgenciaRepository, ILogger<MyAgenciaService> logger)
        {
            _Configuration = Configuration;
            _myAgenciaRepository = myAgenciaRepository;
            _logger = logger;
        }

        public async Task<IActionResult> SetAgenciaRegistrar(MyAgenciaRegisterViewModel Agencia)
        {
            // Null or empty e-mail and address become empty strings before the stored procedure
            // call, so those two parameters are never null; the other fields pass through
            // unchanged.
            string sCorreoElectronico = string.IsNullOrEmpty(Agencia.sCorreoElectronico) ? "" : Agencia.sCorreoElectronico;
            string sDireccion = string.IsNullOrEmpty(Agencia.sDireccion) ? "" : Agencia.sDireccion;
            
            var myAgenciaRegistrar = await _myAgenciaRepository.SetAgenciaRegistrar(Agencia.sNroDocumento, Agencia.sRazonSocial, Agencia.sRepresentanteLegal, Agencia.sTelefono, sCorreoElectronico, sDireccion);

            // result is always 1 here; data holds the affected-row count from the repository.
            return new OkObjectResult(new { result = 1, data = myAgenciaRegistrar, meta = (object?)null });
        }

        public async Task<IActionResult> GetAgenciaVerificarExistencia(string sNroDocumento)
        {
            var myAgenciaVerificar = await _myAgenciaRepository.GetAgenciaVerificarExistencia(sNroDocumento);

            // The existence flag goes in result, not data: 1 when the document number is already
            // registered, 0 otherwise.
            return new OkObjectResult(new { result = myAgenciaVerificar, data = (object?)null, meta = (object?)null });
        }

        public async Task<IActionResult> GetAgencias()
        {
            var myAgencias = await _myAgenciaRepository.GetAgencias();

            // The list may be empty; result stays 1 either way.
            var _result = new MaeJsonListDataResponse();
            _result.result = 1;
            _result.data = myAgencias;
            _result.meta = null;

            return new OkObjectResult(_result);
        }

        public async Task<IActionResult> GetAgenciaxBy(int iIdAgencia)
        {
            var _result = new MaeJsonListDataResponse();
            var myAgencia = await _myAgenciaRepository.GetAgenciaxBy(iIdAgencia);
            if (myAgencia == null)
            {
                return new NotFoundResult();
            }

            // meta
            var _result_meta_view_column = new MaeJsonListMetaViewColumnsResponse();
            // The meta describes a single-record page: one view column keyed by the agency id,
            // total and page count 1, page size 20 and current page 1. For agency 7, the column
            // has id 7 and key "7".
            _result_meta_view_column.nIdViewColumn = myAgencia.iIdAgencia;
            _result_meta_view_column.vcKeyViewColumn = myAgencia.iIdAgencia.ToString();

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
            _result.data = myAgencia;
            _result.meta = _result_meta;
            
            return new OkObjectResult(_result);
        }

        public async Task<IActionResult> UpdateAgencia(int id, AgenciaViewModel agencia)
        {
            var result = -1;

            // A fresh, untracked entity only carries the new values; the repository copies them
            // onto the stored row found by id. E-mail and address are passed as received, unlike
            // at registration.
            Mysql_Agencia _mysqlAgencia = new Mysql_Agencia();
            _mysqlAgencia.vcNroDocumento = agencia.sNroDocumento;
            _mysqlAgencia.vcRazonSocial = agencia.sRazonSocial;
            _mysqlAgencia.vcRepresentanteLegal = agencia.sRepresentanteLegal;
            _mysqlAgencia.vcTelefono = agencia.sTelefono;
            _mysqlAgencia.vcCorreoElectronico = agencia.sCorreoElectronico;
            _mysqlAgencia.vcDireccion = agencia.sDireccion;

            // result is -1 when no agency has this id; otherwise it is the number of saved
            // entries, which is 0 when nothing changed. It is returned in result with data null.
            result = await _myAgenciaRepository.UpdateAgencia(id, _mysqlAgencia);

            return new OkObjectResult(new { result = result, data = (object?)null, meta = (object?)null });
        }
    }
}
