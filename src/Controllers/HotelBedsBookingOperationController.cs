/*
 * Forwards booking operations under api/HotelBedsBookingApi: each action checks the caller's
 * identity, packs its body or query values into a model, and returns whatever IActionResult the
 * injected booking operation service produces. Every action applies the same guard. It answers 400
 * with a Response<string> when the identity or its name is missing or the name has no "|"
 * separator. Query actions copy their underscore-prefixed parameters one for one onto
 * BookingFilter or BookingFilterDetail, and any other filter fields keep their defaults.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.Models;
using WebApplicationBedsRateApi.Security;

namespace WebApplicationBedsRateApi.Controllers
{
    [Authorize]
    [Route("api/HotelBedsBookingApi")]
    [ApiController]
    public class HotelBedsBookingOperationController : Controller
    {
        private readonly IHotelBedsBookingOperationService _HotelBedsBookingOperationService;

        private readonly ILogger _logger;

        public HotelBedsBookingOperationController(IHotelBedsBookingOperationService HotelBedsBookingOperationService, ILogger<HotelBedsBookingOperationController> logger)
        {
            _logger = logger;
            _HotelBedsBookingOperationService = HotelBedsBookingOperationService;
        }


        /// <summary>
        /// The BookingOperation body goes to the service as bound; any checks beyond model binding
        /// are left to the service.
        /// </summary>
        [HttpPost("BookingConfirmation")]
        public async Task<IActionResult> SentBookingConfirmation([FromBody] WebApplicationBedsRateApi.Models.BookingOperation BookingOperation)
        {
            // The checks run in this order so that Name is never read on a null Identity and
            // Contains is never called on a null name.
            if (User.Identity == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (User.Identity.Name == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (!User.Identity.Name.Contains("|"))
                return BadRequest(new Response<string>("Bad request."));
            var response = await _HotelBedsBookingOperationService.BookingConfirmation(BookingOperation);
            return response;
        }

        /// <summary>
        /// Query keys keep their leading underscore, as in ?_filterType=...; array parameters bind
        /// from repeated keys such as ?_country=ES&amp;_country=FR, and an absent _from or _to
        /// binds as 0.
        /// </summary>
        [HttpGet("BookingList")]
        public async Task<IActionResult> GetBookingList([FromQuery] string _filterType, [FromQuery] string _status, [FromQuery] int _from, [FromQuery] int _to, [FromQuery] string _clientReference, [FromQuery] string _creationUser, [FromQuery] string[] _country, [FromQuery] string[] _destination, [FromQuery] int[] _hotel, [FromQuery] string _start, [FromQuery] string _end)
        {

            if (User.Identity == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (User.Identity.Name == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (!User.Identity.Name.Contains("|"))
                return BadRequest(new Response<string>("Bad request."));

            // Copies the query values one for one onto the filter; references stays unset here and
            // is filled only by the reconfirmation list action.
            WebApplicationBedsRateApi.Models.BookingFilter Filter = new WebApplicationBedsRateApi.Models.BookingFilter()
            {
                filterType = _filterType,
                status = _status,
                from = _from,
                to = _to,
                clientReference = _clientReference,
                creationUser = _creationUser,
                country = _country,
                destination = _destination,
                hotel = _hotel,
                start = _start, 
                end = _end
            };

            var response = await _HotelBedsBookingOperationService.BookingList(Filter);
            return response;
        }

        /// <summary>
        /// Fetches one booking by the _bookingId and _language query keys.
        /// </summary>
        [HttpGet("GetBooking")]
        public async Task<IActionResult> GetBookingbyId([FromQuery] string _bookingId, [FromQuery] string _language)
        {

            if (User.Identity == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (User.Identity.Name == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (!User.Identity.Name.Contains("|"))
                return BadRequest(new Response<string>("Bad request."));

            // Only bookingId and language are set; cancellationFlag stays unset here, and
            // DeleteBookingbyId is the action that fills it.
            WebApplicationBedsRateApi.Models.BookingFilterDetail Filter = new WebApplicationBedsRateApi.Models.BookingFilterDetail()
            {
                bookingId = _bookingId,
                language = _language
            };

            var response = await _HotelBedsBookingOperationService.GetBooking(Filter);
            return response;
        }

        /// <summary>
        /// Takes the same BookingOperation body as the confirmation action but uses PUT and routes
        /// it to the service's BookingChange.
        /// </summary>
        [HttpPut("BookingConfirmationChange")]
        public async Task<IActionResult> SentBookingConfirmationChange([FromBody] WebApplicationBedsRateApi.Models.BookingOperation BookingOperation)
        {
            if (User.Identity == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (User.Identity.Name == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (!User.Identity.Name.Contains("|"))
                return BadRequest(new Response<string>("Bad request."));
            var response = await _HotelBedsBookingOperationService.BookingChange(BookingOperation);
            return response;
        }

        /// <summary>
        /// Cancels a booking; the cancellation flag and language come from the query string
        /// alongside the booking id.
        /// </summary>
        [HttpDelete("DeleteBooking")]
        public async Task<IActionResult> DeleteBookingbyId([FromQuery] string _bookingId, [FromQuery] string _cancellationFlag, [FromQuery] string _language)
        {

            if (User.Identity == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (User.Identity.Name == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (!User.Identity.Name.Contains("|"))
                return BadRequest(new Response<string>("Bad request."));

            WebApplicationBedsRateApi.Models.BookingFilterDetail Filter = new WebApplicationBedsRateApi.Models.BookingFilterDetail()
            {
                bookingId = _bookingId,
                cancellationFlag = _cancellationFlag,
                language = _language
            };

            var response = await _HotelBedsBookingOperationService.DeleteBooking(Filter);
            return response;
        }

        /// <summary>
        /// Builds a BookingFilter like GetBookingList but sets references in place of status,
        /// creation user, country, destination and hotel, which keep their defaults.
        /// </summary>
        [HttpGet("BookingReconfirmationList")]
        public async Task<IActionResult> GetBookingReconfirmationList([FromQuery] string _filterType, [FromQuery] int _from, [FromQuery] int _to, [FromQuery] string _clientReference, [FromQuery] string[] _references, [FromQuery] string _start, [FromQuery] string _end)
        {

            if (User.Identity == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (User.Identity.Name == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (!User.Identity.Name.Contains("|"))
                return BadRequest(new Response<string>("Bad request."));

            WebApplicationBedsRateApi.Models.BookingFilter Filter = new WebApplicationBedsRateApi.Models.BookingFilter()
            {
                filterType = _filterType,
                from = _from,
                to = _to,
                clientReference = _clientReference,
                references = _references,
                start = _start,
                end = _end
            };

            var response = await _HotelBedsBookingOperationService.BookingReconfirmationList(Filter);
            return response;
        }

        /// <summary>
        /// Forwards the CheckRate body to the service's rate check with no changes.
        /// </summary>
        [HttpPost("CheckRates")]
        public async Task<IActionResult> SentCheckRates([FromBody] WebApplicationBedsRateApi.Models.CheckRate CheckRate)
        {
            if (User.Identity == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (User.Identity.Name == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (!User.Identity.Name.Contains("|"))
                return BadRequest(new Response<string>("Bad request."));
            var response = await _HotelBedsBookingOperationService.CheckRates(CheckRate);
            return response;
        }

        /// <summary>
        /// Forwards the availability search filter from the body to GetHotelAvailability.
        /// </summary>
        [HttpPost("HotelAvailability")]
        public async Task<IActionResult> SentHotelAvailability([FromBody] WebApplicationBedsRateApi.Models.HotelAvailabilityFilter HotelAvailabilityFilter)
        {
            if (User.Identity == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (User.Identity.Name == null)
                return BadRequest(new Response<string>("Bad request."));
            else if (!User.Identity.Name.Contains("|"))
                return BadRequest(new Response<string>("Bad request."));
            var response = await _HotelBedsBookingOperationService.GetHotelAvailability(HotelAvailabilityFilter);
            return response;
        }

    }
}
