/*
 * Kinds of Zendesk ticket: booking a lesson or contacting a teacher.
 */
namespace Welrito.Mobile.Enums
{
    public enum ZendeskTicketKind
    {
        BookLesson,
        ContactTeacher
    }
}
