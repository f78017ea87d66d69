/*
 * Creates Zendesk support tickets asynchronously for lesson bookings and teacher contact requests,
 * from plain string fields.
 */
namespace Welrito.Mobile.ViewModels.Contacts.TicketManager
{
    public interface IZendeskTicketManager
    {
        Task CreateLessonBookingTicketAsync(string email, string name, string phone, string typeOfPerson, string country);

        Task CreateContactTeacherTicketAsync(string email, string problemCategory, string subject, string message);
    }
}
