/*
 * Forwards booking, rate-check and availability requests to a remote hotel-booking HTTP API and
 * wraps each reply for the caller. Every public method follows the same path: it reads the
 * AppSettings section and builds an HttpRequestMessage whose address joins the configured base URL
 * with an operation path. It then adds JSON and gzip Accept headers, hands the request to
 * Utils.HotelBedsAuthentication, attaches a JSON body where the operation has one, and sends it
 * with the injected HttpClient. A 200 reply becomes nResult 1 with the raw body as text; any other
 * status becomes nResult 0 with fixed error text, both inside an OkObjectResult. Exceptions are
 * logged and rethrown.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using WebApplicationBedsRateApi.Helpers;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.Models;
using WebApplicationBedsRateApi.ViewModels;

namespace WebApplicationBedsRateApi.Services
{
    /// <summary>
    /// Keeps no per-request state; the only things shared between calls are the injected client,
    /// logger and configuration, so each method builds and sends its own request from scratch.
    /// </summary>
    public class HotelBedsBookingOperationService : IHotelBedsBookingOperationService
    {
        private readonly ILogger<HotelBedsBookingOperationService> _logger;
        private IConfiguration _configuration;
        /// <summary>
        /// Every method sends through this client; because each request carries an absolute
        /// RequestUri, any BaseAddress set on the client is not used to form the address.
        /// </summary>
        public HttpClient _client { get; }

        public HotelBedsBookingOperationService(HttpClient client, ILogger<HotelBedsBookingOperationService> logger, IConfiguration configuration)
        {
            _client = client;
            _logger = logger;
            _configuration = configuration;
        }

        public async Task<IActionResult> BookingConfirmation(BookingOperation bookingOperation)
        {

            // The settings are bound again on every call rather than once in the constructor, so
            // each request uses whatever the configuration holds at that moment.
            var appSttings = _configuration.GetSection("AppSettings");
            // Get returns null when the section is absent; the first use of value then throws a
            // NullReferenceException inside the try, where it is logged and rethrown.
            var value = appSttings.Get<AppSettings>();
            try
            {
                HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                httpRequestMessage.Method = HttpMethod.Post;
                // No separator is inserted between the two settings, so base "A/" with path
                // "bookings" gives "A/bookings", while base "A" with path "bookings" runs together
                // as "Abookings".
                httpRequestMessage.RequestUri = new Uri(string.Format("{0}{1}", value.HotelBedsApitestUrl, value.HotelBedsBookingOperationUrl));

                httpRequestMessage.Headers.Add("Accept", "application/json");
                httpRequestMessage.Headers.Add("Accept-Encoding", "gzip");

                // The request is passed by reference together with the whole configuration, after
                // the fixed headers and before the body is attached, so anything the helper sets
                // ends up on the message that is sent.
                Utils.HotelBedsAuthentication(_configuration, ref httpRequestMessage);
                // Serialized with Json.NET default settings, so property names go out as declared
                // and null properties are written as null; a null bookingOperation becomes the
                // literal body "null".
                httpRequestMessage.Content = new StringContent(JsonConvert.SerializeObject(bookingOperation), Encoding.UTF8);
                // StringContent with an encoding starts as text/plain with a UTF-8 charset;
                // replacing the header declares the body as JSON and drops the charset parameter.
                httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                // SendAsync does not throw for error statuses, so a 4xx or 5xx reply reaches the
                // status check below; only failures such as a refused connection or a timeout go
                // to the catch.
                var result = await _client.SendAsync(httpRequestMessage);

                // Disposing the content here releases the response body once its text has been
                // read.
                using (HttpContent httpContent = result.Content)
                {
                    // The whole body is read before the status is checked, so on an error reply it
                    // is read and then discarded; .Result blocks until the read finishes.
                    string responseContent = httpContent.ReadAsStringAsync().Result;

                    // Only exactly 200 counts as success; a 201 or 204 reply still takes the
                    // nResult 0 branch.
                    if (result.StatusCode != System.Net.HttpStatusCode.OK)
                    {                        
                        // The caller receives HTTP 200 in both branches and must inspect nResult
                        // to tell them apart; the remote status code and error body are not passed
                        // on.
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 0, sJsonResult = "Error al comunicarse con servidor" }));
                    }
                    else
                    {
                        // The body is passed through as an unparsed string, so once serialized the
                        // caller sees JSON text nested inside the sJsonResult string.
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 1, sJsonResult = responseContent }));
                    }
                }
            }
            catch (Exception e)
            {
                // The exception object is attached to the log entry and its message fills the
                // structured {Message} property.
                _logger.LogError(e, "{Message}", e.Message);
                // A bare throw keeps the original stack trace; the caller gets the exception
                // itself, never an nResult 0 result, for failures such as timeouts.
                throw;
            }

        }

        public async Task<IActionResult> BookingList(BookingFilter bookingFilter)
        {
            var appSttings = _configuration.GetSection("AppSettings");
            var value = appSttings.Get<AppSettings>();
            try
            {
                HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                httpRequestMessage.Method = HttpMethod.Get;
                // Same address as BookingConfirmation, but the filter is turned into a query
                // string by Utils instead of a body, since this is a GET.
                httpRequestMessage.RequestUri = new Uri(Utils.GetUriWithQueryString<BookingFilter>(string.Format("{0}{1}", value.HotelBedsApitestUrl, value.HotelBedsBookingOperationUrl), bookingFilter));

                httpRequestMessage.Headers.Add("Accept", "application/json");
                httpRequestMessage.Headers.Add("Accept-Encoding", "gzip");

                // No content is attached, so unlike the POST and PUT methods no Content-Type
                // header is set.
                Utils.HotelBedsAuthentication(_configuration, ref httpRequestMessage);

                var result = await _client.SendAsync(httpRequestMessage);


                using (HttpContent httpContent = result.Content)
                {

                    string responseContent = httpContent.ReadAsStringAsync().Result;

                    // Same rule as the other methods: any status but 200 yields nResult 0 even
                    // though the body was read.
                    if (result.StatusCode != System.Net.HttpStatusCode.OK)
                    {                        
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 0, sJsonResult = "Error al comunicarse con servidor" }));
                    }
                    else
                    {                        
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 1, sJsonResult = responseContent }));                       
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "{Message}", e.Message);
                throw;
            }
        }

        /// <summary>
        /// The booking id becomes a path segment and the language the "language" query value; for
        /// example bookingId "1-234" with language "ENG" gives ".../1-234?language=ENG".
        /// </summary>
        public async Task<IActionResult> GetBooking(BookingFilterDetail BookingFilterDetail)
        {

            var appSttings = _configuration.GetSection("AppSettings");
            var value = appSttings.Get<AppSettings>();
            try
            {
                HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                // Sent as a GET without a body; string.Format writes a null language as nothing,
                // so the address ends in "language=" with an empty value.
                httpRequestMessage.Method = HttpMethod.Get;
                // The id is escaped into its one path segment; a null bookingId leaves the segment
                // empty and produces a ".../?..." address.
                httpRequestMessage.RequestUri = new Uri
                    (string.Format("{0}{1}/{2}?language={3}", value.HotelBedsApitestUrl, value.HotelBedsBookingOperationUrl, Uri.EscapeDataString(BookingFilterDetail.bookingId ?? ""), BookingFilterDetail.language));

                httpRequestMessage.Headers.Add("Accept", "application/json");
                httpRequestMessage.Headers.Add("Accept-Encoding", "gzip");

                // Called after the address is final, as in every method, so the helper sees the
                // complete request URI.
                Utils.HotelBedsAuthentication(_configuration, ref httpRequestMessage);

                var result = await _client.SendAsync(httpRequestMessage);


                using (HttpContent httpContent = result.Content)
                {

                    string responseContent = httpContent.ReadAsStringAsync().Result;

                    if (result.StatusCode != System.Net.HttpStatusCode.OK)
                    {                        
                        // An unknown booking id comes back from the remote side as a non-200
                        // status and lands here with nResult 0.
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 0, sJsonResult = "Error al comunicarse con servidor" }));                        
                    }
                    else
                    {                        
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 1, sJsonResult = responseContent }));
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "{Message}", e.Message);
                throw;
            }
        }

        public async Task<IActionResult> BookingChange(BookingOperation bookingOperation)
        {
            var appSttings = _configuration.GetSection("AppSettings");
            var value = appSttings.Get<AppSettings>();
            try
            {
                HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                // Same address and body handling as BookingConfirmation; only the HTTP method
                // differs, which is what selects the change operation remotely.
                httpRequestMessage.Method = HttpMethod.Put;
                httpRequestMessage.RequestUri = new Uri(string.Format("{0}{1}", value.HotelBedsApitestUrl, value.HotelBedsBookingOperationUrl));

                httpRequestMessage.Headers.Add("Accept", "application/json");
                httpRequestMessage.Headers.Add("Accept-Encoding", "gzip");

                Utils.HotelBedsAuthentication(_configuration, ref httpRequestMessage);
                httpRequestMessage.Content = new StringContent(JsonConvert.SerializeObject(bookingOperation), Encoding.UTF8);
                httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                var result = await _client.SendAsync(httpRequestMessage);

                using (HttpContent httpContent = result.Content)
                {
                    // Read synchronously here as in the other methods, after the awaited send has
                    // completed.
                    string responseContent = httpContent.ReadAsStringAsync().Result;

                    if (result.StatusCode != System.Net.HttpStatusCode.OK)
                    {                        
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 0, sJsonResult = "Error al comunicarse con servidor" }));
                    }
                    else
                    {                        
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 1, sJsonResult = responseContent }));
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "{Message}", e.Message);
                throw;
            }

        }

        /// <summary>
        /// The id becomes a path segment, cancellationFlag and language the query values of those
        /// names; for example ".../1-234?cancellationFlag=CANCELLATION&amp;language=ENG".
        /// </summary>
        public async Task<IActionResult> DeleteBooking(BookingFilterDetail BookingFilterDetail)
        {

            var appSttings = _configuration.GetSection("AppSettings");
            var value = appSttings.Get<AppSettings>();
            try
            {
                HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                // Sent as a DELETE with no body; the id is escaped the same way as in GetBooking,
                // so "a/b" becomes "a%2Fb" and stays one segment.
                httpRequestMessage.Method = HttpMethod.Delete;
                httpRequestMessage.RequestUri = new Uri
                    (string.Format("{0}{1}/{2}?cancellationFlag={3}&language={4}", value.HotelBedsApitestUrl, value.HotelBedsBookingOperationUrl, Uri.EscapeDataString(BookingFilterDetail.bookingId ?? ""), BookingFilterDetail.cancellationFlag, BookingFilterDetail.language));

                httpRequestMessage.Headers.Add("Accept", "application/json");
                httpRequestMessage.Headers.Add("Accept-Encoding", "gzip");

                // cancellationFlag and language are placed in the query exactly as given, without
                // escaping; a null value formats as an empty string, giving "cancellationFlag="
                // with nothing after it.
                Utils.HotelBedsAuthentication(_configuration, ref httpRequestMessage);

                var result = await _client.SendAsync(httpRequestMessage);


                using (HttpContent httpContent = result.Content)
                {

                    string responseContent = httpContent.ReadAsStringAsync().Result;

                    if (result.StatusCode != System.Net.HttpStatusCode.OK)
                    {                        
                        // A cancellation the remote side refuses surfaces only as nResult 0 with
                        // the fixed text, not the remote explanation.
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 0, sJsonResult = "Error al comunicarse con servidor" }));
                    }
                    else
                    {                        
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 1, sJsonResult = responseContent }));
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "{Message}", e.Message);
                throw;
            }
        }

        public async Task<IActionResult> BookingReconfirmationList(BookingFilter bookingFilter)
        {
            var appSttings = _configuration.GetSection("AppSettings");
            var value = appSttings.Get<AppSettings>();
            try
            {
                HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                httpRequestMessage.Method = HttpMethod.Get;
                // The same query as BookingList, sent to the reconfirmations address under the
                // booking path.
                httpRequestMessage.RequestUri = new Uri(Utils.GetUriWithQueryString<BookingFilter>(string.Format("{0}{1}/reconfirmations", value.HotelBedsApitestUrl, value.HotelBedsBookingOperationUrl), bookingFilter));

                httpRequestMessage.Headers.Add("Accept", "application/json");
                httpRequestMessage.Headers.Add("Accept-Encoding", "gzip");

                // Authentication is applied after the reconfirmations address and query string are
                // built.
                Utils.HotelBedsAuthentication(_configuration, ref httpRequestMessage);

                var result = await _client.SendAsync(httpRequestMessage);


                using (HttpContent httpContent = result.Content)
                {

                    string responseContent = httpContent.ReadAsStringAsync().Result;

                    if (result.StatusCode != System.Net.HttpStatusCode.OK)
                    {                        
                        // Non-200 replies from the reconfirmations address are reported the same
                        // way as those from BookingList.
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 0, sJsonResult = "Error al comunicarse con servidor" }));
                    }
                    else
                    {                        
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 1, sJsonResult = responseContent }));
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "{Message}", e.Message);
                throw;
            }
        }

        public async Task<IActionResult> CheckRates(CheckRate CheckRate)
        {

            var appSttings = _configuration.GetSection("AppSettings");
            var value = appSttings.Get<AppSettings>();
            try
            {
                HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                httpRequestMessage.Method = HttpMethod.Post;
                // Uses its own configured path, joined to the same base URL with the same
                // no-separator rule as the booking operations.
                httpRequestMessage.RequestUri = new Uri(string.Format("{0}{1}", value.HotelBedsApitestUrl, value.HotelBedsCheckRatesUrl));

                httpRequestMessage.Headers.Add("Accept", "application/json");
                httpRequestMessage.Headers.Add("Accept-Encoding", "gzip");

                Utils.HotelBedsAuthentication(_configuration, ref httpRequestMessage);
                // The CheckRate model is serialized whole as the POST body with default Json.NET
                // settings.
                httpRequestMessage.Content = new StringContent(JsonConvert.SerializeObject(CheckRate), Encoding.UTF8);
                httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                var result = await _client.SendAsync(httpRequestMessage);

                using (HttpContent httpContent = result.Content)
                {
                    string responseContent = httpContent.ReadAsStringAsync().Result;

                    if (result.StatusCode != System.Net.HttpStatusCode.OK)
                    {                        
                        // The rate-check reply body is discarded on any non-200 status.
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 0, sJsonResult = "Error al comunicarse con servidor" }));
                    }
                    else
                    {                        
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 1, sJsonResult = responseContent }));
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "{Message}", e.Message);
                throw;
            }
        }

        public async Task<IActionResult> GetHotelAvailability(HotelAvailabilityFilter HotelAvailabilityFilter)
        {

            var appSttings = _configuration.GetSection("AppSettings");
            var value = appSttings.Get<AppSettings>();
            try
            {
                HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
                httpRequestMessage.Method = HttpMethod.Post;
                // Availability is requested by POST with the filter as a JSON body, unlike
                // BookingList, which puts its filter in the query string.
                httpRequestMessage.RequestUri = new Uri(string.Format("{0}{1}", value.HotelBedsApitestUrl, value.HotelBedsHotelAvailabilityUrl));

                httpRequestMessage.Headers.Add("Accept", "application/json");
                httpRequestMessage.Headers.Add("Accept-Encoding", "gzip");

                Utils.HotelBedsAuthentication(_configuration, ref httpRequestMessage);
                // A null filter serializes to the body "null" and is still sent; the remote status
                // then decides which branch below runs.
                httpRequestMessage.Content = new StringContent(JsonConvert.SerializeObject(HotelAvailabilityFilter), Encoding.UTF8);
                httpRequestMessage.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                var result = await _client.SendAsync(httpRequestMessage);

                using (HttpContent httpContent = result.Content)
                {
                    string responseContent = httpContent.ReadAsStringAsync().Result;

                    if (result.StatusCode != System.Net.HttpStatusCode.OK)
                    {                        
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 0, sJsonResult = "Error al comunicarse con servidor" }));
                    }
                    else
                    {                        
                        // On success the raw availability JSON is returned as text for the caller
                        // to parse.
                        return (new OkObjectResult(new MaeParseStringViewModel() { nResult = 1, sJsonResult = responseContent }));
                    }
                }
            }
            catch (Exception e)
            {
                // Logged here before rethrowing, so a failure in this method is recorded even if
                // the caller also handles it.
                _logger.LogError(e, "{Message}", e.Message);
                throw;
            }
        }
    }
}
