/*
 * Declares three ways to email support or a teacher, each taking a view model with UI handlers
 * plus subject and body.
 */
using Welrito.Mobile.Interfaces.UI;

namespace Welrito.Mobile.Helper.SendEmailHelper
{
    public interface IMailSender
    {
        Task ContactSupportAsync(IHasUiHandlers viewModel, string subject, string body);
        Task ContactSupportWithAppInfoAsync(IHasUiHandlers viewModel, string subject, string body);
        Task ContactTeacherWithAppInfoAsync(IHasUiHandlers viewModel, string subject, string body);
    }
}
