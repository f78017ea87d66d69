/*
 * Checks and requests a Xamarin.Essentials permission and counts denials per permission type in
 * mobile storage. A request returns true when the permission is granted, null for an early denial
 * and false once the denial count reaches the threshold.
 */
using System.Threading.Tasks;
using Welrito.Mobile.MobileStorage;
using Xamarin.Essentials;

namespace Welrito.Mobile.Helper.Permission
{
    public static class AndroidPermissionManager
    {
        private const int NumberOfPermissionRequestsBeforeSettingsLinkIsShown = 2;

        public static async Task<bool> CheckPermissionStatusAsync<TPermission>() where TPermission : Permissions.BasePermission, new()
        {
            return await Permissions.CheckStatusAsync<TPermission>().ConfigureAwait(false) ==
                   PermissionStatus.Granted;
        }

        public static async Task<bool?> RequestPermissionsAsync<TPermission>(IMobileStorage mobileStorage)
            where TPermission : Permissions.BasePermission, new()
        {
            // The key contains the permission type name, so each permission type keeps its own
            // denial count.
            var storageKey = $"AndroidPermissionManager-{typeof(TPermission).Name}";
            var denials = mobileStorage.GetInt(storageKey) ?? default;

            try
            {
                if (await Permissions.CheckStatusAsync<TPermission>().ConfigureAwait(false) ==
                    PermissionStatus.Granted)
                {
                    // Resetting here matters because the finally block stores denials, so a grant
                    // writes zero back to storage.
                    denials = default;
                    return true;
                }

                if (await Permissions.RequestAsync<TPermission>().ConfigureAwait(false) == PermissionStatus.Granted)
                {
                    denials = default;
                    return true;
                }

                // With the threshold of 2, a stored 0 becomes 1 and null is returned. The next
                // denial turns 1 into 2 and returns false, as does every later denial until a
                // grant.
                denials += 1;
                return denials >= NumberOfPermissionRequestsBeforeSettingsLinkIsShown
                    ? false
                    : (bool?)default;
            }
            finally
            {
                // This runs on every exit. If a permission call throws, the count read at the
                // start is written back unchanged.
                mobileStorage.SetInt(storageKey, denials);
            }
        }
    }
}
