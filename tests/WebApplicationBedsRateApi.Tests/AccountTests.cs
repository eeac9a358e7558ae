/*
 * Runs the API in process through one WebApplicationFactory shared by the class fixture, and
 * checks agency registration, sign-in, token refresh, agency and user upkeep, the test rows, and
 * that guarded routes refuse anonymous calls. Each test registers its own agency with document
 * numbers and user names from Api.Unique, since a taken document or user name makes registration
 * give -1. Most tests begin with Api.SignInNewAgencyAsync, which returns a client already carrying
 * the user's bearer token; a second such agency plays the outsider in the Forbidden and
 * hidden-user checks.
 */
using System.Net;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json.Linq;

namespace WebApplicationBedsRateApi.Tests
{
    /// <summary>
    /// Agencies, users, sign-in and the test rows, through the API and MariaDB.
    /// </summary>
    public class AccountTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private readonly WebApplicationFactory<Program> _factory;

        public AccountTests(WebApplicationFactory<Program> factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task RegisterAgency_TakenDocumentOrUserNameGivesMinusOne()
        {
            var client = _factory.CreateClient();
            string sNroDocumento = Api.Unique(), sUsuario = "u" + Api.Unique();

            // A fresh document and user name give data 1; the next two posts each reuse only one
            // of them and both get -1, so either duplicate alone is refused.
            Assert.Equal(1, (int)(await client.PostAsync("api/agencia", Api.Json(Api.NewAgency(sNroDocumento, sUsuario))).ReadAsync())["data"]);
            Assert.Equal(-1, (int)(await client.PostAsync("api/agencia", Api.Json(Api.NewAgency(sNroDocumento, "u" + Api.Unique()))).ReadAsync())["data"]);
            Assert.Equal(-1, (int)(await client.PostAsync("api/agencia", Api.Json(Api.NewAgency(Api.Unique(), sUsuario))).ReadAsync())["data"]);
        }

        [Fact]
        public async Task Authenticate_GivesUserAgencyAndToken_WrongPasswordGivesZero()
        {
            var (client, user) = await Api.SignInNewAgencyAsync(_factory);
            string sUsuario = (string)user["sUsuario"];

            Assert.True((bool)user["agencia"]["bActivoAgencia"]);
            Assert.False(string.IsNullOrEmpty((string)user["sTokenSecurity"]));
            // The account was registered with Secreta1 by Api.NewAgency; a wrong password comes
            // back as result 0 inside a normal body, not as an error status.
            var wrong = await client.PostAsync("api/security/authenticate", Api.Json(new { sUsuario, sPassword = "Secreta2" })).ReadAsync();
            Assert.Equal(0, (int)wrong["result"]);
        }

        [Fact]
        public async Task RefreshToken_GivesATokenThatSignsIn()
        {
            var (client, user) = await Api.SignInNewAgencyAsync(_factory);

            // No body is sent: the refresh works from the bearer token the client already carries.
            var refreshed = await client.PostAsync("api/security/refreshToken", null).ReadAsync();
            Assert.Equal(1, (int)refreshed["result"]);

            // The refreshed token sits under data.tokenSecurity, unlike sTokenSecurity at sign-in;
            // swapping it in shows the new token alone identifies the same user.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)refreshed["data"]["tokenSecurity"]);
            var credentials = await client.PostAsync("api/security/getUserCredentials", null).ReadAsync();
            Assert.Equal((int)user["nIdUsuario"], (int)credentials["data"]["nIdUsuario"]);
        }

        [Fact]
        public async Task Agencies_ListGetUpdate_InactiveAgencyLosesCredentials()
        {
            var (client, user) = await Api.SignInNewAgencyAsync(_factory);
            int nIdAgencia = (int)user["agencia"]["nIdAgencia"];

            Assert.Equal(1, (int)(await client.PostAsync("api/security/getUserCredentials", null).ReadAsync())["result"]);
            var list = await client.GetAsync("api/agencia").ReadAsync();
            Assert.Contains(list["data"], agencia => (int)agencia["nIdAgencia"] == nIdAgencia);

            // Starts from the record as fetched, so the update sends every field back with only
            // the name and bActivo changed.
            var agencia = (JObject)(await client.GetAsync($"api/agencia/{nIdAgencia}").ReadAsync())["data"];
            agencia["sRazonSocial"] = "Renombrada";
            agencia["bActivo"] = false;
            Assert.Equal(HttpStatusCode.OK, (await client.PutAsync($"api/agencia/{nIdAgencia}", Api.Json(agencia))).StatusCode);
            var mismatched = (JObject)agencia.DeepClone();
            // A body whose nIdAgencia differs from the route id gives 404, and a user of another
            // agency gives 403 for the same body.
            mismatched["nIdAgencia"] = nIdAgencia + 1;
            Assert.Equal(HttpStatusCode.NotFound, (await client.PutAsync($"api/agencia/{nIdAgencia}", Api.Json(mismatched))).StatusCode);
            var (other, _) = await Api.SignInNewAgencyAsync(_factory);
            Assert.Equal(HttpStatusCode.Forbidden, (await other.PutAsync($"api/agencia/{nIdAgencia}", Api.Json(agencia))).StatusCode);

            // The rename stuck, and with the agency inactive its user is cut off: credentials and
            // refresh give result 0 for the token still sent, and signing in with the right
            // password gives 0 too.
            Assert.Equal("Renombrada", (string)(await client.GetAsync($"api/agencia/{nIdAgencia}").ReadAsync())["data"]["sRazonSocial"]);
            Assert.Equal(0, (int)(await client.PostAsync("api/security/getUserCredentials", null).ReadAsync())["result"]);
            Assert.Equal(0, (int)(await client.PostAsync("api/security/refreshToken", null).ReadAsync())["result"]);
            Assert.Equal(0, (int)(await client.PostAsync("api/security/authenticate", Api.Json(new { sUsuario = user["sUsuario"], sPassword = "Secreta1" })).ReadAsync())["result"]);
        }

        [Fact]
        public async Task Users_AddedUserSignsIn_OtherAgencysUserIsHidden()
        {
            var (client, user) = await Api.SignInNewAgencyAsync(_factory);
            var (_, other) = await Api.SignInNewAgencyAsync(_factory);
            string sUsuario = "u" + Api.Unique();

            // The body names no agency; the sign-in below shows the new user lands in the caller's
            // agency.
            var added = await client.PostAsync("api/usuario", Api.Json(new
            {
                sNroDocumento = "41000000", sNombre = "Luis", sApellido = "Rojas", sUsuario, sContrasenaSegura = "Clave2", sCorreoElectronico = "luis@example.com", bActivo = true, bSuperUsuario = false
            })).ReadAsync();
            Assert.Equal(1, (int)added["result"]);
            var signedIn = await client.PostAsync("api/security/authenticate", Api.Json(new { sUsuario, sPassword = "Clave2" })).ReadAsync();
            Assert.Equal((int)user["agencia"]["nIdAgencia"], (int)signedIn["data"]["agencia"]["nIdAgencia"]);
            // A separate client, since client keeps the creator's token.
            var luisClient = _factory.CreateClient();
            luisClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)signedIn["data"]["sTokenSecurity"]);
            var agencia = (await client.GetAsync($"api/agencia/{user["agencia"]["nIdAgencia"]}").ReadAsync())["data"];
            // Luis was added with bSuperUsuario false and gets 403 on his own agency, where the
            // registering user got 200 in the agencies test.
            Assert.Equal(HttpStatusCode.Forbidden, (await luisClient.PutAsync($"api/agencia/{agencia["nIdAgencia"]}", Api.Json(agencia))).StatusCode);

