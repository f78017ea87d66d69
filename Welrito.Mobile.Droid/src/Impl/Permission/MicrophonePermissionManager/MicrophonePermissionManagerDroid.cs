/*
 * Android microphone permission for the shared permission flow: CheckPermissionStatusAsync reports
 * whether Xamarin.Essentials sees the microphone as granted, and RequestPermissionsAsync prompts
 * and then reads the status again. A flag in local storage marks that the first request was made,
 * so later calls usually report the status without prompting. PrepareAudioSession has nothing to
 * set up on Android.
 */
using Prism.Services;
using Welrito.Mobile.MobileStorage;
using System.Threading.Tasks;
using Xamarin.Essentials;
using AEssentialsPermissions = Xamarin.Essentials.Permissions;
using AOPermission = Xamarin.Essentials.Permissions.Microphone;

namespace Welrito.Mobile.Droid.Impl.Permission.MicrophonePermissionManager
{
    public class MicrophonePermissionManagerDroid : Mobile.Helper.Permission.MicrophonePermissionManager.AbstractMicrophonePermissionManager
    {
        private const string MicrophonePermissionCheckedKey = "IsMicrophonePermissionCheckedAlready";
        private readonly IMobileStorageFactory _mobileStorageFactory;

        public MicrophonePermissionManagerDroid(IPageDialogService pageDialogService, IMobileStorageFactory mobileStorageFactory)
            : base(pageDialogService)
        {
            _mobileStorageFactory = mobileStorageFactory;
        }

        public override async Task<bool> CheckPermissionStatusAsync()
        {
            var result = await AEssentialsPermissions.CheckStatusAsync<AOPermission>().ConfigureAwait(false);
            return result == PermissionStatus.Granted;
        }

        public override void PrepareAudioSession()
        {
        }

        /// <summary>
        /// Trace: on the first call no flag is stored, so it requests, stores true and re-checks;
        /// if the user allows, the result is true. Later calls read the flag as true and only
        /// re-check, so a denied permission gives false with no prompt. A second prompt happens
        /// only when the flag is stored as false and the first check said Denied. Every path
        /// returns a bool, never null.
        /// </summary>
        protected override async Task<bool?> RequestPermissionsAsync()
        {
            var checkResult = await AEssentialsPermissions.CheckStatusAsync<AOPermission>().ConfigureAwait(false);
            var localStorage = _mobileStorageFactory.LocalStorage;
            if (!localStorage.TryGetBool(MicrophonePermissionCheckedKey, out var hasBeenRequested))
            {
                // The request's own result is discarded; the status is read again below and
                // decides the answer.
                var _1 = await AEssentialsPermissions.RequestAsync<AOPermission>().ConfigureAwait(false);
                localStorage.SetBool(MicrophonePermissionCheckedKey, true);
                return await AEssentialsPermissions.CheckStatusAsync<AOPermission>().ConfigureAwait(false) == PermissionStatus.Granted;
            }
            if (hasBeenRequested || checkResult != PermissionStatus.Denied)
            {
                return await AEssentialsPermissions.CheckStatusAsync<AOPermission>().ConfigureAwait(false) == PermissionStatus.Granted;
            }

            await AEssentialsPermissions.RequestAsync<AOPermission>().ConfigureAwait(false);
            return await AEssentialsPermissions.CheckStatusAsync<AOPermission>().ConfigureAwait(false) == PermissionStatus.Granted;
        }
    }
}
