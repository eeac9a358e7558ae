/*
 * Forwards filtered content queries (hotel lists, hotel details, countries, destinations and other
 * content types) to a remote API and wraps each reply for the caller. Every method takes the same
 * path. It binds the AppSettings section and joins the base URL with an endpoint path.
 * Utils.GetUriWithQueryString then turns the filter object into the query string, JSON and gzip
 * accept headers are added, and the request goes to Utils.HotelBedsAuthentication before it is
 * sent through the injected HttpClient. Exceptions are logged and rethrown, while non-200 replies
 * come back as an ordinary OkObjectResult carrying a failure code.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.Models;
using WebApplicationBedsRateApi.ViewModels;
using WebApplicationBedsRateApi.Helpers;
using Newtonsoft.Json.Linq;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Http;

namespace WebApplicationBedsRateApi.Services
{
    /*
     * Description: Servicio de contenido para Hotelbeds
    */
    public class HotelBedsContentService : IHotelBedsContentService
    {
        private readonly ILogger<HotelBedsContentService> _logger;
        private IConfiguration _configuration;

        /// <summary>
        /// Injected HttpClient used by every method here; each call builds a fresh
        /// HttpRequestMessage, so no request state carries over between calls.
        /// </summary>
        public HttpClient _client { get; }

        public HotelBedsContentService(HttpClient client, ILogger<HotelBedsContentService> logger, IConfiguration configuration)
        {
            _client = client;
            _logger = logger;
            _configuration = configuration;
        }

        /// <summary>
        /// Lista completa de hoteles
        /// </summary>
        /// <param name="Hotels"></param>
        /// <returns></returns>
        public async Task<IActionResult> ListHotels(HotelFilter Hotels)
        {
            // The section is bound again on each call, so the URLs reflect the configuration
            // values at call time rather than a copy taken at construction.
            IConfigurationSection _appConfigurationSection = _configuration.GetSection("AppSettings");
            var appSettings = _appConfigurationSection.Get<AppSettings>();

            try
            {
                var request = new HttpRequestMessage();
                request.Method = HttpMethod.Get;
                // The base test URL and the endpoint path are joined with no separator, so one of
                // the two configured values must supply the slash; for example base 'X' and path
                // '/hotels' give 'X/hotels' before the filter's query string is added.
                request.RequestUri = new Uri(Utils.GetUriWithQueryString<HotelFilter>(string.Format("{0}{1}", appSettings.HotelBedsApitestUrl, appSettings.HotelBedsHotelContentUrl), Hotels));
                request.Headers.Add("Accept", "application/json");
                request.Headers.Add("Accept-Encoding", "gzip");
                // Authentication is applied last and takes the request by ref, so it runs after
                // the headers are in place and may alter the request before it is sent.
                Utils.HotelBedsAuthentication(_configuration, ref request);

                using var response = await _client.SendAsync(request);
                using var content = response.Content;

                // The body is read before the status is checked, and on a non-200 reply it is
                // replaced by a fixed message.
                string jsonResult = content.ReadAsStringAsync().Result;
                // Only 200 counts as success. Any other status, including other 2xx codes, yields
                // nResult 0 inside a 200 OkObjectResult, so callers must inspect nResult rather
                // than the HTTP status.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return new OkObjectResult(new MaeParseStringViewModel { nResult = 0, sJsonResult = "Error al comunicarse con servidor" });
                }

                // On success the raw JSON text is passed through unparsed in sJsonResult.
                return new OkObjectResult(new MaeParseStringViewModel { nResult = 1, sJsonResult = jsonResult });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "{Message}", ex.Message);
                // The exception is logged and rethrown unchanged, so it reaches the caller instead
                // of being turned into an nResult 0 reply.
                throw;
            }
        }

        /// <summary>
        /// Detalle de hoteles
        /// </summary>
        /// <param name="HotelDetailFilter"></param>
        /// <returns></returns>
        public async Task<IActionResult> ListHotelsDetail(HotelDetailFilter HotelDetailFilter)
        {
            IConfigurationSection _appConfigurationSection = _configuration.GetSection("AppSettings");
            var appSettings = _appConfigurationSection.Get<AppSettings>();

            try
            {
                var request = new HttpRequestMessage();
                request.Method = HttpMethod.Get;
                // Same flow as ListHotels, differing only in the endpoint path and the filter
                // type.
                request.RequestUri = new Uri(Utils.GetUriWithQueryString<HotelDetailFilter>(string.Format("{0}{1}", appSettings.HotelBedsApitestUrl, appSettings.HotelBedsHotelDetailsContentUrl), HotelDetailFilter));
                request.Headers.Add("Accept", "application/json");
                request.Headers.Add("Accept-Encoding", "gzip");
                Utils.HotelBedsAuthentication(_configuration, ref request);

                using var response = await _client.SendAsync(request);
                using var content = response.Content;

                string jsonResult = content.ReadAsStringAsync().Result;
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return new OkObjectResult(new MaeParseStringViewModel { nResult = 0, sJsonResult = "Error al comunicarse con servidor" });
                }

                return new OkObjectResult(new MaeParseStringViewModel { nResult = 1, sJsonResult = jsonResult });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "{Message}", ex.Message);
                throw;
            }
        }

        public async Task<IActionResult> ListCountries(CountryFilter CountryFilter)
        {
            IConfigurationSection _appConfigurationSection = _configuration.GetSection("AppSettings");
            var appSettings = _appConfigurationSection.Get<AppSettings>();

            try
            {
                var request = new HttpRequestMessage();
                request.Method = HttpMethod.Get;
                request.RequestUri = new Uri(Utils.GetUriWithQueryString<CountryFilter>(string.Format("{0}{1}", appSettings.HotelBedsApitestUrl, appSettings.HotelBedsHotelContentLocationCountriesUrl), CountryFilter));
                request.Headers.Add("Accept", "application/json");
                request.Headers.Add("Accept-Encoding", "gzip");
                Utils.HotelBedsAuthentication(_configuration, ref request);

                using var response = await _client.SendAsync(request);
                using var content = response.Content;

                string jsonResult = content.ReadAsStringAsync().Result;
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    // A failed reply here is a MaeJsonListDataResponse with result 0 and null
                    // data, while success uses MaeParseStringViewModel, so callers receive two
                    // different shapes depending on the outcome.
                    return new OkObjectResult(new MaeJsonListDataResponse { result = 0, data = null, meta = null });
                }

                return new OkObjectResult(new MaeParseStringViewModel { nResult = 1, sJsonResult = jsonResult });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "{Message}", ex.Message);
                throw;
            }
        }

        public async Task<IActionResult> ListDestinations(DestinationFilter DestinationFilter)
        {
            IConfigurationSection _appConfigurationSection = _configuration.GetSection("AppSettings");
            var appSettings = _appConfigurationSection.Get<AppSettings>();

            try
            {
                var request = new HttpRequestMessage();
                request.Method = HttpMethod.Get;
                request.RequestUri = new Uri(Utils.GetUriWithQueryString<DestinationFilter>(string.Format("{0}{1}", appSettings.HotelBedsApitestUrl, appSettings.HotelBedsHotelContentLocationDestinationUrl), DestinationFilter));
                request.Headers.Add("Accept", "application/json");
                request.Headers.Add("Accept-Encoding", "gzip");
                Utils.HotelBedsAuthentication(_configuration, ref request);

                using var response = await _client.SendAsync(request);
                using var content = response.Content;

                // Here the status is checked before the body is read, so a failed reply's body is
                // never read.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return new OkObjectResult(new MaeParseStringViewModel { nResult = 0, sJsonResult = "Error al comunicarse con servidor" });
                }

                byte[] timeAsBytes = await content.ReadAsByteArrayAsync();
                // The reply is parsed from raw bytes into a JObject rather than passed on as text,
                // so the destination list can be returned as structured data.
                JObject rawTimeData = Utils.GetJsonStructureResponse(timeAsBytes);

                // A null parse result leads to result 0 with no data.
                if (rawTimeData != null)
                {
                    // The 'from' value is held in count. A missing or null key makes the int cast
                    // throw, and the catch block logs and rethrows that exception.
                    int count = (int)rawTimeData["from"];
                    int to = (int)rawTimeData["to"];
                    int total = (int)rawTimeData["total"];
                    JObject _auditData = (JObject)rawTimeData["auditData"];

                    // destinations is null when the key is absent, and the reply is still built
                    // with result 1.
                    JArray _destinations = (JArray)rawTimeData["destinations"] as JArray;

                    // Only these five fields are copied into the reply, so any other top-level
                    // keys in the remote JSON are dropped. For example, a reply with from 1, to
                    // 100 and total 4000 yields data with from 1, to 100, total 4000, the
                    // auditData object and the destinations array.
                    var data =  new
                    {
                        from = count,
                        to = to,
                        total = total,
                        auditData = _auditData,
                        destinations = _destinations
                    };

                    return new OkObjectResult(new MaeJsonListDataResponse { result = 1, data = data, meta = null });
                }

                return new OkObjectResult(new MaeJsonListDataResponse { result = 0, data = null, meta = null });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "{Message}", ex.Message);
                throw;
            }
        }

        public async Task<IActionResult> ListContentTypes(ContentFilter ContentFilter, Utils.ContentTypes ContentType)
        {
            IConfigurationSection _appConfigurationSection = _configuration.GetSection("AppSettings");
            var appSettings = _appConfigurationSection.Get<AppSettings>();

            try
            {
                var request = new HttpRequestMessage();
                request.Method = HttpMethod.Get;
                // Utils.GetContentApiUrl picks the endpoint path from configuration according to
                // ContentType, so this one method covers several content endpoints.
                request.RequestUri = new Uri(Utils.GetUriWithQueryString<ContentFilter>(string.Format("{0}{1}", appSettings.HotelBedsApitestUrl, Utils.GetContentApiUrl(_configuration, ContentType)), ContentFilter));
                request.Headers.Add("Accept", "application/json");
                request.Headers.Add("Accept-Encoding", "gzip");
                Utils.HotelBedsAuthentication(_configuration, ref request);

                using var response = await _client.SendAsync(request);
                using var content = response.Content;
                string jsonResult = content.ReadAsStringAsync().Result;
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return new OkObjectResult(new MaeParseStringViewModel { nResult = 0, sJsonResult = "Error al comunicarse con servidor" });
                }

                return new OkObjectResult(new MaeParseStringViewModel { nResult = 1, sJsonResult = jsonResult });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "{Message}", ex.Message);
                throw;
            }
        }
    }
}
