/*
 * Carries a Play Store failure together with a localized user message, chosen by whether the user
 * should be sent to the store. It also offers a helper that opens the app's store listing.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using NLog;
using Welrito.Mobile.Helper;
using Launcher = Microsoft.Maui.ApplicationModel.Launcher;

namespace Welrito.Mobile.Purchases;

public class AndroidStoreUnavailableException : Exception
{
    public string LocalizedMessage { get; }
    public bool IsRedirectToPlayStore { get; }
    
    public AndroidStoreUnavailableException(bool isRedirectToPlayStore, Exception innerException, string reason)
        : base("android play store error because " + reason, innerException)
    {
        IsRedirectToPlayStore = isRedirectToPlayStore;
        // Redirect cases get the store error text, and other cases get the unavailable text.
        LocalizedMessage = isRedirectToPlayStore
            ? ResxHelper.Localize("AndroidStoreErrorMessage")
            : ResxHelper.Localize("AndroidStoreUnavailableMessage");
    }
    
    /// <summary>
    /// The listing address is built from the app's package name. Launch failures are only logged
    /// and never rethrown to the caller.
    /// </summary>
    public static async Task OpenPlayStoreAsync(ILogger logger)
    {
        try
        {
            await
                Launcher.OpenAsync("https://play.google.com/store/apps/details?id=" + AppInfo.PackageName)
                    .ConfigureAwait(true);
        }
        catch (FeatureNotSupportedException fnsEx)
        {
            logger.Error(fnsEx, "Open play store feature not supported");
        }
        catch (Exception ex)
        {
            logger.Error(ex, "Open play store feature error");
        }
    }
}
