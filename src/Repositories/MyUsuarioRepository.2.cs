/*
 * Data access for users. Registration calls a stored procedure on its own MySqlConnection and
 * treats a positive scalar result as the new user's id. The remaining methods use DefaultContext,
 * reading login and credential data from the UsuarioAgencia set and user rows from usuario_beds.
 * Lists, lookups and updates on usuario_beds filter by agency id as well as user id, which keeps
 * callers inside their own agency. Lookups return null when no row matches, and updates return -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using MySql.Data.MySqlClient;

using WebApplicationBedsRateApi.Contexts;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.Models;
using WebApplicationBedsRateApi.ViewModels;

namespace WebApplicationBedsRateApi.Repositories
{
    public class MyUsuarioRepository : IMyUsuarioRepository
    {
        private readonly IConfiguration Configuration;
        private readonly DefaultContext _dbContext;
        public MyUsuarioRepository(IConfiguration _Configuration, DefaultContext dbContext)
        {
            Configuration = _Configuration;
            _dbContext = dbContext;
        }

        /// <summary>
        /// sContrasenaSegura arrives already encoded; MyUsuarioService passes the output of
        /// PasswordEncoding.
        /// </summary>
        public async Task<bool> SetUsuarioRegistrar(
            int nIdAgencia,
            string sNroDocumento,
            string sNombre,
            string sApellido,
            string sUsuario,
            string sContrasenaSegura,
            string sCorreoElectronico,
            int nIdUsuarioRegistro,
            string vcKey,
            bool bActivo,
            bool bSuperUsuario
        )
        {
            var sConnectionString = Configuration.GetConnectionString("WebApiBedsRateDatabase");
            int nIdUsuario = -1;

            using (var connection = new MySqlConnection(sConnectionString))
            {
                var query = "dbo.sp_SetUsuarioRegistrar";
                
                using (MySqlCommand sqlCmd = new MySqlCommand(query, connection))
                {
                    sqlCmd.CommandType = CommandType.StoredProcedure;
                    // Every value is bound as a typed parameter: ids as Int64, flags as Bit and
                    // text as VarChar.
                    sqlCmd.Parameters.Add("@IdAgencia", MySqlDbType.Int64).Value = nIdAgencia;
                    sqlCmd.Parameters.Add("@NroDocumento", MySqlDbType.VarChar).Value = sNroDocumento;
                    sqlCmd.Parameters.Add("@Nombre", MySqlDbType.VarChar).Value = sNombre;
                    sqlCmd.Parameters.Add("@Apellido", MySqlDbType.VarChar).Value = sApellido;
                    sqlCmd.Parameters.Add("@Usuario", MySqlDbType.VarChar).Value = sUsuario;
                    sqlCmd.Parameters.Add("@CorreoElectronico", MySqlDbType.VarChar).Value = sCorreoElectronico;
                    sqlCmd.Parameters.Add("@ContrasenaSegura", MySqlDbType.VarChar).Value = sContrasenaSegura;
                    sqlCmd.Parameters.Add("@IdUsuarioRegistro", MySqlDbType.Int64).Value = nIdUsuarioRegistro;
                    sqlCmd.Parameters.Add("@vcKey", MySqlDbType.VarChar).Value = vcKey;
                    sqlCmd.Parameters.Add("@bActivo", MySqlDbType.Bit).Value = bActivo;
                    sqlCmd.Parameters.Add("@bSuperUsuario", MySqlDbType.Bit).Value = bSuperUsuario;

                    connection.Open();

                    // ExecuteScalar gives the first column of the first row the procedure returns.
                    // If there is no row, the null converts to 0 and the method reports false; an
                    // id of 5 gives true.
                    nIdUsuario = Convert.ToInt32(sqlCmd.ExecuteScalar());                   
                }      
            }

            return nIdUsuario > 0;
        }

        public async Task<int> GetUsuarioVerificarExistencia(string sUsuario)
        {
            // 1 if any credential row has this user name, else 0.
            var result = await (from usuario in _dbContext.UsuarioAgencia
                            where usuario.vcUsuario.Equals(sUsuario)
                            select usuario).FirstOrDefaultAsync();
            int iExiste = result == null ? 0 : 1;

            return iExiste;
        }

        public async Task<Mysql_UsuarioLogin> GetUserLoginAsync(string sUsuario)
        {    
            // The stored encoded password is included so the service can compare it. If several
            // rows share the name, which one FirstOrDefaultAsync returns is not fixed, because the
            // query has no ordering.
            var result = await ( from usuario in _dbContext.UsuarioAgencia
                        where usuario.vcUsuario.Equals(sUsuario)
                        select new Mysql_UsuarioLogin
                        {
                            iIdUsuario = usuario.iIdUsuario,
                            iIdAgencia = usuario.iIdAgencia,
                            vcNombreUsuario = usuario.vcNombreUsuario,
                            vcApellidoUsuario = usuario.vcApellidoUsuario,
                            vcUsuario = usuario.vcUsuario,
                            vcContrasenaSegura = usuario.vcContrasenaSegura,
                            vcRazonSocialAgencia = usuario.vcRazonSocialAgencia,
                            vcCorreoElectronico = usuario.vcCorreoElectronico,
                            bSuperUsuario = usuario.bSuperUsuario,
                            bActivo = usuario.bActivo,
                            bActivoAgencia = usuario.bActivoAgencia
                        })
                        .FirstOrDefaultAsync();
            return result;
        }

        public async Task<Mysql_UsuarioCredentials> GetUserCredentialsAsync(int nIdUsuario)
        {
            // Same projection as login but without the password column.
            var result = await ( from usuario in _dbContext.UsuarioAgencia
                            where usuario.iIdUsuario == nIdUsuario
                            select new Mysql_UsuarioCredentials
                            {
                                iIdUsuario = usuario.iIdUsuario,
                                iIdAgencia = usuario.iIdAgencia,
                                vcNombreUsuario = usuario.vcNombreUsuario,
                                vcApellidoUsuario = usuario.vcApellidoUsuario,
                                vcUsuario = usuario.vcUsuario,
                                vcRazonSocialAgencia = usuario.vcRazonSocialAgencia,
                                vcCorreoElectronico = usuario.vcCorreoElectronico,
                                bSuperUsuario = usuario.bSuperUsuario,
                                bActivo = usuario.bActivo,
                                bActivoAgencia = usuario.bActivoAgencia
                            })
                            .FirstOrDefaultAsync();
            return result;
        }

        public async Task<List<Mysql_Usuario>> GetUsers(int iIdAgencia)
        {
            // Only active users of the given agency; an agency with none gives an empty list, not
            // null.
            var result = await _dbContext.usuario_beds.Where(loc => loc.bActivo == true && loc.iIdAgencia == iIdAgencia).ToListAsync();
            return result;
        }

        public async Task<Mysql_Usuario> GetUserxBy(int iIdUsuario, int iIdAgencia)
        {
            // Matching on both ids means a user id from another agency returns null, which the
            // service turns into 404.
            var result = await _dbContext.usuario_beds.Where(loc => loc.iIdUsuario == iIdUsuario && loc.iIdAgencia == iIdAgencia)
                        .FirstOrDefaultAsync();
            
            return result;
        }

        public async Task<int> UpdateUser(int id, Mysql_Usuario user)
        {
            int result = -1;
            // The lookup uses the agency id on the incoming entity, which the service sets from
            // the caller's token, so a user id outside that agency yields -1.
            var existingUser = _dbContext.usuario_beds.Where(loc => loc.iIdUsuario == id && loc.iIdAgencia == user.iIdAgencia).FirstOrDefault();
            if (existingUser != null)
            {
                // iIdAgencia is rewritten with the same value used to find the row, so the user
                // stays in its agency. The password column is overwritten on every update with
                // whatever value the service passed.
                existingUser.iIdAgencia = user.iIdAgencia;
                existingUser.vcCodigoDocumento = user.vcCodigoDocumento;
                existingUser.vcNombreUsuario = user.vcNombreUsuario;
                existingUser.vcApellidoUsuario = user.vcApellidoUsuario;
                existingUser.vcUsuario = user.vcUsuario;
                existingUser.vcCorreoElectronico = user.vcCorreoElectronico;
                existingUser.vcContrasenaSegura = user.vcContrasenaSegura;
                existingUser.iIdUsuarioActualizo = user.iIdUsuarioActualizo;
                existingUser.bActivo = user.bActivo;
                existingUser.bSuperUsuario = user.bSuperUsuario;


                // Returns the number of entries saved: 1 if any column changed, 0 if all values
                // matched the stored ones.
                result = await _dbContext.SaveChangesAsync();
            }
            return result;
        }
    }
}
