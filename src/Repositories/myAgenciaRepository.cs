/*
 * Stores and reads agency records through one injected Entity Framework Core context shared by
 * every method. Registration and existence checks call MySQL stored procedures and read an integer
 * OUT parameter back, falling back to 0 when the procedure leaves it empty. The listing joins each
 * agency to the users table twice, once per user id column, to attach display names. Lookup by id
 * and a full-entity update round out the class; the update reports 0 for an id mismatch or a row
 * that vanished during a concurrency conflict.
 */
using WebApplicationBedsRateApi.Contexts;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.Models;
using Microsoft.EntityFrameworkCore;
using MySql.Data.MySqlClient;
using System.Data;
using System.Text.Json;

namespace WebApplicationBedsRateApi.Repositories
{
    public class MyAgenciaRepository : IMyAgenciaRepository
    {
        private readonly DefaultContext _context;

        public MyAgenciaRepository(DefaultContext context)
        {
            _context = context;
        }

        public async Task<int> SetAgenciaRegistrar(string sNroDocumento, string sRazonSocial, string sRepresentanteLegal, string sTelefono, string sCorreoElectronico, string sDireccion)
        {
            // Stays 0 when the procedure returns no id, so callers cannot tell "not registered"
            // from an id of 0.
            int iAgencia = 0;
            var outParam = new MySqlParameter("@idAgencia", MySqlDbType.Int32)
            {
                Direction = ParameterDirection.Output
            };

            // Each interpolated value becomes a database parameter rather than SQL text; the
            // MySqlParameter instance is passed through as-is, so after the call its Value holds
            // the procedure's OUT result.
            await _context.Database.ExecuteSqlInterpolatedAsync($"call Agencia_beds_Registrar({sNroDocumento},{sRazonSocial},{sRepresentanteLegal},{sTelefono},{sCorreoElectronico},{sDireccion}, {outParam})");
            // A SQL NULL output arrives as DBNull, whose ToString() is an empty string, so this
            // test catches both a missing value and NULL before conversion.
            if (!(outParam.Value is null) && outParam.Value.ToString() != "")
            {
                iAgencia = Convert.ToInt32(outParam.Value);
            }

            return iAgencia;


        }

        public async Task<int> GetAgenciaVerificarExistencia(string sNroDocumento)
        {
            int iExiste = 0;
            var outParam = new MySqlParameter("@iExiste", MySqlDbType.Int32)
            {
                Direction = ParameterDirection.Output
            };
           
            // Same OUT-parameter pattern as registration; with a null or empty output the method
            // returns 0.
            await _context.Database.ExecuteSqlInterpolatedAsync($"call Agencia_beds_VerificarExistencia({sNroDocumento}, {outParam})");
            if (!(outParam.Value is null) && outParam.Value.ToString() != "")
            {
                iExiste = Convert.ToInt32(outParam.Value);
            }

            return iExiste;
        }

