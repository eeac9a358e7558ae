/*
 * Reads every row of the Test_List stored procedure into Mysql_Test objects through the
 * DefaultContext supplied to the constructor.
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

namespace WebApplicationBedsRateApi.Repositories
{
    public class MyTestRepository : IMyTestRepository
    {
        private readonly DefaultContext _context;

        public MyTestRepository(DefaultContext context)
        {
            _context = context;
        }

        public async Task<IEnumerable<Mysql_Test>> GetAllTestAsync()
        {
            // The $ string has no placeholders, so the SQL text is fixed. ToListAsync buffers
            // every returned row, and an empty result gives an empty list.
            var test = await _context.Test
                                .FromSqlRaw($"CALL Test_List")
                                .ToListAsync();

            return test;

        }

    }
}
