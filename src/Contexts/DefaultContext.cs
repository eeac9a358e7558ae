/*
 * Entity Framework Core context for the API's MySQL database. Each time an instance is configured,
 * it reads the "WebApiBedsRateDatabase" connection string and hands it to the MySQL provider. The
 * repositories receive it by injection and query its sets with LINQ.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using WebApplicationBedsRateApi.Models;

namespace WebApplicationBedsRateApi.Contexts
{
    public class DefaultContext : DbContext
    {
        protected readonly IConfiguration Configuration;

        public DefaultContext(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            string connectionString = Configuration.GetConnectionString("WebApiBedsRateDatabase");
            optionsBuilder.UseMySQL(connectionString);
        }

        public virtual DbSet<Mysql_Test> Test { get; set; }

        public virtual DbSet<Mysql_Agencia> agencia_beds { get; set; }

        public virtual DbSet<Relation_AgenciaUser> AgenciaUser { get; set; }

        public virtual DbSet<Mysql_Usuario> usuario_beds { get; set; }

        public virtual DbSet<Mysql_UsuarioLogin> UsuarioLogin { get; set; }

        /// <summary>
        /// Typed as credential rows, this set is what the user repository reads for both login and
        /// lookup by id.
        /// </summary>
        public virtual DbSet<Mysql_UsuarioCredentials> UsuarioAgencia { get; set; }
    }
}
