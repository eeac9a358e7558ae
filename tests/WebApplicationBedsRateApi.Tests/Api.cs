using System.Net.Http.Headers;
using System.Text;
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebApplicationBedsRateApi.Tests
{
    /// <summary>
    /// Calls shared by the tests: JSON bodies, and a new agency with its first user signed in.
    /// </summary>
    public static class Api
    {
        public static StringContent Json(object body) => new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

        public static async Task<JObject> ReadAsync(this Task<HttpResponseMessage> response) => JObject.Parse(await (await response).Content.ReadAsStringAsync());

        /// <summary>
        /// The wholesaler's answer that a MaeParseStringViewModel carries, once nResult says it came.
        /// </summary>
        public static async Task<JObject> WholesalerAnswerAsync(this Task<HttpResponseMessage> call)
        {
            var response = await call.ReadAsync();
            Assert.Equal(1, (int)response["nResult"]);
            return JObject.Parse((string)response["sJsonResult"]);
        }

        public static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 12);

        public static object NewAgency(string sNroDocumento, string sUsuario) => new
        {
            sNroDocumento, sRazonSocial = "Agencia " + sNroDocumento, sRepresentanteLegal = "Ana Paz", sTelefono = "014000000", sCorreoElectronico = "ana@example.com",
            sDireccion = "Lima", sNroDocumentoUsuario = "40000000", sNombre = "Ana", sApellido = "Paz", sUsuario, sContrasenaSegura = "Secreta1"
        };

        /// <summary>
        /// Registers a new agency, signs its user in and returns a client carrying the token, with the sign-in data.
        /// </summary>
        public static async Task<(HttpClient client, JObject user)> SignInNewAgencyAsync(WebApplicationFactory<Program> factory)
        {
            var client = factory.CreateClient();
            string sUsuario = "u" + Unique();
            var registered = await client.PostAsync("api/agencia", Json(NewAgency(Unique(), sUsuario))).ReadAsync();
            Assert.Equal(1, (int)registered["data"]);
            var signedIn = await client.PostAsync("api/security/authenticate", Json(new { sUsuario, sPassword = "Secreta1" })).ReadAsync();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)signedIn["data"]["sTokenSecurity"]);
            return (client, (JObject)signedIn["data"]);
        }
    }
}
