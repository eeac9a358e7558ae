/*
 * Checks whether the remote API answers by sending one authenticated GET to the configured status
 * endpoint and wrapping the reply. GetTestConnectionHotelBeds binds AppSettings on each call and
 * joins the base and status URLs. It adds the JSON accept header, passes the request to
 * Utils.HotelBedsAuthentication and sends it through the injected HttpClient.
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
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Http;

namespace WebApplicationBedsRateApi.Services
{
    /*
     * Description: Servicio de estado para Hotelbeds
    */
    public class HotelBedsTestService : IHotelBedsTestService
    {
        private readonly ILogger<HotelBedsTestService> _logger;
        private IConfiguration _configuration;

        /// <summary>
        /// Injected HttpClient, exposed through a public read-only property.
        /// </summary>
        public HttpClient _client { get; }

        public HotelBedsTestService(HttpClient client, ILogger<HotelBedsTestService> logger, IConfiguration configuration)
        {
            _client = client;
            _logger = logger;
            _configuration = configuration;
        }

        /// <summary>
        /// Conexion a Hotelbeds - Estado
        /// </summary>
        /// <returns></returns>
        public async Task<IActionResult> GetTestConnectionHotelBeds()
        {
            IConfigurationSection _appConfigurationSection = _configuration.GetSection("AppSettings");
            var appSettings = _appConfigurationSection.Get<AppSettings>();

            try
            {
                var request = new HttpRequestMessage();
                // Unlike the content queries, no filter or query string is attached and no gzip
                // encoding is requested.
                request.RequestUri = new Uri(string.Format("{0}{1}", appSettings.HotelBedsApitestUrl, appSettings.HotelBedsStatusUrl));
                request.Method = HttpMethod.Get;
                request.Headers.Add("Accept", "application/json");
                Utils.HotelBedsAuthentication(_configuration, ref request);

                using var response = await _client.SendAsync(request);
                using var content = response.Content;

                string jsonResult = content.ReadAsStringAsync().Result;
                // Any status other than 200 yields nResult 0 with a fixed message in a 200
                // OkObjectResult, while success passes the raw JSON through; exceptions are logged
                // and rethrown.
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
