/*
 * Sends song requests, lesson review feedback and contact inquiries as Slack messages; each call
 * is cancellable and returns a bool.
 */
namespace Welrito.Mobile.Helper.SlackService
{
    public interface ISlackMessageService
    {
        Task<bool> SendSongRequestAsync(string message, CancellationToken cancellationToken);
        Task<bool> SendReviewFeedbackAsync(string reviewMessage, Guid lessonId, string lessonInternalName, CancellationToken cancellationToken);
        Task<bool> SendContactInquiriesAsync(string email, string message, CancellationToken cancellationToken);
    }
}
