/*
 * Contract for content lookups on hotels, hotel details, countries, destinations and content
 * types. Each method takes a filter model and returns an IActionResult.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;

using WebApplicationBedsRateApi.Helpers;
using WebApplicationBedsRateApi.Models;

namespace WebApplicationBedsRateApi.Interfaces
{
    public interface IHotelBedsContentService
    {
        Task<IActionResult> ListHotels(HotelFilter Hotels);

        Task<IActionResult> ListHotelsDetail(HotelDetailFilter HotelDetailFilter);

        Task<IActionResult> ListCountries(CountryFilter CountryFilter);

        Task<IActionResult> ListDestinations(DestinationFilter DestinationFilter);

        /// <summary>
        /// The Utils.ContentTypes value selects which content list is requested alongside the
        /// filter.
        /// </summary>
        Task<IActionResult> ListContentTypes(ContentFilter ContentFilter, Utils.ContentTypes ContentType);
    }
}
