/*
 * Exposes agency endpoints under api/agencia, each passing its input to the injected agency
 * service and returning that service's action result unchanged. Registration by POST is open to
 * anonymous callers. The reads and the update require an authenticated user whose name contains a
 * "|" separator. The update also splits that name on "|", reading segment 1 as the caller's agency
 * id and segment 3 as a role number, and lets only role 1 change its own agency.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using WebApplicationBedsRateApi.Models;
using WebApplicationBedsRateApi.Security;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.ViewModels;

namespace WebApplicationBedsRateApi.Controllers
{
    [Authorize]
    [Route("api/agencia")]
    [ApiController]
    public class AgenciaController : Controller
    {
        private readonly IMyAgenciaService _mysqlAgenciaService;
        private readonly ILogger _logger;
        public AgenciaController(IMyAgenciaService mysqlAgenciaService, ILogger<AgenciaController> logger)
        {
            _mysqlAgenciaService = mysqlAgenciaService;
            _logger = logger;
        }

        /// <summary>
        /// Overrides the class-level Authorize, so an agency can register without a token.
        /// </summary>
        [AllowAnonymous]
        [HttpPost]
        public async Task<IActionResult> SetAgenciaAsync([FromBody] MyAgenciaRegisterViewModel Agencia)
        {
            var Result = await _mysqlAgenciaService.SetAgenciaRegistrar(Agencia);
            return Result;
        }

        [HttpGet]
        public async Task<IActionResult> GetAgencias()
        {
            // A name without "|" lacks the segmented format the controller relies on, so the
            // request gets a 400 before the service is called.
            if (User.Identity.Name == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (!User.Identity.Name.Contains("|"))
                return BadRequest(new Response<string>("Bad request."));
            var Result = await _mysqlAgenciaService.GetAgencias();
            return Result;
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetAgenciaxBy(int id)
        {
            if (User.Identity.Name == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (!User.Identity.Name.Contains("|"))
                return BadRequest(new Response<string>("Bad request."));
            var Result = await _mysqlAgenciaService.GetAgenciaxBy(id);
            return Result;
        }

        [HttpPut("{id}")]
        public async Task<IActionResult> UpdateAgencia(int id, [FromBody] AgenciaViewModel agencia)
        {

            if (User.Identity.Name == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (!User.Identity.Name.Contains("|"))
                return BadRequest(new Response<string>("Bad request."));


            // Example: a name "x|7|y|1" gives role 1 and agency 7, so PUT api/agencia/7 proceeds
            // while api/agencia/8 gets 403. A non-numeric segment makes int.Parse throw, and a
            // name with fewer than four segments makes the index throw.
            var rolv = User.Identity.Name.Split("|")[3];
            int rol = int.Parse(rolv);
            if (rol != 1 || int.Parse(User.Identity.Name.Split("|")[1]) != id)
                return Forbid();

            var Result = await _mysqlAgenciaService.UpdateAgencia(id, agencia);
            return Result;
        }

    }
}
