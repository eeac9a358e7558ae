/*
 * Issues and renews the JSON Web Tokens the other controllers rely on, and returns the signed-in
 * user's credentials. Authentication looks the user up through IMyUsuarioService, rejects inactive
 * users or agencies, and signs an HMAC-SHA256 token. The token's name claim packs user id, agency
 * id, user name and a super-user flag separated by "|". Refresh re-reads the user by the id in the
 * presented token and issues a fresh token; getUserCredentials reads the same id from the
 * authenticated principal. Most failures come back as 200 with result 0 rather than an error
 * status.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Claims;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using WebApplicationBedsRateApi.Helpers;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.ViewModels;

namespace WebApplicationBedsRateApi.Controllers
{
    [Authorize]
    [Route("api/security")]
    [ApiController]
    public class SecurityController : Controller
    {
        private readonly IMyUsuarioService _mysqlUsuarioService;
        private readonly ILogger _logger;
        /// <summary>
        /// Holds Secret, the text of the signing key, and Issuer; both token-building methods read
        /// them.
        /// </summary>
        private readonly AppSettings _appSettings;

        private SecureCrypto _SecureCrypto = new SecureCrypto();

        public SecurityController(IMyUsuarioService mysqlUsuarioService, ILogger<SecurityController> logger, IOptions<AppSettings> appSettings)
        {
            _mysqlUsuarioService = mysqlUsuarioService;
            _logger = logger;
            _appSettings = appSettings.Value;
        }
        /// <summary>
        /// Anonymous so a client can obtain its first token; the class-level [Authorize] applies to
        /// every other action.
        /// </summary>
        [AllowAnonymous]
        [HttpPost("authenticate")]
        public async Task<IActionResult> SetUserCredentialLoginAsync([FromBody] MyUsuarioViewModel User)
        {
            MyUsuarioAgenciaViewModel mysqlUsuarioLogin = await _mysqlUsuarioService.GetUserLoginAsync(User);
            // Unknown user, wrong password, inactive user and inactive agency all give the same
            // 200 response with result 0 and no data, so the reason is not revealed to the client.
            if (mysqlUsuarioLogin == null || !mysqlUsuarioLogin.bActivo || !mysqlUsuarioLogin.Agencia.bActivoAgencia)
            {
                return Ok(new MaeJsonListDataResponse { result = 0, data = null, meta = null });
            }

            var tokenHandler = new JwtSecurityTokenHandler();
            // The secret is turned into bytes with ASCII, so the key has one byte per character,
            // and any non-ASCII character becomes '?'.
            var key = System.Text.Encoding.ASCII.GetBytes(_appSettings.Secret);
            // The name claim follows id|agency|user|flag. For example, user 12 of agency 3 named
            // admin, a super user, yields "12|3|admin|1". Tokens expire seven days after issuance
            // by local server time.
            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Subject = new System.Security.Claims.ClaimsIdentity(new Claim[]
                {
                    new Claim(ClaimTypes.Name, string.Format("{0}|{1}|{2}|{3}", mysqlUsuarioLogin.nIdUsuario.ToString(), mysqlUsuarioLogin.Agencia.nIdAgencia.ToString(), mysqlUsuarioLogin.sUsuario, mysqlUsuarioLogin.bSuperUsuario ? 1 : 0))
                }),
                Expires = DateTime.Now.AddDays(7),
                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(key), SecurityAlgorithms.HmacSha256Signature),
                Issuer = _appSettings.Issuer,  
            };            

            var token = tokenHandler.CreateToken(tokenDescriptor);
            var tokenString = tokenHandler.WriteToken(token);

            // The token travels back inside the user view model, so the client receives
            // credentials and token in one response.
            mysqlUsuarioLogin.sTokenSecurity = tokenString;
            
            return Ok(new MaeJsonListDataResponse { result = 1, data = mysqlUsuarioLogin, meta = null });
        }
        /// <summary>
        /// Not anonymous, so the presented token must still pass the authentication middleware
        /// before this runs.
        /// </summary>
        [HttpPost("refreshToken")]
        public async Task<IActionResult> RefreshTokenAsync()
        {
            // Takes the last space-separated part of the Authorization header, so "Bearer abc"
            // gives "abc". A missing header leaves null, which is passed on to
            // Utils.GetPrincipalFromToken.
            var authHeader = Request.Headers["Authorization"].FirstOrDefault()?.Split(" ").Last();
            var principal = Utils.GetPrincipalFromToken(authHeader, _appSettings.Secret);
            
            // A token that yields no principal or no name ends with result 0 instead of an error
            // status.
            if(principal == null || principal.Identity == null || principal.Identity.Name == null)
            {
                return Ok(new MaeJsonListDataResponse { result = 0, data = null, meta = null });
            }

            var user = principal.Identity.Name;          
            // The first "|" segment is the user id; a non-numeric segment makes Convert.ToInt32
            // throw a FormatException.
            var iIdUsuario = Convert.ToInt32(user.Split('|')[0].ToString());              

            // Re-reading the user means a user or agency deactivated since the old token was
            // issued gets no new token.
            var mysqlUsuario = await _mysqlUsuarioService.GetUserCredentialsbyIdAsync(iIdUsuario);
            if (mysqlUsuario == null || !mysqlUsuario.bActivo || !mysqlUsuario.Agencia.bActivoAgencia)
            {
                return Ok(new MaeJsonListDataResponse { result = 0, data = null, meta = null });
            }

            // Same descriptor as at authentication, but built from the fresh database row, so a
            // changed user name or super-user flag reaches the new claim.
            var tokenHandler = new JwtSecurityTokenHandler();
            var key = System.Text.Encoding.ASCII.GetBytes(_appSettings.Secret);
            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Subject = new System.Security.Claims.ClaimsIdentity(new Claim[]
                {
                    new Claim(ClaimTypes.Name, string.Format("{0}|{1}|{2}|{3}", mysqlUsuario.nIdUsuario.ToString(), mysqlUsuario.Agencia.nIdAgencia.ToString(), mysqlUsuario.sUsuario, mysqlUsuario.bSuperUsuario ? 1 : 0))
                }),
                Expires = DateTime.Now.AddDays(7),
                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(key), SecurityAlgorithms.HmacSha256Signature),
                Issuer = _appSettings.Issuer,  
            };            
                      
            var token = tokenHandler.CreateToken(tokenDescriptor);
            var tokenString = tokenHandler.WriteToken(token);

            // Only the new token string is returned, wrapped in an anonymous object under data.
            return Ok(new MaeJsonListDataResponse { result = 1, data = new { tokenSecurity = tokenString }, meta = null });
        }
        [HttpPost("getUserCredentials")]
        public async Task<IActionResult> GetUserCredentialAsync()
        {
            // These three identity checks mirror HotelBedsTestController's, each returning 400.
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

            // The Contains check guarantees a first segment exists, but it must still parse as an
            // integer.
            var iIdUsuario = Convert.ToInt32(User.Identity.Name.Split('|')[0].ToString());

            var mysqlUsuarioCredenciales = await _mysqlUsuarioService.GetUserCredentialsbyIdAsync(iIdUsuario);
            // A token for a user id that no longer exists is the one case answered with 400 and a
            // message; an inactive user or agency gets 200 with result 0.
            if (mysqlUsuarioCredenciales == null)
            {
                return BadRequest(new { message = "Authenticate is incorrect" });
            }

            if (!mysqlUsuarioCredenciales.bActivo || !mysqlUsuarioCredenciales.Agencia.bActivoAgencia)
            {
                return Ok(new MaeJsonListDataResponse { result = 0, data = null, meta = null });   
            }            

            return Ok(new MaeJsonListDataResponse { result = 1, data = mysqlUsuarioCredenciales, meta = null });
        }
    }
}
