/*
 * Abstracts checking Chrome support on Android and opening Chrome's Play Store listing.
 */
using System.Threading.Tasks;

namespace Welrito.Mobile.Api
{
    public interface IAppInstalledManager
    {
        bool IsChromeSupportedOnAndroid();
        Task GoToGoogleChromeInAndroidPlayStoreAsync();

    }
}
