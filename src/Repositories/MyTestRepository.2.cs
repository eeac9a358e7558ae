/*
 * Loads the whole test table through DefaultContext into a list, with no filtering or paging, so
 * the result grows with the table.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MySql.Data.MySqlClient;
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;


using WebApplicationBedsRateApi.Contexts;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.Models;

namespace WebApplicationBedsRateApi.Repositories
{
    public class MyTestRepository : IMyTestRepository
    {
        private readonly IConfiguration Configuration;
        private readonly DefaultContext _dbContext;
        public MyTestRepository(IConfiguration _Configuration, DefaultContext dbContext)
        {
            Configuration = _Configuration;
            _dbContext = dbContext;
        }

        public async Task<IEnumerable<Mysql_Test>> GetAllTestAsync()
        {
            // ToListAsync materializes all rows before returning; an empty table gives an empty
            // list.
            return await _dbContext.Test.ToListAsync();
        }
    }
}