        public async Task<List<Relation_AgenciaUser>> GetAgencias()
        {
            // Each GroupJoin followed by SelectMany with DefaultIfEmpty is the LINQ form of a LEFT
            // JOIN, so every agency is kept even when iIdUsuarioAlta or iIdUsuarioRegistro matches
            // no user; the missing user then comes through as null and its name field is null. A
            // matched user with vcNombre "A" and vcApellido "B" yields "A B".
            var resultado = await _context.agencia_beds
                                .GroupJoin(
                                    _context.usuario_beds,
                                    agencia => agencia.iIdUsuarioAlta,
                                    usuario => usuario.iIdUsuario,
                                    (agencia, usuarioAlta) => new { Agencia = agencia, UsuarioAlta = usuarioAlta }

                                )
                                .SelectMany(
                                    agenciaUsuarioAlta => agenciaUsuarioAlta.UsuarioAlta.DefaultIfEmpty(),
                                    (agenciaUsuarioAlta, usuario) => new { Agencia = agenciaUsuarioAlta.Agencia, UsuarioAlta = usuario }
                                )
                                .GroupJoin(
                                    _context.usuario_beds,
                                    agenciaUsuarioAlta => agenciaUsuarioAlta.Agencia.iIdUsuarioRegistro,
                                    usuario => usuario.iIdUsuario,
                                    (agenciaUsuarioAlta, usuarioRegistro) => new { AgenciaUsuarioAlta = agenciaUsuarioAlta, UsuarioRegistro = usuarioRegistro }

                                )
                                .SelectMany(
                                  agenciaUsuarioRegistro => agenciaUsuarioRegistro.UsuarioRegistro.DefaultIfEmpty(),
                                  (agenciaUsuarioRegistro, usuarioRegistro) => new Relation_AgenciaUser
                                    {
                                        iIdAgencia = agenciaUsuarioRegistro.AgenciaUsuarioAlta.Agencia.iIdAgencia,
                                        vcNroDocumento = agenciaUsuarioRegistro.AgenciaUsuarioAlta.Agencia.vcNroDocumento,
                                        vcRazonSocial = agenciaUsuarioRegistro.AgenciaUsuarioAlta.Agencia.vcRazonSocial,
                                        vcRepresentanteLegal = agenciaUsuarioRegistro.AgenciaUsuarioAlta.Agencia.vcRepresentanteLegal,
                                        vcTelefono = agenciaUsuarioRegistro.AgenciaUsuarioAlta.Agencia.vcTelefono,
                                        vcCorreoElectronico = agenciaUsuarioRegistro.AgenciaUsuarioAlta.Agencia.vcCorreoElectronico,
                                        vcDireccion = agenciaUsuarioRegistro.AgenciaUsuarioAlta.Agencia.vcDireccion,
                                        bActivo = agenciaUsuarioRegistro.AgenciaUsuarioAlta.Agencia.bActivo,
                                        dtFechaRegistro = agenciaUsuarioRegistro.AgenciaUsuarioAlta.Agencia.dtFechaRegistro,
                                        iIdUsuarioRegistro = agenciaUsuarioRegistro.AgenciaUsuarioAlta.Agencia.iIdUsuarioRegistro,
                                        dtFechaAlta = agenciaUsuarioRegistro.AgenciaUsuarioAlta.Agencia.dtFechaAlta,
                                        iIdUsuarioAlta = agenciaUsuarioRegistro.AgenciaUsuarioAlta.Agencia.iIdUsuarioAlta,
                                        bAgenciaExterna = agenciaUsuarioRegistro.AgenciaUsuarioAlta.Agencia.bAgenciaExterna,
                                        vcUsuarioAlta = agenciaUsuarioRegistro.AgenciaUsuarioAlta.UsuarioAlta == null ? null : string.Format("{0} {1}", agenciaUsuarioRegistro.AgenciaUsuarioAlta.UsuarioAlta.vcNombre, agenciaUsuarioRegistro.AgenciaUsuarioAlta.UsuarioAlta.vcApellido),
                                        vcUsuarioRegistro = usuarioRegistro == null ? null : string.Format("{0} {1}",usuarioRegistro.vcNombre, usuarioRegistro.vcApellido)
                                    }
                                )
                                .ToListAsync();

            return resultado;
        }

        public async Task<Mysql_Agencia> GetAgenciaxBy(int iIdAgencia)
        {
            // Returns null when no agency has this id.
            var x = await _context.agencia_beds.Where(u => u.iIdAgencia == iIdAgencia).FirstOrDefaultAsync();

            return x;
        }


        public async  Task<int> UpdateAgencia(int id, Mysql_Agencia agencia)
        {
            // Rejects a body whose id differs from the route id before anything is attached to the
            // context.
            if (id != agencia.iIdAgencia)
            {
                return 0;
            }

            // Overwrites whatever registration date the caller sent with the server's local time.
            agencia.dtFechaRegistro = DateTime.Now;

            // Marking the whole entity Modified attaches it if untracked and writes every mapped
            // column from this object, so fields the caller left at defaults are saved as
            // defaults.
            _context.Entry(agencia).State = EntityState.Modified;

            try
            {
                // Number of rows written, normally 1 for this single entity.
                int p = await _context.SaveChangesAsync();

                return p ;
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency exception means the update matched no row; if the agency no longer
                // exists that is reported as 0, otherwise the conflict is rethrown.
                if (!AgenciaExists(id))
                {
                    return 0;
                }
                else
                {
                    throw;
                }
            }
        }

        private bool AgenciaExists(int id)
        {
            // Runs a synchronous existence query on the same context used by the failed save.
            return _context.agencia_beds.Any(e => e.iIdAgencia == id);
        }
    }
}
