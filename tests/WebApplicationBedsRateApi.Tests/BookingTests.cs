/*
 * Drives the hotel booking endpoints end to end over HTTP against an in-memory host of the app,
 * with one test per operation. Every test signs in a fresh agency to get its client. The booking
 * tests share BookAsync, which books the single rate key in RateKeyHotel2, and GetBookingAsync,
 * which reads a booking back by its reference. Tests that change a booking check the stored result
 * through GetBookingAsync after the call, so each one depends on BookAsync having succeeded first.
 */
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json.Linq;

namespace WebApplicationBedsRateApi.Tests
{
    /// <summary>
    /// Availability, rate checks and bookings, through the API and the stand-in in stubs/.
    /// </summary>
    public class BookingTests : IClassFixture<WebApplicationFactory<Program>>
    {
        /// <summary>
        /// The availability test expects this key among the rates of hotel 2, and CheckRates and
        /// every booking here use it. Its price and the hotel it belongs to must therefore stay in
        /// line with what the availability query returns.
        /// </summary>
        private const string RateKeyHotel2 = "2027-03-01|2027-03-04|2|DBL.ST|RO|2|2|0";

        /// <summary>
        /// xUnit creates this factory once for the class through IClassFixture and hands the same
        /// instance to every test.
        /// </summary>
        private readonly WebApplicationFactory<Program> _factory;

