/*
 * Wraps the test rows read through IMyTestRepository in a 200 response whose body has result 1,
 * the rows as data and null meta.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;

using WebApplicationBedsRateApi.Interfaces;

namespace WebApplicationBedsRateApi.Services
{
    public class MyTestService : IMyTestServices
    {
        private readonly IConfiguration _Configuration;
        private IMyTestRepository _myTestRepository;
        private readonly HttpClient _httpClient = new HttpClient();

        public MyTestService(IConfiguration Configuration, IMyTestRepository myTestRepository)
        {
            _Configuration = Configuration;
            _myTestRepository = myTestRepository;
        }

        public async Task<IActionResult> GetAllTestAsync()
        {
            // result is 1 even when the table is empty; a repository exception propagates rather
            // than becoming result 0.
            return new OkObjectResult(new { result = 1, data = await _myTestRepository.GetAllTestAsync(), meta = (object?)null });
        }
    }
}
