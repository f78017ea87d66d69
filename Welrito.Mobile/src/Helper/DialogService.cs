/*
 * Shows alerts on the Xamarin.Forms main page, wrapping each DisplayAlert in
 * Device.BeginInvokeOnMainThread so any thread can call these methods. The void methods return as
 * soon as the work is queued, and their optional callback runs only after the user dismisses the
 * alert. The confirm/cancel overload instead lets the caller await the user's choice.
 */
using System;
using System.Threading.Tasks;
using Welrito.Mobile.Interfaces;
using Welrito.Mobile.Resources;
using Xamarin.Forms;

namespace Welrito.Mobile.Helper
{
    public class DialogService : IDialogService
    {
        /// <inheritdoc />
        public void ShowError(string message, string title, string buttonText, Action afterHideCallback)
        {
            // Application.Current.MainPage is read when the queued action runs, not when ShowError
            // is called.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.DisplayAlert(title, message, buttonText);
                afterHideCallback?.Invoke();
            });
        }

        /// <inheritdoc />
        public void ShowError(Exception error, string title, string buttonText, Action afterHideCallback)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Only the exception's Message is shown; the stack trace and inner exceptions are
                // not displayed.
                await Application.Current.MainPage.DisplayAlert(title, error.Message, buttonText);
                afterHideCallback?.Invoke();
            });
        }

        /// <inheritdoc />
        public void ShowMessage(string message, string title)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.DisplayAlert(title, message, AppResources.ApplicationDialogConfirmMessage);
            });
        }

        /// <inheritdoc />
        public void ShowMessage(string message, string title, string buttonText, Action afterHideCallback)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.DisplayAlert(title, message, buttonText);
                afterHideCallback?.Invoke();
            });
        }

        /// <inheritdoc />
        public async Task<bool> ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText,
            Action<bool> afterHideCallback)
        {
            // The TaskCompletionSource carries the button result from the main-thread action back
            // to this method; DisplayAlert gives true for the confirm button and false for cancel.
            TaskCompletionSource<bool> retSource = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                retSource.SetResult(await Application.Current.MainPage.DisplayAlert(title, message, buttonConfirmText, buttonCancelText));
            });
            var result = await retSource.Task;
            // The callback runs after the result arrives, on the awaiting context rather than
            // necessarily the main thread.
            afterHideCallback?.Invoke(result);
            return result;
        }

        /// <inheritdoc />
        public void ShowMessageBox(string message, string title)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.DisplayAlert(title, message, AppResources.ApplicationDialogConfirmMessage);
            });
        }
    }
}
