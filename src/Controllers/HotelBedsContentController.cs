/*
 * Exposes authenticated HTTP GET endpoints that turn query-string parameters into filter objects
 * and hand them to the injected content service. Each action returns whatever action result that
 * service produces. Every action first runs the same three identity checks on the caller's
 * principal and answers 400 Bad Request with a ResponseVm message when any check fails. The hotel
 * list, hotel detail, country and destination endpoints each use their own filter type and service
 * method. The remaining endpoints share ContentFilter and one ListContentTypes call that differs
 * only in its ContentTypes argument, and the controller keeps no state between requests beyond its
 * two injected fields.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Security.Claims;
using WebApplicationBedsRateApi.Interfaces;
using WebApplicationBedsRateApi.Models;

using WebApplicationBedsRateApi.Helpers;


using static WebApplicationBedsRateApi.Helpers.Utils;

namespace WebApplicationBedsRateApi.Controllers
{
    /// <summary>
    /// Applied at class level, so ASP.NET Core authorization runs for every action here before any
    /// of the identity checks inside the actions; those checks therefore only see principals that
    /// already passed the configured authorization policy.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("api/HotelBedsContentApi")]
    public class HotelBedsContentController : Controller
    {
        /// <summary>
        /// Service that performs every lookup; each action awaits exactly one of its methods and
        /// returns that result unchanged, so the response status code and body on the success path
        /// are decided there, not in this controller.
        /// </summary>
        private readonly IHotelBedsContentService _HotelBedsContentService;
        /// <summary>
        /// Declared as the non-generic ILogger but filled from
        /// ILogger&lt;HotelBedsContentController&gt;, so any entry written through it carries this
        /// controller's full type name as its category.
        /// </summary>
        private readonly ILogger _logger;

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="HotelBedsContentService"></param>
        /// <param name="logger"></param>
        public HotelBedsContentController(IHotelBedsContentService HotelBedsContentService, ILogger<HotelBedsContentController> logger)
        {
            // Both dependencies come from the DI container, and ASP.NET Core creates a controller
            // instance per request, so these readonly fields are fixed for the life of a single
            // request.
            _logger = logger;
            _HotelBedsContentService = HotelBedsContentService;
        }

        #endregion

        /// <summary>
        /// Combined with the class route, this action answers GET
        /// api/HotelBedsContentApi/HotelList. Arrays bind from repeated query keys, so
        /// ?_codes=10&amp;_codes=20 gives _codes {10, 20}. Value-type parameters left out of the
        /// query keep their defaults: _from and _to become 0 and both flags false, and those
        /// defaults reach the filter as they are. Under [ApiController], a value that cannot be
        /// converted, such as _from=abc, makes the framework return 400 before this method body
        /// runs.
        /// </summary>
        [HttpGet]
        [Route("HotelList")]
        public async Task<IActionResult> GetHotelList(
            [FromQuery] string _destinationCode,
            [FromQuery] string _countryCode,
            [FromQuery] int[] _codes,
            [FromQuery] string _includeHotels,
            [FromQuery] string[] _fields,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime,
            [FromQuery] bool _PMSRoomCode)
        {
            // User is this request's ClaimsPrincipal, and its Identity can be null when the
            // principal holds no identity; testing it first lets the next two checks dereference
            // it without a NullReferenceException.
            if (User.Identity == null)
            {
                // The same generic message is used for all three checks, so a caller cannot tell
                // from the body which one failed, and the status is 400 rather than 401 even
                // though the problem concerns the identity.
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            // Name is read from the identity's name claim and is null when that claim is absent;
            // Contains on the next check would throw on null, so this test must stay ahead of it.
            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            // Contains(string) compares ordinally, so the name passes only if it holds at least
            // one literal pipe character anywhere. For example, abc is rejected with 400, while
            // a|bc or a lone | passes. Nothing later in this method reads or splits the name.
            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            // Copies each bound query value one-for-one into HotelFilter with no trimming, range
            // checking or defaulting, so a reversed paging pair such as _from=50 and _to=10
            // reaches the service exactly as sent.
            HotelFilter p = new HotelFilter()
            {
                destinationCode = _destinationCode,
                countryCode = _countryCode,
                codes = _codes,
                includeHotels = _includeHotels,
                fields = _fields,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime,
                PMSRoomCode = _PMSRoomCode
            };

            // Awaited without a try/catch, so an exception thrown by the service skips the
            // BadRequest path entirely and propagates to the ASP.NET Core pipeline's exception
            // handling.
            var result = await _HotelBedsContentService.ListHotels(p);

            // The service result is returned as the action result, so this method adds no status
            // code or wrapping of its own on success.
            return result;
        }

        /// <summary>
        /// Answers GET api/HotelBedsContentApi/HotelDetailsList. Unlike the hotel list, hotel codes
        /// arrive as one string rather than an array, and any splitting of that string is left to
        /// ListHotelsDetail.
        /// </summary>
        [HttpGet]
        [Route("HotelDetailsList")]
        public async Task<IActionResult> GetHotelDetailsList([FromQuery] string _hotelCodes, [FromQuery] string _language, [FromQuery] bool _useSecondaryLanguage)
        {
            // These are the same null, null-name and pipe checks as in GetHotelList, run in the
            // same order for the same null-safety reason.
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            // Only three values go into this filter; the endpoint takes no paging range or field
            // selection, so none of the _from/_to defaults of the list endpoints apply here.
            HotelDetailFilter p = new HotelDetailFilter()
            {

                hotelCodes = _hotelCodes,
                language = _language,
                useSecondaryLanguage = _useSecondaryLanguage
            };

            // ListHotelsDetail, like every other service call in this controller, builds the whole
            // response, including its status code.
            var result = await _HotelBedsContentService.ListHotelsDetail(p);

            return result;
        }
        /// <summary>
        /// Answers GET api/HotelBedsContentApi/LocationCountriesList. Here _codes binds as strings
        /// rather than integers as in the hotel list, so a value such as AB passes through with no
        /// numeric conversion and cannot fail binding.
        /// </summary>
        [HttpGet]
        [Route("LocationCountriesList")]
        public async Task<IActionResult> GetCountriesList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            // The identity checks are repeated inside each action rather than shared, so a change
            // to the rule has to be made in every action of this controller to keep their
            // behaviour consistent.
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            // Contains checks only for presence, so a name with several pipes, such as a||b, is
            // accepted exactly like a|b.
            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            // Filled with the same seven property names as the ContentFilter endpoints further
            // down, but this filter goes to its own service method, ListCountries.
            CountryFilter p = new CountryFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListCountries(p);

            return result;
        }

        /// <summary>
        /// The route text LocationDestionationsList is the URL clients call, so changing its
        /// spelling changes the endpoint address. _countryCodes is the only parameter this action
        /// has beyond the country list's set.
        /// </summary>
        [HttpGet]
        [Route("LocationDestionationsList")]
        public async Task<IActionResult> GetDestionationList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string[] _countryCodes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            // _codes and _countryCodes reach the filter as two independent arrays; how they
            // combine when both are given is decided by ListDestinations, not here.
            DestinationFilter p = new DestinationFilter()
            {
                fields = _fields,
                codes = _codes,
                countryCodes = _countryCodes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListDestinations(p);

            return result;
        }

        /// <summary>
        /// Answers GET api/HotelBedsContentApi/ContentTypesAccommodationsList. This action and
        /// every later one share one shape: the same seven query parameters, the same identity
        /// checks and a ContentFilter built the same way. They differ only in the route and in the
        /// ContentTypes value passed to ListContentTypes.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesAccommodationsList")]
        public async Task<IActionResult> GetTypesAccomodationsList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            // If these checks are ever moved into shared code, keep them ahead of the filter
            // construction so that a rejected caller never reaches the service.
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            // A new ContentFilter is built on every request and is not shared between actions, so
            // whatever the service does with this instance cannot affect other calls.
            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            // The second argument is the only thing that tells ListContentTypes which catalogue to
            // read. When copying this action for a new type, change both this value and the route,
            // or two routes will serve the same data.
            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.Accommodations);

            return result;
        }

        /// <summary>
        /// Boards endpoint, GET api/HotelBedsContentApi/ContentTypesBoardsList. A request such as
        /// ?_from=1&amp;_to=20 binds _from to 1 and _to to 20, while the absent
        /// _useSecondaryLanguage binds as false.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesBoardsList")]
        public async Task<IActionResult> GetTypesBoardsList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            // ContentTypes.Boards selects the board catalogue; the filter itself is built exactly
            // as in the accommodations action.
            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.Boards);

            return result;
        }

        /// <summary>
        /// Board groups use the same filter as boards but a separate ContentTypes value, so the two
        /// are fetched by distinct service requests even when the query strings are identical.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesBoardGroupsList")]
        public async Task<IActionResult> GetTypesBoardGroupsList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.BoardGroups);

            return result;
        }

        /// <summary>
        /// Answers GET api/HotelBedsContentApi/ContentTypesCategoriesList, following the shared
        /// content-type pattern.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesCategoriesList")]
        public async Task<IActionResult> GetTypesCategoriesList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.categories);

            return result;
        }

        /// <summary>
        /// Chains endpoint. As in every action here, _lastUpdateTime is a plain string forwarded
        /// without parsing, so a malformed value is not rejected by this controller and can only be
        /// refused by the service.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesChainsList")]
        public async Task<IActionResult> GetTypesChainsList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            // A principal with several identities still exposes a single Identity here, the
            // primary one chosen by ClaimsPrincipal, and only that identity's name is checked.
            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.Chains);

            return result;
        }

        /// <summary>
        /// Clients must call the route ContentTypesClasficationsList exactly as written; only the
        /// ContentTypes.Classifications argument below connects it to its catalogue.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesClasficationsList")]
        public async Task<IActionResult> GetTypesClasficationsList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.Classifications);

            return result;
        }

        /// <summary>
        /// For currencies _codes is still string[], so each repeated key adds one element in query
        /// order; ?_codes=AAA&amp;_codes=BBB gives {"AAA", "BBB"}.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesCurrenciesList")]
        public async Task<IActionResult> GetTypesCurrenciesList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.Currencies);

            return result;
        }

        /// <summary>
        /// Answers GET api/HotelBedsContentApi/ContentTypesFacilitiesList; it is separate from the
        /// facility group and typology endpoints that follow only through its ContentTypes value.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesFacilitiesList")]
        public async Task<IActionResult> GetTypesFacilitiesList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.Facilities);

            return result;
        }

        /// <summary>
        /// The route ends in the singular FacilityGroupList while the ContentTypes member is
        /// FacilityGroups; the route string alone fixes the URL clients use.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesFacilityGroupList")]
        public async Task<IActionResult> GetTypesFacilityGroupList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.FacilityGroups);

            return result;
        }

        /// <summary>
        /// _language and _useSecondaryLanguage are forwarded side by side with no check that they
        /// agree, and a missing _useSecondaryLanguage binds as false.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesFacilityTypologiesList")]
        public async Task<IActionResult> GetTypesFacilityTypologiesList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.FacilityTypologies);

            return result;
        }

        /// <summary>
        /// Differs from the categories endpoint only through the ContentTypes.GroupCategories value
        /// passed below; the parameters and checks are identical.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesGroupCategoriesList")]
        public async Task<IActionResult> GetTypesGroupCategoriesList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.GroupCategories);

            return result;
        }

        /// <summary>
        /// Answers GET api/HotelBedsContentApi/ContentTypesImageTypesList with the shared
        /// content-type parameters.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesImageTypesList")]
        public async Task<IActionResult> GetTypesImageTypesList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            // Whitespace around the pipe is neither trimmed nor rejected, so a name made of a
            // space, a pipe and a space passes this test.
            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.ImageTypes);

            return result;
        }

        /// <summary>
        /// Answers GET api/HotelBedsContentApi/ContentTypesHotelIssuesList with the shared
        /// content-type parameters.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesHotelIssuesList")]
        public async Task<IActionResult> GetTypesHotelIssuesList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.HotelIssues);

            return result;
        }

        /// <summary>
        /// Even the languages catalogue takes a _language parameter, and it is forwarded unchanged
        /// in the same way as in the other actions.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesLanguagesList")]
        public async Task<IActionResult> GetTypesLanguagesList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.Languages);

            return result;
        }

        /// <summary>
        /// Answers GET api/HotelBedsContentApi/ContentTypesPromotionsList with the shared
        /// content-type parameters.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesPromotionsList")]
        public async Task<IActionResult> GetTypesPromotionsList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.Promotions);

            return result;
        }

        /// <summary>
        /// This route and the next differ only by Details. ContentTypes.RateCommentDetails here
        /// versus ContentTypes.RateComments there is what keeps their data apart, so the two values
        /// must not be swapped.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesRateCommetensDetailsList")]
        public async Task<IActionResult> GetTypesRateCommetensDetailsList(

            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.RateCommentDetails);

            return result;
        }

        /// <summary>
        /// Answers GET api/HotelBedsContentApi/ContentTypesRateCommetensList; the route must be
        /// called exactly as spelled.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesRateCommetensList")]
        public async Task<IActionResult> GetTypesRateCommetensList(

            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.RateComments);

            return result;
        }

        /// <summary>
        /// Answers GET api/HotelBedsContentApi/ContentTypesRoomsList with the shared content-type
        /// parameters.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesRoomsList")]
        public async Task<IActionResult> GetTypesRoomsList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.Rooms);

            return result;
        }

        /// <summary>
        /// Answers GET api/HotelBedsContentApi/ContentTypesSegmentsList with the shared
        /// content-type parameters.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesSegmentsList")]
        public async Task<IActionResult> GetTypesSegmentsList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            // Names without a pipe are rejected even after the class-level authorization has
            // admitted the caller, so an authenticated principal can still receive 400 from this
            // action.
            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.Segments);

            return result;
        }

        /// <summary>
        /// The last of the content-type actions; a new catalogue would follow the same pattern with
        /// its own route and its own ContentTypes member.
        /// </summary>
        [HttpGet]
        [Route("ContentTypesTerminalsList")]
        public async Task<IActionResult> GetTypesTerminalsList(
            [FromQuery] string[] _fields,
            [FromQuery] string[] _codes,
            [FromQuery] string _language,
            [FromQuery] int _from,
            [FromQuery] int _to,
            [FromQuery] bool _useSecondaryLanguage,
            [FromQuery] string _lastUpdateTime
            )
        {
            if (User.Identity == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (User.Identity.Name == null)
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            if (!User.Identity.Name.Contains("|"))
            {
                return BadRequest(new ResponseVm<string>("Bad request."));
            }

            ContentFilter p = new ContentFilter()
            {
                fields = _fields,
                codes = _codes,
                language = _language,
                from = _from,
                to = _to,
                useSecondaryLanguage = _useSecondaryLanguage,
                lastUpdateTime = _lastUpdateTime
            };

            // As in every action here, the awaited service result is returned as it is, so
            // failures reported by the service reach the client in whatever form the service
            // builds.
            var result = await _HotelBedsContentService.ListContentTypes(p, ContentTypes.Terminals);

            return result;
        }
    }
}
