/*
 * Opens the platform mail composer with a fixed support or teacher recipient and can append app
 * information to the body. If composing email is not supported, it shows a localized alert through
 * the caller's view model instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Welrito.Mobile.Helper.AppInfoService;
using Welrito.Mobile.Interfaces.UI;
using Xamarin.Essentials;

namespace Welrito.Mobile.Helper.SendEmailHelper
{
    public class MailSender : IMailSender
    {
        private readonly IAppInfoService _appInfoService;
        private const string SupportMail = "support@app.example";
        private const string TeacherMail = "teachers@app.example";

        public MailSender(IAppInfoService appInfoService)
        {
            _appInfoService = appInfoService;
        }

        /// <summary>
        /// Subject and body may be null and are passed on unchanged, with no app information
        /// appended.
        /// </summary>
        public Task ContactSupportAsync(IHasUiHandlers viewModel, string? subject, string? body)
        {
            return SendAsync(viewModel, subject, body, new List<string> { SupportMail });
        }

        public Task ContactSupportWithAppInfoAsync(IHasUiHandlers viewModel, string? subject, string body)
        {
            return SendWithAppInfoAsync(viewModel, subject, body, new List<string> { SupportMail });
        }

        public Task ContactTeacherWithAppInfoAsync(IHasUiHandlers viewModel, string? subject, string body)
        {
            return SendWithAppInfoAsync(viewModel, subject, body, new List<string> { TeacherMail });
        }

        /// <summary>
        /// Only FeatureNotSupportedException is caught, and the fallback alert is shown through the
        /// given IHasUiHandlers view model. Any other exception from the composer propagates to the
        /// caller.
        /// </summary>
        private static async Task SendAsync(IHasUiHandlers viewModel, string? subject, string? body, List<string> to)
        {
            try
            {
                await Email.ComposeAsync(new EmailMessage { Subject = subject, Body = body, To = to })
                    .ConfigureAwait(false);
            }
            catch (FeatureNotSupportedException)
            {
                await viewModel.DisplayAlertAsync(
                        ResxHelper.Localize("MailSenderContactDialogTitle"),
                        ResxHelper.Localize("MailSenderContactDialogMessage"),
                        ResxHelper.Localize("MailSenderContactDialogButton"))
                    .ConfigureAwait(false);
            }
        }

        private async Task SendWithAppInfoAsync(IHasUiHandlers viewModel, string? subject, string body,
            List<string> to)
        {
            // Three CRLF breaks separate the body from the app info. For example, body "Hi"
            // becomes "Hi\r\n\r\n\r\n" followed by the info, which leaves two blank lines between
            // them.
            await SendAsync(viewModel, subject, $"{body}{string.Concat(Enumerable.Repeat("\r\n", 3))}{_appInfoService.Get()}", to)
                .ConfigureAwait(false);
        }
    }
}
