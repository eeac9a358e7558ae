/*
 * Contract for booking operations: confirmation, listing, lookup, change, deletion, reconfirmation
 * listing, rate checks and availability. Each method takes one request model and returns an
 * IActionResult, so the implementation decides the HTTP status and body.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;

using WebApplicationBedsRateApi.Models;

namespace WebApplicationBedsRateApi.Interfaces
{
    public interface IHotelBedsBookingOperationService
    {
        Task<IActionResult> BookingConfirmation(BookingOperation bookingOperation);

        Task<IActionResult> BookingList(BookingFilter bookingFilter);

        Task<IActionResult> GetBooking(BookingFilterDetail BookingFilterDetail);

        Task<IActionResult> BookingChange(BookingOperation bookingOperation);

        Task<IActionResult> DeleteBooking(BookingFilterDetail BookingFilterDetail);

        Task<IActionResult> BookingReconfirmationList(BookingFilter bookingFilter);

        Task<IActionResult> CheckRates(CheckRate CheckRate);

        Task<IActionResult> GetHotelAvailability(HotelAvailabilityFilter HotelAvailabilityFilter);
    }
}
