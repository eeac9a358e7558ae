/*
 * GET endpoint that returns whatever IMyTestServices builds for the test table. It carries no
 * [Authorize] attribute of its own, unlike the other API controllers here, and adds no checks
 * before delegating.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

using WebApplicationBedsRateApi.Interfaces;

namespace WebApplicationBedsRateApi.Controllers
{
    [Route("api/test")]
    [ApiController]
    public class TestController : Controller
    {
        private readonly IMyTestServices _mysqlTestService;
        private readonly ILogger _logger;
        public TestController(IMyTestServices mysqlTestService, ILogger<TestController> logger)
        {
            _mysqlTestService = mysqlTestService;
            _logger = logger;
        }
        [HttpGet]
        public async Task<IActionResult> GetAllTestAsync()
        {
            return await _mysqlTestService.GetAllTestAsync();
        }
    }
}
