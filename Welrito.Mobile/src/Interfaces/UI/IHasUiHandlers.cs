/*
 * Gathers what helpers need from a view model: busy signalling, tracking and request cancellation
 * via base interfaces, plus error handling with optional callback, logout, alerts and opening a
 * browser.
 */
namespace Welrito.Mobile.Interfaces.UI
{
    public interface IHasUiHandlers : IIsBusinessAware, IHasTracking, IHasRequestsCancellationToken
    {
        void HandleError(string messageForUi, string messageForDev, Exception ex, Action callback = null);
        void HandleError(string messageForUi, string messageForDev, Action callback = null);

        Task LogoutAsync(CancellationToken cancellationToken = default);

        Task DisplayAlertAsync(string title, string message, string cancelButton);

        Task<bool> DisplayAlertAsync(
            string title,
            string message,
            string acceptButton,
            string cancelButton);

        Task OpenInBrowserAsync(string uri);
    }
}
