/*
 * Supplies the Android parts of the shared identity handler: an app version string read from the
 * package manager, a fixed platform name, and access-token refresh through the hosted OpenID
 * client. The constructor only hands its storage, clock, instrument, display and settings
 * dependencies to the base class. The refresh result is mapped field by field into the app's own
 * result type.
 */
using Auth0.OidcClient;
using NLog;
using Plugin.CurrentActivity;
using Welrito.Common.NowProvider;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.Auth;
using Welrito.Mobile.DisplayInformation;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.MobileStorage;
using System.Threading;
using System.Threading.Tasks;
using RefreshTokenResult = Welrito.Mobile.Auth.RefreshTokenResult;
using Result = Android.App.Result;


namespace Welrito.Mobile.Droid.Auth
{
    public class IdentityInfoHandlerDroid : IdentityInfoHandlerBase
    {
        public IdentityInfoHandlerDroid(IMobileStorageFactory mobileStorageFactory,
            INowProvider nowProvider,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IDisplayInformationProvider displayInformationProvider, IAppSettingsProvider appSettingsProvider) : base(
            mobileStorageFactory, nowProvider, currentInstrumentHelper, displayInformationProvider, appSettingsProvider)
        {
        }


        /// <summary>
        /// Builds the version as name and code joined by a dot, so name "2.4" with code 57 gives
        /// "2.4.57". When the activity has no package name, both parts fall back and the result is
        /// "0.0".
        /// </summary>
        protected override string GetAppVersion()
        {
            var context = CrossCurrentActivity.Current.Activity;
            var packageName = context.PackageName;
            // Each lookup queries the package manager separately; a missing manager or package
            // info yields code 0.
            var packageVersionCode = packageName != null ? context.PackageManager?.GetPackageInfo(packageName, 0)?.VersionCode ?? 0 : 0;
            // A null version name turns into an empty first part, giving ".57".
            var packageVersionName = packageName != null ? context.PackageManager?.GetPackageInfo(packageName, 0)?.VersionName : "0";

            return $"{packageVersionName}.{packageVersionCode}";
        }

        /// <summary>
        /// Returns the same lowercase tag on every call.
        /// </summary>
        protected override string GetPlatform()
        {
            return "android";
        }

        /// <summary>
        /// Copies the refresh result fields unchanged, errors included; callers decide on IsError.
        /// </summary>
        protected async Task<RefreshTokenResult> RefreshAuth0TokenAsync(string refreshToken,
            CancellationToken cancellationToken)
        {
            // A new client is created for each refresh, the same way the login path in the auth
            // manager creates one.
            var auth0Result = await Auth0ClientUtil.CreateClient()
                .RefreshTokenAsync(refreshToken, (object)null!, cancellationToken).ConfigureAwait(false);

            // ExpiresIn is copied as received and is not rebased onto the local clock here.
            return new RefreshTokenResult
            {
                AccessToken = auth0Result.AccessToken,
                ExpiresIn = auth0Result.ExpiresIn,
                IdentityToken = auth0Result.IdentityToken,
                RefreshToken = auth0Result.RefreshToken,
                Error = auth0Result.Error,
                IsError = auth0Result.IsError
            };
        }
    }
}
