/*
 * Agency operations returned as ready IActionResults. MyAgenciaService translates between view
 * models and Mysql_Agencia entities through IMyAgenciaRepository.
 */
using Microsoft.AspNetCore.Mvc;

using WebApplicationBedsRateApi.Models;
using WebApplicationBedsRateApi.ViewModels;
using System.Threading.Tasks;

namespace WebApplicationBedsRateApi.Interfaces
{
    public interface IMyAgenciaService
    {
        Task<IActionResult> SetAgenciaRegistrar(MyAgenciaRegisterViewModel Agencia);

        Task<IActionResult> GetAgenciaVerificarExistencia(string sNroDocumento);

        Task<IActionResult> GetAgencias();

        Task<IActionResult> GetAgenciaxBy(int iIdAgencia);

        Task<IActionResult> UpdateAgencia(int id, AgenciaViewModel agencia);
    }
}
