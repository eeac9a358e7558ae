/*
 * Provides user data access over DefaultContext in two styles. MySQL stored procedures handle
 * registration, existence checks, login lookup and credential lookup, while LINQ on usuario_beds
 * lists, fetches and updates users. GetUsers lists the users of one agency, and GetUserxBy and
 * UpdateUser match on both user id and agency id, so a user is reached only through its own
 * agency. UpdateUser first reads the stored row untracked, copies the fields a caller must not
 * change onto the incoming object, then marks that object modified and saves.
 */
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebApplicationBedsRateApi.Contexts;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.Models;
using WebApplicationBedsRateApi.Helpers;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using MySql.Data.MySqlClient;
using System.Data;
using System.Linq;
using System.ComponentModel.Design;

namespace WebApplicationBedsRateApi.Repositories
{
    public class MyUsuarioRepository : IMyUsuarioRepository
    {
        private readonly DefaultContext _context;

        public MyUsuarioRepository(DefaultContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The eleven interpolated values become DbParameters in this exact order, which must match
        /// the procedure's positional parameters. The method returns true whenever no exception is
        /// thrown, and a database error propagates.
        /// </summary>
        public async Task<bool> SetUsuarioRegistrar(int nIdAgencia, string sNroDocumento, string sNombre, string sApellido, string sUsuario, string sContrasenaSegura, string sCorreoElectronico, int nIdUsuarioRegistro, string vcKey, bool bActivo, bool bSuperUsuario)
        {
            await _context.Database.ExecuteSqlInterpolatedAsync($"call Usuario_beds_Registrar({nIdAgencia},{sNroDocumento},{sNombre},{sApellido},{sUsuario},{sContrasenaSegura},{sCorreoElectronico},{nIdUsuarioRegistro},{vcKey},{bActivo},{bSuperUsuario})");
            return true;
        }

        public async Task<int> GetUsuarioVerificarExistencia(string sUsuario)
        {
            int iExiste = 0;
            // Passing the MySqlParameter object itself in the interpolated string makes EF use it
            // as-is, so the procedure can write its Int32 output into Value.
            var outParam = new MySql.Data.MySqlClient.MySqlParameter("@iExiste", MySql.Data.MySqlClient.MySqlDbType.Int32)
            {
                Direction = ParameterDirection.Output
            };
            await _context.Database.ExecuteSqlInterpolatedAsync($"call Usuario_beds_VerificarExistencia({sUsuario}, {outParam})");
            // An unset output leaves Value null or DBNull, and DBNull prints as an empty string,
            // so both cases keep 0; an output of 1 returns 1.
            if (outParam.Value != null && outParam.Value.ToString() != "")
            {
                iExiste = Convert.ToInt32(outParam.Value);
            }
            return iExiste;

        }
        public async Task<Mysql_UsuarioLogin> GetUserLoginAsync(string sUsuario)
        {
            // The CALL cannot be composed into further SQL, so the rows are materialized first and
            // the first one is taken in memory; an empty result gives null.
            var data = await _context.UsuarioLogin
                                .FromSql($"CALL Usuario_beds_LoginSeguro({sUsuario})")
                                .ToListAsync();

            if (data != null) return data.FirstOrDefault();
            return null;

        }

        public async Task<Mysql_UsuarioCredentials> GetUserCredentialsAsync(int nIdUsuario)
        {
            // Same pattern keyed by user id only; if the procedure returns several rows, just the
            // first is returned.
            var data = await _context.UsuarioAgencia
                                .FromSql($"CALL Usuario_beds_ObtenerxId({nIdUsuario})")
                                .ToListAsync();

            if (data != null) return data.FirstOrDefault();
            return null;

        }

        public async Task<List<Mysql_Usuario>> GetUsers(int iIdAgencia)
        {
            // Filtered in the database by agency; an agency with no users yields an empty list.
            var list = await _context.usuario_beds
                .Where(u => u.iIdAgencia == iIdAgencia)
                .ToListAsync();
            return list;
        }
        public async Task<Mysql_Usuario> GetUserxBy(int iIdUsuario, int iIdAgencia)
        {
            // Both ids must match, so a user id belonging to another agency returns null.
            var user = await _context.usuario_beds
                .Where(u => u.iIdUsuario == iIdUsuario && u.iIdAgencia == iIdAgencia)
                .FirstOrDefaultAsync();

            return user;
        }
        public async Task<int> UpdateUser(int id, Mysql_Usuario user)
        {

            // An id that disagrees with user.iIdUsuario returns 0 without querying the database.
            if (id != user.iIdUsuario)
            {
                return 0;
            }

            // AsNoTracking keeps this copy out of the change tracker; otherwise attaching user
            // with the same key below would throw, since two instances with one key cannot both be
            // tracked.
            var dbUser = await _context.usuario_beds.AsNoTracking()
                .Where(u => u.iIdUsuario == id && u.iIdAgencia == user.iIdAgencia)
                .FirstOrDefaultAsync();

            // 0 also covers a user that exists under a different agency.
            if (dbUser == null) return 0;


            // These four values come from the stored row, so the update cannot change registration
            // data, vcContrasenaSegura or vcKey.
            user.iIdUsuarioRegistro = dbUser.iIdUsuarioRegistro;
            user.vcContrasenaSegura = dbUser.vcContrasenaSegura;
            user.vcKey = dbUser.vcKey;
            user.dtFechaRegistro = dbUser.dtFechaRegistro;

            // Marking the entity Modified makes SaveChanges write every mapped column from user,
            // which is why the copies above are needed.
            _context.Entry(user).State = EntityState.Modified;

            try
            {
                // Returns the number of rows written, normally 1.
                return await _context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // On a concurrency conflict, returns 0 if the row is gone; otherwise the exception
                // is rethrown.
                if (!UserExists(id))
                {
                    return 0;
                }
                else
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Synchronous check by user id only, without the agency filter used in the other queries.
        /// </summary>
        private bool UserExists(int id)
        {
            return _context.usuario_beds.Any(e => e.iIdUsuario == id);
        }
    }
}
