/*
 * Represents a store failure on Android and carries a localized message for the user. The redirect
 * flag picks which localized text is used, and callers can check it to decide whether to offer
 * OpenPlayStoreAsync.
 */
using System;
using System.Threading.Tasks;
using Welrito.Mobile.Helper;
using Xamarin.Essentials;

namespace Welrito.Mobile.Purchases
{
    public class AndroidStoreException : Exception
    {
        public string LocalizedMessage { get; }
        public bool IsRedirectToPlayStore { get; }

        public AndroidStoreException(bool isRedirectToPlayStore, Exception innerException, string reason)
            : base($"android play store error because {reason}" , innerException)
        {
            IsRedirectToPlayStore = isRedirectToPlayStore;
            LocalizedMessage = isRedirectToPlayStore ? ResxHelper.Localize("AndroidStoreErrorMessage") : ResxHelper.Localize("AndroidStoreUnavailableMessage");
        }

        public Task OpenPlayStoreAsync()
        {
            // Builds the store details address from the installed app's package name and opens it
            // outside the app.
            return Browser.OpenAsync("http://play.google.com/store/apps/details?id=" + AppInfo.PackageName, BrowserLaunchMode.External);
        }
    }
}
