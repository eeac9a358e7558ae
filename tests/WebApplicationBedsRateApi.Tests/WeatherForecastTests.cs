/*
 * Checks that the WeatherForecast endpoint returns a JSON array of five forecasts, each with a
 * summary property.
 */
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json.Linq;

namespace WebApplicationBedsRateApi.Tests
{
    public class WeatherForecastTests : IClassFixture<WebApplicationFactory<Program>>
    {
        private readonly HttpClient _client;

        public WeatherForecastTests(WebApplicationFactory<Program> factory)
        {
            // xUnit builds a new instance of the test class for each test, so each test gets its
            // own client from the shared factory.
            _client = factory.CreateClient();
        }

        [Fact]
        public async Task GetGivesFiveForecasts()
        {
            var forecasts = JArray.Parse(await _client.GetStringAsync("/WeatherForecast"));

            Assert.Equal(5, forecasts.Count);
            Assert.All(forecasts, forecast => Assert.NotNull(forecast["summary"]));
        }
    }
}
