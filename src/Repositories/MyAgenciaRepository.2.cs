/*
 * Reads and writes agency rows. Registration runs a stored procedure over its own MySqlConnection,
 * built from the same connection string DefaultContext uses. Existence checks, listings, lookups
 * and updates go through the injected DefaultContext with LINQ. Results are plain values: affected
 * rows, 1 or 0 for existence, entities, or -1 when an update finds no row. MyAgenciaService turns
 * them into HTTP responses.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using MySql.Data.MySqlClient;


using WebApplicationBedsRateApi.Contexts;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.Models;

namespace WebApplicationBedsRateApi.Repositories
{
    public class MyAgenciaRepository : IMyAgenciaRepository
    {
        private readonly IConfiguration Configuration;
        private readonly DefaultContext _dbContext;

        public MyAgenciaRepository(IConfiguration _Configuration, DefaultContext dbContext)
        {
            Configuration = _Configuration;
            _dbContext = dbContext;
        }

        public async Task<int> SetAgenciaRegistrar(string sNroDocumento, string sRazonSocial, string sRepresentanteLegal, string sTelefono, string sCorreoElectronico, string sDireccion)
        {
            // The connection string is read per call. The connection opens only after all
            // parameters are bound, and the using blocks dispose it even if execution throws.
            var sConnectionString = Configuration.GetConnectionString("WebApiBedsRateDatabase");
            int result = 0;
            using (var connection = new MySqlConnection(sConnectionString))
            {
                var query = "dbo.sp_SetAgenciaRegistrar";
                using (MySqlCommand sqlCmd = new MySqlCommand(query, connection))
                {
                    // All six values go in as VarChar parameters, so their text is never spliced
                    // into the SQL.
                    sqlCmd.CommandType = CommandType.StoredProcedure;
                    sqlCmd.Parameters.Add("@NroDocumento", MySqlDbType.VarChar).Value = sNroDocumento;
                    sqlCmd.Parameters.Add("@RazonSocial", MySqlDbType.VarChar).Value = sRazonSocial;
                    sqlCmd.Parameters.Add("@RepresentanteLegal", MySqlDbType.VarChar).Value = sRepresentanteLegal;
                    sqlCmd.Parameters.Add("@Telefono", MySqlDbType.VarChar).Value = sTelefono;
                    sqlCmd.Parameters.Add("@CorreoElectronico", MySqlDbType.VarChar).Value = sCorreoElectronico;
                    sqlCmd.Parameters.Add("@Direccion", MySqlDbType.VarChar).Value = sDireccion;

                    await connection.OpenAsync();

                    // result takes the count ExecuteNonQueryAsync reports for the procedure call;
                    // an exception propagates to the caller.
                    result = await sqlCmd.ExecuteNonQueryAsync();
                    
                    await connection.CloseAsync();
                }              
            }

            return result;
        }

        public async Task<int> GetAgenciaVerificarExistencia(string sNroDocumento)
        {
            // Only the first match is fetched: any matching document number gives 1 and none gives
            // 0, so duplicates are not distinguished.
            var result = await (from agencia in _dbContext.agencia_beds
                                where agencia.vcNroDocumento.Equals(sNroDocumento)
                                select agencia).FirstOrDefaultAsync();                

            int iExiste = result == null ? 0 : 1;

            return iExiste;
        }

        public async Task<List<Relation_AgenciaUser>> GetAgencias()
        {
            // Inner join of agencies to users. Only active agencies with a user row whose id is 1
            // appear, once per such row. vcRepresentanteLegal is filled from that user's name and
            // surname joined by a space, not from the agency's own column.
            var result = await ( from agencia in _dbContext.agencia_beds
                                join user in _dbContext.usuario_beds
                                on agencia.iIdAgencia equals user.iIdAgencia
                                where agencia.bActivo && user.iIdUsuario == 1
                                select new Relation_AgenciaUser {
                                    iIdAgencia = agencia.iIdAgencia,
                                    vcNroDocumento = agencia.vcNroDocumento,
                                    vcRazonSocial = agencia.vcRazonSocial,
                                    vcRepresentanteLegal = user.vcNombre + " " + user.vcApellido,
                                    vcTelefono = agencia.vcTelefono,
                                    vcCorreoElectronico = agencia.vcCorreoElectronico
                                } )
                                .ToListAsync();                

            return result;
        }

        public async Task<Mysql_Agencia> GetAgenciaxBy(int iIdAgencia)
        {
            // Returns null when no agency has this id; the service answers that with 404.
            var result = await _dbContext.agencia_beds.Where(loc => loc.iIdAgencia == iIdAgencia)
                        .FirstOrDefaultAsync();
            
            return result;
        }

        public async Task<int> UpdateAgencia(int id, Mysql_Agencia agencia)
        {
            int result = -1;
            // The tracked entity is loaded synchronously and changed in place, so SaveChangesAsync
            // writes only the columns whose values differ.
            var existingAgencia = _dbContext.agencia_beds.Where(loc => loc.iIdAgencia == id).FirstOrDefault();
            // -1 means no agency has this id. Otherwise the result is the number of entries saved,
            // which is 0 when every copied value equals the stored one.
            if (existingAgencia != null)
            {
                existingAgencia.vcNroDocumento = agencia.vcNroDocumento;
                existingAgencia.vcRazonSocial = agencia.vcRazonSocial;
                existingAgencia.vcRepresentanteLegal = agencia.vcRepresentanteLegal;
                existingAgencia.vcTelefono = agencia.vcTelefono;
                existingAgencia.vcCorreoElectronico = agencia.vcCorreoElectronico;
                existingAgencia.vcDireccion = agencia.vcDireccion;

                result = await _dbContext.SaveChangesAsync();
            }
            return result;
        }
    }
}
