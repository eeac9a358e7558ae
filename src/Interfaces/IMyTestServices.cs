/*
 * Wraps the test table read into an IActionResult for TestController.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;

namespace WebApplicationBedsRateApi.Interfaces
{
    public interface IMyTestServices
    {
        Task<IActionResult> GetAllTestAsync();
    }
}