        public BookingTests(WebApplicationFactory<Program> factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Books one room of RateKeyHotel2 for a single 30-year-old adult under the given client
        /// reference. Tests that filter or change by client reference pass a fresh one, so that
        /// only their own bookings match.
        /// </summary>
        private static Task<JObject> BookAsync(HttpClient client, string clientReference) =>
            client.PostAsync("api/HotelBedsBookingApi/BookingConfirmation", Api.Json(new
            {
                holder = new { name = "Ana", surname = "Paz" }, clientReference, remark = "Late arrival",
                rooms = new[] { new { rateKey = RateKeyHotel2, paxes = new[] { new { roomId = 1, type = "AD", age = 30, name = "Ana", surname = "Paz" } } } }
            })).WholesalerAnswerAsync();

        /// <summary>
        /// Returns only the booking object from the wholesaler answer, so callers can index status,
        /// holder and remark directly.
        /// </summary>
        private static async Task<JObject> GetBookingAsync(HttpClient client, string reference) =>
            (JObject)(await client.GetAsync($"api/HotelBedsBookingApi/GetBooking?_bookingId={reference}&_language=ENG").WholesalerAnswerAsync())["booking"];

        [Fact]
        public async Task HotelAvailability_PricesTheRatesOfBothHotels()
        {
            // Only the client is needed, so the second value of the sign-in tuple is discarded.
            var (client, _) = await Api.SignInNewAgencyAsync(_factory);

            var answer = await client.PostAsync("api/HotelBedsBookingApi/HotelAvailability", Api.Json(new
            {
                stay = new { checkIn = "2027-03-01", checkOut = "2027-03-04" }, occupancies = new[] { new { rooms = 2, adults = 2, children = 0 } }, hotels = new { hotel = new[] { 1, 2 } }
            })).WholesalerAnswerAsync();

            var hotels = answer["hotels"]["hotels"];
            // Checking the order first makes hotels[1] below mean hotel 2, the hotel that owns
            // RateKeyHotel2.
            Assert.Equal(new[] { 1, 2 }, hotels.Select(hotel => (int)hotel["code"]));
            var rate = hotels[1]["rooms"][0]["rates"].Single(r => (string)r["rateKey"] == RateKeyHotel2);
            // The expected net is 3 × 2 × 60 = 360, the same total that CheckRates gives for this
            // key. The factors 3 and 2 match the three nights and the two rooms asked for.
            Assert.Equal(3 * 2 * 60m, (decimal)rate["net"]);
        }

        [Fact]
        public async Task CheckRates_PricesAKnownRateKey_RefusesAMadeUpOne()
        {
            var (client, _) = await Api.SignInNewAgencyAsync(_factory);

            var answer = await client.PostAsync("api/HotelBedsBookingApi/CheckRates", Api.Json(new { rooms = new[] { new { rateKey = RateKeyHotel2 } } })).WholesalerAnswerAsync();
            Assert.Equal(360m, (decimal)answer["hotel"]["totalNet"]);

            // The refusal is read with ReadAsync rather than WholesalerAnswerAsync and is judged
            // on nResult, where 0 marks the failed call.
            var refused = await client.PostAsync("api/HotelBedsBookingApi/CheckRates", Api.Json(new { rooms = new[] { new { rateKey = "made-up" } } })).ReadAsync();
            Assert.Equal(0, (int)refused["nResult"]);
        }

        [Fact]
        public async Task BookingConfirmation_GivesAConfirmedBookingThatGetBookingFinds()
        {
            var (client, _) = await Api.SignInNewAgencyAsync(_factory);

            var booking = (await BookAsync(client, Api.Unique()))["booking"];
            Assert.Equal("CONFIRMED", (string)booking["status"]);

            var found = await GetBookingAsync(client, (string)booking["reference"]);
            Assert.Equal("Paz", (string)found["holder"]["surname"]);
            // Escaping turns # into %23. Left raw, the # would start a URL fragment, the query
            // would end at the real reference, and the existing booking would be found.
            var unknown = await client.GetAsync($"api/HotelBedsBookingApi/GetBooking?_bookingId={Uri.EscapeDataString(booking["reference"] + "#2")}&_language=ENG").ReadAsync();
            Assert.Equal(0, (int)unknown["nResult"]);
        }

        [Fact]
        public async Task BookingList_ByCreationDate_FiltersAndPages()
        {
            var (client, _) = await Api.SignInNewAgencyAsync(_factory);
            // The date is today in UTC, formatted as yyyy-MM-dd, and it is used for both ends of
            // the creation range.
            string clientReference = Api.Unique(), today = DateTime.UtcNow.ToString("yyyy-MM-dd");
            await BookAsync(client, clientReference);
            // Two bookings under one client reference make the expected total 2.
            await BookAsync(client, clientReference);

            // _from=2&_to=2 asks for the second item only, so the page holds one booking while
            // total still counts both matches.
            var page = await client.GetAsync($"api/HotelBedsBookingApi/BookingList?_filterType=CREATION&_start={today}&_end={today}&_clientReference={clientReference}&_from=2&_to=2").WholesalerAnswerAsync();

            Assert.Equal(2, (int)page["total"]);
            Assert.Single(page["bookings"]);
        }

        [Fact]
        public async Task BookingReconfirmationList_GivesJustTheReferencesAsked()
        {
            var (client, _) = await Api.SignInNewAgencyAsync(_factory);
            string first = (string)(await BookAsync(client, Api.Unique()))["booking"]["reference"];
            string second = (string)(await BookAsync(client, Api.Unique()))["booking"]["reference"];
            // This third booking is not asked for and must be left out of the list.
            await BookAsync(client, Api.Unique());

            var list = await client.GetAsync($"api/HotelBedsBookingApi/BookingReconfirmationList?_references={first}&_references={second}").WholesalerAnswerAsync();

            // The references must come back in the order they were asked for, with the third
            // booking absent.
            Assert.Equal(new[] { first, second }, list["bookings"].Select(booking => (string)booking["reference"]));
            Assert.All(list["bookings"], booking => Assert.False(string.IsNullOrEmpty((string)booking["hotelConfirmationNumber"])));
        }

        [Fact]
        public async Task BookingConfirmationChange_ChangesHolderAndRemark()
        {
            var (client, _) = await Api.SignInNewAgencyAsync(_factory);
            string clientReference = Api.Unique();
            string reference = (string)(await BookAsync(client, clientReference))["booking"]["reference"];

            // The change request carries no booking reference, only the client reference, which is
            // fresh so that the change can reach this one booking.
            await client.PutAsync("api/HotelBedsBookingApi/BookingConfirmationChange", Api.Json(new
            {
                holder = new { name = "Eva", surname = "Rios" }, clientReference, remark = "Early arrival"
            })).WholesalerAnswerAsync();

            var changed = await GetBookingAsync(client, reference);
            Assert.Equal("Rios", (string)changed["holder"]["surname"]);
            Assert.Equal("Early arrival", (string)changed["remark"]);
        }

        [Fact]
        public async Task DeleteBooking_SimulationKeepsIt_CancellationCancelsIt()
        {
            var (client, _) = await Api.SignInNewAgencyAsync(_factory);
            string reference = (string)(await BookAsync(client, Api.Unique()))["booking"]["reference"];

            // A simulated cancellation answers with the status the booking would get, CANCELLED,
            // while the stored booking stays CONFIRMED.
            var simulated = await client.DeleteAsync($"api/HotelBedsBookingApi/DeleteBooking?_bookingId={reference}&_cancellationFlag=SIMULATION&_language=ENG").WholesalerAnswerAsync();
            Assert.Equal("CANCELLED", (string)simulated["booking"]["status"]);
            Assert.Equal("CONFIRMED", (string)(await GetBookingAsync(client, reference))["status"]);

            // This must run after the simulation check; in reverse order the stored status would
            // already be CANCELLED and the CONFIRMED assertion would fail.
            await client.DeleteAsync($"api/HotelBedsBookingApi/DeleteBooking?_bookingId={reference}&_cancellationFlag=CANCELLATION&_language=ENG").WholesalerAnswerAsync();
            Assert.Equal("CANCELLED", (string)(await GetBookingAsync(client, reference))["status"]);
        }
    }
}
