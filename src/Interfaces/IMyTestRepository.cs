/*
 * Reads every row of the test table as Mysql_Test entities for the test service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MySql.Data.MySqlClient;

using WebApplicationBedsRateApi.Contexts;
using WebApplicationBedsRateApi.Models;

namespace WebApplicationBedsRateApi.Interfaces
{
    public interface IMyTestRepository 
    {
        Task<IEnumerable<Mysql_Test>> GetAllTestAsync();
    }
}
