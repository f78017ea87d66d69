using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Prism.Services;
using Xamarin.Essentials;

namespace Welrito.Mobile.Helper.Permission.MicrophonePermissionManager
{
    /// <summary>
    /// Microphone permission flow shared across platforms. Subclasses provide the check, the
    /// request and the audio session setup.
    /// </summary>
    public abstract class AbstractMicrophonePermissionManager : AbstractPermissionManagerBase, IMicrophonePermissionManager
    {
        protected AbstractMicrophonePermissionManager(IPageDialogService pageDialogService) :
            base(pageDialogService)
        {
        }

        /// <summary>
        /// Checks whether the device is able to access the microphone and the application has the required permission to access it.
        /// Also takes case of requesting permission, prompting the user etc. if required.
        /// </summary>
        /// <returns>A bool indicating whether the microphone can be accessed or not.</returns>
        public async Task<bool> CheckAndRequestPermissionIfRequiredAsync()
        {
            if (await CheckPermissionStatusAsync().ConfigureAwait(false))
            {
                return true;
            }

            //Permission not present -> request it
            var audioPermissions = await RequestPermissionsAsync().ConfigureAwait(false);
            // Denied, but the threshold for the settings link has not been reached. Returns false
            // silently.
            if (audioPermissions == null)
            {
                return false;
            }

            if (audioPermissions.Value)
            {
                return true;
            }

            //Permission still not present after the second denial -> present alert with link to settings page
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // Runs on the main thread because the earlier awaits use ConfigureAwait(false) and
                // may continue elsewhere.
                var goToSettings = await PageDialogService.DisplayAlertAsync(
                    ResxHelper.Localize("MicrophonePermissionManagerDeniedHeadline"),
                    ResxHelper.Localize("MicrophonePermissionManagerDeniedDescription"),
                    ResxHelper.Localize("MicrophonePermissionManagerDeniedOpenSettingsButton"),
                    ResxHelper.Localize("MicrophonePermissionManagerDeniedCancelButton")).ConfigureAwait(true);
                if (goToSettings)
                {
                    AppInfo.ShowSettingsUI();
                }
            }).ConfigureAwait(false);
            // Stays false after opening settings. Any grant made there is not picked up here.
            return false;
        }

        /// <summary>
        /// Checks whether the device is able to access the microphone and the application has the required permission
        /// to access it. Also takes case of requesting permission, prompting the user etc. if required.
        /// Start microphone permission popup. Can be routed to the custom pre dialog.
        /// </summary>
        /// <param name="useCustomPreDialog">A bool indicating whether the custom pre dialog should be shown first or not.</param>
        /// <returns>A void task.</returns>
        public Task StartRequestPermissionFlowAsync(bool useCustomPreDialog)
        {
            // With the pre dialog, this call only navigates and performs no permission check
            // itself.
            if (useCustomPreDialog)
            {
                // If no handler is set, nothing happens and the returned task is already complete.
                return NavigateToRequestPermissionFlowHandler?.Invoke("MicrophonePermissionPopUpPage") ??
                       Task.CompletedTask;
            }

            return CheckAndRequestPermissionIfRequiredAsync();
        }

        /// <summary>
        /// Setting the audio session is a platform specific task.
        /// </summary>
        public abstract void PrepareAudioSession();

        /// <summary>
        /// Assigned from outside and given the page name to navigate to. It may be null.
        /// </summary>
        public Func<string, Task>? NavigateToRequestPermissionFlowHandler { get; set; }
    }
}
