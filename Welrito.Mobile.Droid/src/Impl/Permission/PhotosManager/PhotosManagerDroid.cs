/*
 * Android photo access through the StorageRead permission: CheckPermissionStatusAsync tells
 * whether it is granted, and RequestPermissionsAsync prompts and then re-reads the status. A
 * local-storage flag records the first request, so the prompt is normally shown only once and
 * later calls just report the current state.
 */
using Prism.Services;
using Welrito.Mobile.MobileStorage;
using System.Threading.Tasks;
using Xamarin.Essentials;
using AEssentialsPermissions = Xamarin.Essentials.Permissions;
using AOPermission = Xamarin.Essentials.Permissions.StorageRead;

namespace Welrito.Mobile.Droid.Impl.Permission.PhotosManager
{
    public class PhotosManagerDroid : Mobile.Helper.Permission.PhotosManager.AbstractPhotosManager
    {
        private const string PhotoPermissionCheckedKey = "IsPhotoPermissionCheckedAlready";
        private readonly IMobileStorageFactory _mobileStorageFactory;

        public PhotosManagerDroid(IPageDialogService pageDialogService, IMobileStorageFactory mobileStorageFactory)
            : base(pageDialogService)
        {
            _mobileStorageFactory = mobileStorageFactory;
        }

        public override async Task<bool> CheckPermissionStatusAsync()
        {
            var result = await AEssentialsPermissions.CheckStatusAsync<AOPermission>().ConfigureAwait(false);
            return result == PermissionStatus.Granted;
        }

        /// <summary>
        /// First call: no flag, so request, store true, and return whether the fresh status is
        /// Granted. With the flag stored as true, or with a first check other than Denied, it only
        /// re-checks. It prompts again only when the flag is false and the status was Denied; e.g.
        /// flag true and Denied gives false with no prompt.
        /// </summary>
        protected override async Task<bool?> RequestPermissionsAsync()
        {
            var checkResult = await AEssentialsPermissions.CheckStatusAsync<AOPermission>().ConfigureAwait(false);
            var localStorage = _mobileStorageFactory.LocalStorage;
            if (!localStorage.TryGetBool(PhotoPermissionCheckedKey, out var hasBeenRequested))
            {
                await AEssentialsPermissions.RequestAsync<AOPermission>().ConfigureAwait(false);
                localStorage.SetBool(PhotoPermissionCheckedKey, true);
                return (await AEssentialsPermissions.CheckStatusAsync<AOPermission>().ConfigureAwait(false)) == PermissionStatus.Granted;
            }
            if (hasBeenRequested || checkResult != PermissionStatus.Denied)
            {
                return (await AEssentialsPermissions.CheckStatusAsync<AOPermission>().ConfigureAwait(false)) == PermissionStatus.Granted;
            }

            await AEssentialsPermissions.RequestAsync<AOPermission>().ConfigureAwait(false);
            return (await AEssentialsPermissions.CheckStatusAsync<AOPermission>().ConfigureAwait(false)) == PermissionStatus.Granted;
        }
    }
}
