/*
 * Each public send method formats its own line of text and hands it to SendAsync. SendAsync reads
 * the webhook address from the settings on every call and posts the JSON body with one HttpClient
 * shared by all instances. It turns every outcome except cancellation into true or false. Example:
 * SendSongRequestAsync("Blue") posts {"text":"Song request: Blue"}.
 */
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using NLog;
using Welrito.Mobile.AppSettings;

namespace Welrito.Mobile.Helper.SlackService
{
    /// <summary>
    /// Posts the app's messages (song requests, lesson feedback, contact inquiries) to the Slack
    /// incoming webhook named by the SlackWebhookUrl setting, as {"text": ...}. A failed post is
    /// logged and reported as false.
    /// </summary>
    public class SlackMessageService : ISlackMessageService
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private static readonly HttpClient HttpClient = new HttpClient();

        private readonly IAppSettingsProvider _appSettingsProvider;

        public SlackMessageService(IAppSettingsProvider appSettingsProvider)
        {
            _appSettingsProvider = appSettingsProvider;
        }

        public Task<bool> SendSongRequestAsync(string message, CancellationToken cancellationToken)
        {
            return SendAsync($"Song request: {message}", cancellationToken);
        }

        public Task<bool> SendReviewFeedbackAsync(string reviewMessage, Guid lessonId, string lessonInternalName, CancellationToken cancellationToken)
        {
            return SendAsync($"Lesson feedback ({lessonInternalName}, {lessonId}): {reviewMessage}", cancellationToken);
        }

        public Task<bool> SendContactInquiriesAsync(string email, string message, CancellationToken cancellationToken)
        {
            return SendAsync($"Contact inquiry from {email}: {message}", cancellationToken);
        }

        private async Task<bool> SendAsync(string text, CancellationToken cancellationToken)
        {
            // The address is read per call rather than in the constructor, so a changed setting
            // applies to the next message.
            var webhookUrl = _appSettingsProvider.GetAppSettings().SlackWebhookUrl;
            if (string.IsNullOrWhiteSpace(webhookUrl))
            {
                Logger.Error("no Slack webhook address set (SlackWebhookUrl)");
                return false;
            }

            try
            {
                // The anonymous object serializes to a single text property, the field an incoming
                // webhook posts as the message.
                using var content = new StringContent(JsonConvert.SerializeObject(new { text }), Encoding.UTF8, "application/json");
                using var response = await HttpClient.PostAsync(webhookUrl, content, cancellationToken).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    Logger.Error("Slack webhook answered {0}", (int)response.StatusCode);
                }

                return response.IsSuccessStatusCode;
            }
            catch (OperationCanceledException)
            {
                // Cancellation, including an HttpClient timeout, is rethrown instead of becoming
                // false, so callers can tell it apart from a failed post.
                throw;
            }
            catch (Exception e)
            {
                // Network and serialization errors are only logged; the caller sees false, just as
                // for a non-success status.
                Logger.Error(e, "sending the Slack message failed");
                return false;
            }
        }
    }
}