            var users = (JArray)(await client.GetAsync("api/usuario").ReadAsync())["data"];
            // Only the creator and Luis: the user of the agency made above is not listed.
            Assert.Equal(2, users.Count);
            var luis = (JObject)users.Single(u => (string)u["sUsuario"] == sUsuario);
            luis["sNombre"] = "Luis Alberto";
            Assert.Equal(HttpStatusCode.OK, (await client.PutAsync($"api/usuario/{luis["nIdUsuario"]}", Api.Json(luis))).StatusCode);
            Assert.Equal("Luis Alberto", (string)(await client.GetAsync($"api/usuario/{luis["nIdUsuario"]}").ReadAsync())["data"]["sNombre"]);

            // Asking for another agency's user gives data null.
            Assert.Equal(JTokenType.Null, (await client.GetAsync($"api/usuario/{other["nIdUsuario"]}").ReadAsync())["data"].Type);
        }

        [Fact]
        public async Task TestRows_AreListedWithTheirFieldsAndPagination()
        {
            // Sent without a token, and still answered with rows.
            var response = await _factory.CreateClient().GetAsync("api/test").ReadAsync();

            var rows = (JArray)response["data"];
            Assert.NotEmpty(rows);
            Assert.All(rows, row => Assert.False(string.IsNullOrEmpty((string)row["vcTest"])));
            // nTotal equals the number of rows returned in data.
            Assert.Equal(rows.Count, (int)response["meta"]["pagination"]["nTotal"]);
        }

        /// <summary>
        /// Each request goes out with no Authorization header, so the bearer scheme answers 401,
        /// the wholesaler routes included.
        /// </summary>
        [Theory]
        [InlineData("GET", "api/agencia")]
        [InlineData("GET", "api/usuario")]
        [InlineData("POST", "api/security/getUserCredentials")]
        [InlineData("GET", "api/HotelBedsTest/status")]
        [InlineData("GET", "api/HotelBedsContentApi/HotelList")]
        [InlineData("POST", "api/HotelBedsBookingApi/HotelAvailability")]
        public async Task AuthorizeRoutes_WithoutTokenGive401(string method, string route)
        {
            var response = await _factory.CreateClient().SendAsync(new HttpRequestMessage(new HttpMethod(method), route));

            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        }
    }
}
