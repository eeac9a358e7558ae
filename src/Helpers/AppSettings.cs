/*
 * Holds the application's settings as string auto-properties with no logic of their own: values
 * named Secret, Issuer and Urlcors, a test key and test secret, and a long run of endpoint
 * addresses for a remote hotel service, one per booking, rate, availability or content operation.
 * No property has a default or any check, so a value that is never supplied stays null and whoever
 * reads it must handle that.
 */
namespace WebApplicationBedsRateApi.Helpers;

public class AppSettings
{
    /// <summary>
    /// Secret and Issuer are kept as raw strings; nothing here checks their length or format.
    /// </summary>
    public string Secret { get; set; }
    public string Issuer { get; set; }
    public string Urlcors { get; set; }
    /// <summary>
    /// Endpoints are typed as string, not Uri, so a malformed address is not rejected here.
    /// </summary>
    public string HotelBedsApitestUrl { get; set; }
    public string HotelBedsStatusUrl { get; set; }
    public string HotelBedsTestPrivateKey { get; set; }
    public string HotelBedstestSecret { get; set; }
    public string HotelBedsBookingOperationUrl { get; set; }
    public string HotelBedsCheckRatesUrl { get; set; }
    public string HotelBedsHotelAvailabilityUrl { get; set; }
    public string HotelBedsHotelContentUrl { get; set; }
    public string HotelBedsHotelDetailsContentUrl { get; set; }
    public string HotelBedsHotelContentLocationCountriesUrl { get; set; }
    public string HotelBedsHotelContentLocationDestinationUrl { get; set; }
    /// <summary>
    /// Each content catalogue, from accommodations through terminals, gets its own property in this
    /// run.
    /// </summary>
    public string HotelBedsHotelContentTypesAccommodationsUrl { get; set; }
    public string HotelBedsHotelContentTypesBoardsUrl { get; set; }
    public string HotelBedsHotelContentTypesBoardGroupsUrl { get; set; }
    public string HotelBedsHotelContentTypesCategoriesUrl { get; set; }
    public string HotelBedsHotelContentTypesChainsUrl { get; set; }
    public string HotelBedsHotelContentTypesClassificationsUrl { get; set; }
    public string HotelBedsHotelContentTypesCurrenciesUrl { get; set; }
    public string HotelBedsHotelContentTypesFacilitiesUrl { get; set; }
    public string HotelBedsHotelContentTypesFacilitygroupsUrl { get; set; }
    public string HotelBedsHotelContentTypesFacilitytypologiesUrl { get; set; }
    public string HotelBedsHotelContentTypesGroupcategoriesUrl { get; set; }
    public string HotelBedsHotelContentTypesImagetypesUrl { get; set; }
    public string HotelBedsHotelContentTypesIssuesUrl { get; set; }
    public string HotelBedsHotelContentTypesLanguagesUrl { get; set; }
    public string HotelBedsHotelContentTypesPromotionsUrl { get; set; }
    public string HotelBedsHotelContentTypesRatecommentdetailsUrl { get; set; }
    public string HotelBedsHotelContentTypesRatecommentsUrl { get; set; }
    public string HotelBedsHotelContentTypesRoomsUrl { get; set; }
    public string HotelBedsHotelContentTypesSegmentsUrl { get; set; }
    public string HotelBedsHotelContentTypesTerminalsUrl { get; set; }   
};
