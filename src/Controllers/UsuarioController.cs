/*
 * Authenticated endpoints to list, read, add and update users, always scoped to the caller's
 * agency. Each action checks the identity name for the "|"-separated claim issued by
 * SecurityController and takes the agency id from its second segment; when adding, it also takes
 * the acting user id from the first segment. These values go with the route or body data to
 * IMyUsuarioService, whose IActionResult is returned unchanged. The client cannot choose the
 * agency: route ids only select users inside the caller's own agency.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.ViewModels;

namespace WebApplicationBedsRateApi.Controllers
{
    [Authorize]
    [Route("api/usuario")]
    [ApiController]
    public class UsuarioController : Controller
    {
        private readonly IMyUsuarioService _mysqlUsuarioService;
        private readonly ILogger _logger;
        public UsuarioController(IMyUsuarioService mysqlUsuarioService, ILogger<UsuarioController> logger)
        {
            _mysqlUsuarioService = mysqlUsuarioService;
        }
        [HttpGet]
        public async Task<IActionResult> GetUsers()
        { 
            // A missing or "|"-less name gives 400. The Contains check ensures Split yields at
            // least two segments, so index 1 exists.
            if (User.Identity.Name == null)
            {
                return BadRequest(new { message = "Bad request." });
            }

            if ( !User.Identity.Name.Contains("|") )
            {           
                return BadRequest(new { message = "Bad request." });
            }

            // Segment 1 is the agency id, so "12|3|admin|1" gives 3. A non-numeric value makes
            // int.Parse throw a FormatException.
            var iIdAgencia = int.Parse(User.Identity.Name.Split("|")[1]);

            return await _mysqlUsuarioService.GetUsers(iIdAgencia);
        }
        [HttpGet("{id}")]
        public async Task<IActionResult> GetUserxBy(int id)
        {
            if (User.Identity.Name == null)
            {
                return BadRequest(new { message = "Bad request." });
            }
            
            if ( !User.Identity.Name.Contains("|") )
            {           
                return BadRequest(new { message = "Bad request." });
            }
            var iIdAgencia = int.Parse(User.Identity.Name.Split("|")[1]);

            return await _mysqlUsuarioService.GetUserxBy(id, iIdAgencia);
        }
        [HttpPost]
        public async Task<IActionResult> AddUser([FromBody] UserViewModel user)
        {
            if (User.Identity.Name == null)
            {
                return BadRequest(new { message = "Bad request." });
            }

            if ( !User.Identity.Name.Contains("|") )
            {           
                return BadRequest(new { message = "Bad request." });
            }
            // The caller's own user id is recorded as the one registering the new user.
            var iIdUserRegistro = int.Parse(User.Identity.Name.Split("|")[0]);
            var iIdAgencia = int.Parse(User.Identity.Name.Split("|")[1]);

            return await _mysqlUsuarioService.AddUser(iIdUserRegistro, iIdAgencia, user);
        }

        [HttpPut("{id}")]
        public async Task<IActionResult> UpdateUser(int id, [FromBody] UserViewModel user)
        {
            if (User.Identity.Name == null)
            {
                return BadRequest(new { message = "Bad request." });
            }

            if ( !User.Identity.Name.Contains("|") )
            {           
                return BadRequest(new { message = "Bad request." });
            }
            // Only the agency id is taken here; the service uses it both to find the user and as
            // the agency written back.
            var iIdAgencia = int.Parse(User.Identity.Name.Split("|")[1]);

            return await _mysqlUsuarioService.UpdateUser(id, iIdAgencia, user);
        }
    }
}
