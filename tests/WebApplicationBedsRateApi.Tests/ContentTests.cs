/*
 * Checks the status and content endpoints over HTTP against an in-memory host of the app. Most
 * tests go through ListAsync, which signs in a fresh agency for each call and unwraps the
 * wholesaler answer, and they compare item codes through Codes. The tests cover filters, paging
 * and the shape of each catalogue. The last test builds a separate host with a wrong private key
 * and checks that each route reports failure in its own result field.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;

namespace WebApplicationBedsRateApi.Tests
{
    /// <summary>
    /// The wholesaler's status and content lists, through the API and the stand-in in stubs/.
    /// </summary>
    public class ContentTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private readonly WebApplicationFactory<Program> _factory;

        public ContentTests(WebApplicationFactory<Program> factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Each call signs in a new agency, so two calls in one test use two different clients.
        /// </summary>
        private async Task<JObject> ListAsync(string route)
        {
            var (client, _) = await Api.SignInNewAgencyAsync(_factory);
            return await client.GetAsync("api/HotelBedsContentApi/" + route).WholesalerAnswerAsync();
        }

        /// <summary>
        /// Codes are read as strings, so hotel codes compare as "1" and "3" rather than as numbers.
        /// </summary>
        private static IEnumerable<string> Codes(JToken list) => list.Select(item => (string)item["code"]);

        [Fact]
        public async Task Status_PassesTheWholesalersAnswer()
        {
            var (client, _) = await Api.SignInNewAgencyAsync(_factory);

            var answer = await client.GetAsync("api/HotelBedsTest/status").WholesalerAnswerAsync();

            Assert.Equal("OK", (string)answer["status"]);
        }

        [Fact]
        public async Task HotelList_FiltersByCodesAndDestination_AndPages()
        {
            // Repeated _codes parameters select several hotels, and the assertion needs them in
            // the order 1, 3.
            Assert.Equal(new[] { "1", "3" }, Codes((await ListAsync("HotelList?_codes=1&_codes=3"))["hotels"]));

            // PMI matches two hotels; _from=2&_to=2 keeps only the second one, code 2, while total
            // still reports 2.
            var page = await ListAsync("HotelList?_destinationCode=PMI&_from=2&_to=2");
            Assert.Equal(2, (int)page["total"]);
            Assert.Equal(new[] { "2" }, Codes(page["hotels"]));
        }

        [Fact]
        public async Task HotelDetailsList_GivesTheHotelsAsked()
        {
            // Unlike HotelList, this route takes its codes as one comma-separated value.
            Assert.Equal(new[] { "4", "5" }, Codes((await ListAsync("HotelDetailsList?_hotelCodes=4,5"))["hotels"]));
        }

        [Fact]
        public async Task LocationCountriesList_FiltersByCodes()
        {
            Assert.True((await ListAsync("LocationCountriesList"))["countries"].Count() > 1);
            Assert.Equal(new[] { "PT" }, Codes((await ListAsync("LocationCountriesList?_codes=PT"))["countries"]));
        }

        [Fact]
        public async Task LocationDestinationsList_GivesTheParsedListOfTheCountries()
        {
            var (client, _) = await Api.SignInNewAgencyAsync(_factory);

            // This is read with ReadAsync because the route wraps its answer as result plus data,
            // and auditData must arrive as a parsed object rather than as a string.
            var response = await client.GetAsync("api/HotelBedsContentApi/LocationDestionationsList?_countryCodes=ES").ReadAsync();

            Assert.Equal(1, (int)response["result"]);
            Assert.Equal(2, (int)response["data"]["total"]);
            Assert.Equal(JTokenType.Object, response["data"]["auditData"].Type);
            Assert.All(response["data"]["destinations"], destination => Assert.Equal("ES", (string)destination["countryCode"]));
        }

        [Fact]
        public async Task ContentTypes_EachRouteServesItsOwnCatalogue()
        {
            // Maps each route suffix to the property that holds its list in the answer; the keys
            // must match the route names exactly as written.
            var routes = new Dictionary<string, string>
            {
                ["Accommodations"] = "accommodations", ["Boards"] = "boards", ["BoardGroups"] = "boardgroups", ["Categories"] = "categories",
                ["Chains"] = "chains", ["Clasfications"] = "classifications", ["Currencies"] = "currencies", ["Facilities"] = "facilities",
                ["FacilityGroup"] = "facilitygroups", ["FacilityTypologies"] = "facilitytypologies", ["GroupCategories"] = "groupcategories",
                ["ImageTypes"] = "imagetypes", ["HotelIssues"] = "issues", ["Languages"] = "languages", ["Promotions"] = "promotions",
                ["RateCommetensDetails"] = "ratecommentdetails", ["RateCommetens"] = "ratecomments", ["Rooms"] = "rooms", ["Segments"] = "segments",
                ["Terminals"] = "terminals"
            };

            foreach (var route in routes)
            {
                var list = await ListAsync($"ContentTypes{route.Key}List");
                // The pattern fails on a missing property, a value that is not an array, or an
                // empty array. route.Key in the message names the route that failed.
                Assert.True(list[route.Value] is JArray { Count: > 0 }, route.Key);
            }
        }

        [Fact]
        public async Task WrongKey_TheWholesalerRefuses_ResultZero()
        {
            // WithWebHostBuilder builds a separate host for this test only. The in-memory source
            // is added last, so its value overrides AppSettings:HotelBedsTestPrivateKey from the
            // earlier sources, while the shared fixture keeps its own setting.
            var factory = _factory.WithWebHostBuilder(builder => builder.ConfigureAppConfiguration((_, configuration) =>
                configuration.AddInMemoryCollection(new Dictionary<string, string> { ["AppSettings:HotelBedsTestPrivateKey"] = "wrong-key" })));
            var (client, _) = await Api.SignInNewAgencyAsync(factory);

            var status = await client.GetAsync("api/HotelBedsTest/status").ReadAsync();
            Assert.Equal(0, (int)status["nResult"]);
            // The status route reports the refusal as nResult 0, with this fixed error text in
            // sJsonResult.
            Assert.Equal("Error al comunicarse con servidor", (string)status["sJsonResult"]);
            // The failure flag has a different name on each route: result for
            // LocationCountriesList and nResult for LocationDestionationsList.
            Assert.Equal(0, (int)(await client.GetAsync("api/HotelBedsContentApi/LocationCountriesList").ReadAsync())["result"]);
            Assert.Equal(0, (int)(await client.GetAsync("api/HotelBedsContentApi/LocationDestionationsList").ReadAsync())["nResult"]);
        }
    }
}
