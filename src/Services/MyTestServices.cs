/*
 * Lists every test record from the repository with pagination counts, or returns 404 when the
 * repository gives null.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using WebApplicationBedsRateApi.Interfaces;
using System.Linq;
using WebApplicationBedsRateApi.ViewModels;
using WebApplicationBedsRateApi.Models;

namespace WebApplicationBedsRateApi.Services
{
    /*
     * Description: Servicio de Test
    */
    public class MyTestServices : IMyTestServices
    {
        private readonly IMyTestRepository _mysqlTest;
        private readonly ILogger _logger;
        public MyTestServices(
            IMyTestRepository mysqlTest,
            ILogger<MyTestServices> logger)
        {
            _mysqlTest = mysqlTest;
            _logger = logger;
            _logger.LogInformation("Test services load ok.");
        }

        /// <summary>
        /// Listar Test
        /// </summary>
        /// <returns></returns>
        public async Task<IActionResult> GetAllTestAsync()
        {
            try
            {
                var tests = await _mysqlTest.GetAllTestAsync();
                if (tests != null)
                {
                    // Distinct uses the element type's default equality, and both counts come from
                    // the same list. The first counts distinct iIdTest values and the second
                    // counts distinct records. For example, three unequal records with ids 1, 1
                    // and 2 give 2 and 3. The last two pagination arguments are null.
                    return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = tests.Distinct(), meta = new MaeJsonMetaResponse { pagination = new MaeJsonPagination(tests.Select(o => o.iIdTest).Distinct().Count(), tests.Distinct().Count(), null, null) } });
                }
                else
                {
                    _logger.LogInformation("Test services no se encontraron registros.");
                    return new NotFoundResult();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Test services error: " + ex.Message);
                // On failure the exception message is sent to the client as data, with result 0
                // inside a 200 reply.
                return new OkObjectResult(new MaeJsonListDataResponse { result = 0, data = ex.Message, meta = null });
            }
        }
    }
}
