/*
 * Builds a ZendeskTicketCreationRequest for one of two ticket kinds, fills in only the fields that
 * kind uses, and sends it through the auth manager's service call. Both public methods go through
 * CreateTicketAsync. The kind constant passed to the request constructor is therefore the only
 * thing that tells the two field sets apart.
 */
using Welrito.Mobile.Auth;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.ViewModels.Contacts.TicketManager
{
    /// <summary>
    /// Creates support tickets through the server's CreateZendeskTicket operation, as the signed-in
    /// (or anonymous) user. A failed request throws to the caller.
    /// </summary>
    public class ZendeskTicketManager : IZendeskTicketManager
    {
        /// <summary>
        /// Each public method passes its own one of these two values as the request's first
        /// constructor argument, so they must stay distinct to keep the two ticket shapes apart.
        /// </summary>
        private const int LessonBookingKind = 0;
        private const int ContactTeacherKind = 1;

        private readonly IAuthManager _authManager;

        public ZendeskTicketManager(IAuthManager authManager)
        {
            _authManager = authManager;
        }

        public Task CreateLessonBookingTicketAsync(string email, string name, string phone, string typeOfPerson, string country)
        {
            return CreateTicketAsync(new ZendeskTicketCreationRequest(LessonBookingKind, email)
            {
                Name = name,
                Phone = phone,
                TypeOfPerson = typeOfPerson,
                Country = country
            });
        }

        public Task CreateContactTeacherTicketAsync(string email, string problemCategory, string subject, string message)
        {
            return CreateTicketAsync(new ZendeskTicketCreationRequest(ContactTeacherKind, email)
            {
                ProblemCategory = problemCategory,
                Subject = subject,
                Message = message
            });
        }

        private Task CreateTicketAsync(ZendeskTicketCreationRequest request)
        {
            return _authManager.ExecuteServiceAsync(client => client.CreateZendeskTicketAsync(request));
        }
    }
}
