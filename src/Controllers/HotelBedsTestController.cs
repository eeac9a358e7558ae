/*
 * Exposes one authenticated GET endpoint that checks the caller's identity name and then passes
 * the request to the injected hotel test service, returning that service's IActionResult
 * unchanged. The name must be present and contain "|", the shape of the name claim that
 * SecurityController writes into its tokens.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

using WebApplicationBedsRateApi.Interfaces;

namespace WebApplicationBedsRateApi.Controllers
{
    [Authorize]
    [Route("api/HotelBedsTest")]
    [ApiController]
    public class HotelBedsTestController : Controller
    {
        private readonly IHotelBedsTestService _HotelBedsTestService;
        private readonly ILogger _logger;
        public HotelBedsTestController(IHotelBedsTestService HotelBedsTestService, ILogger<HotelBedsTestController> logger)
        {
            _logger = logger;
            _HotelBedsTestService = HotelBedsTestService;
        }
        [HttpGet("status")]
        public async Task<IActionResult> GetTestConnectionHotelBedsStatus()
        {
            // Each of the three checks answers 400 with the same message, so a client cannot tell
            // which one failed. The "|" test matches the id|agency|user|flag layout of the name
            // claim.
            if (User.Identity == null)
            {
                return BadRequest(new { message = "Bad request." });
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new { message = "Bad request." });
            }

            if ( !User.Identity.Name.Contains("|") )
            {
                return BadRequest(new { message = "Bad request." });
            }
            return await _HotelBedsTestService.GetTestConnectionHotelBeds();
        }
    }
}
