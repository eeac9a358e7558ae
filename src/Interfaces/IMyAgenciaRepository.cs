/*
 * Data access contract for agencies, returning raw values and entities rather than HTTP results,
 * which MyAgenciaService then wraps. In MyAgenciaRepository, the existence check gives 1 or 0 and
 * an update gives -1 for an unknown id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using WebApplicationBedsRateApi.Contexts;
using WebApplicationBedsRateApi.Models;

namespace WebApplicationBedsRateApi.Interfaces
{
    public interface IMyAgenciaRepository
    {
        Task<int> SetAgenciaRegistrar(string sNroDocumento, string sRazonSocial, string sRepresentanteLegal, string sTelefono, string sCorreoElectronico, string sDireccion);

        Task<int> GetAgenciaVerificarExistencia(string sNroDocumento);

        Task<List<Relation_AgenciaUser>> GetAgencias();

        Task<Mysql_Agencia> GetAgenciaxBy(int iIdAgencia);

        Task<int> UpdateAgencia(int id, Mysql_Agencia agencia);
    }
}
