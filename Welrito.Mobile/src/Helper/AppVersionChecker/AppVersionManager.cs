/*
 * Asks the auth service whether a newer app build exists, shows a localized alert on the main
 * thread, and opens the store link in the external browser when an update is mandatory or the user
 * accepts one. It also keeps the last saved app version in secure storage, which callers use to
 * tell whether the running build has been recorded yet. The only state is the configured version
 * read once at construction and that stored string. CheckAppVersionAsync drives the update prompt.
 * IsAppVersionUpToDateAsync and SavePlatformVersionAsync compare the stored version with the
 * configured one and write it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.MobileStorage;
using Xamarin.Essentials;

namespace Welrito.Mobile.Helper.AppVersionChecker
{
    public class AppVersionManager : IAppVersionManager
    {
        private const string CurrentAppVersionStorageKey = "CurrentAppVersion";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IPageDialogService _pageDialogService;
        private readonly IAuthManager _authManager;
        private readonly IMobileStorageFactory _mobileStorageFactory;
        /// <summary>
        /// Read once from app settings at construction. IsAppVersionUpToDateAsync compares it with
        /// the stored value, and SavePlatformVersionAsync writes it.
        /// </summary>
        private readonly string _currentAppVersion;

        public Action<string, string, Exception> ExceptionHandler { get; set; }

        public AppVersionManager(IPageDialogService pageDialogService,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory, 
            IAppSettingsProvider appSettingsProvider)
        {
            _pageDialogService = pageDialogService;
            _authManager = authManager;
            _mobileStorageFactory = mobileStorageFactory;
            _currentAppVersion = appSettingsProvider.GetAppSettings()
                .AppVersion;
        }

        /// <summary>
        /// Returns false only when a mandatory update was reported, so the caller should stop
        /// normal startup. An optional update, or no update, returns true whether or not the user
        /// chose to update. A null flag counts as false.
        /// </summary>
        public async Task<bool> CheckAppVersionAsync(CancellationToken cancellationToken)
        {
            var appVersionInfo = await _authManager.CheckAppVersionAsync(cancellationToken).ConfigureAwait(false);

            // Newer mandatory version is available
            if (appVersionInfo.NewerVersionMandatory.HasValue && appVersionInfo.NewerVersionMandatory.Value)
            {
                // Display an alert
                await MainThread
                    .InvokeOnMainThreadAsync(() => _pageDialogService.DisplayAlertAsync(ResxHelper.Localize("InitialViewModelNewMandatoryVersionAvailableTitle"),
                        ResxHelper.Localize("InitialViewModelNewMandatoryVersionAvailableMessage"),
                        ResxHelper.Localize("InitialViewModelNewMandatoryVersionAvailableUpdateButtonTitle")))
                    .ConfigureAwait(false);
                // The mandatory alert has only an accept button, so the browser opens once the
                // alert is dismissed.
                await MainThread.InvokeOnMainThreadAsync(async () => await OpenInBrowserAsync(appVersionInfo.NewVersionUrl).ConfigureAwait(false)).ConfigureAwait(false);
                return false;
            }

            // A newer version is available
            if (appVersionInfo.NewerVersionAvailable.HasValue && appVersionInfo.NewerVersionAvailable.Value)
            {
                // Display an alert and redirect in case of user wants to update
                var openBrowser = await MainThread.InvokeOnMainThreadAsync(() => _pageDialogService.DisplayAlertAsync(ResxHelper.Localize("InitialViewModelNewVersionAvailableTitle"),
                    ResxHelper.Localize("InitialViewModelNewVersionAvailableMessage"),
                    ResxHelper.Localize("InitialViewModelNewVersionAvailableUpdateButtonTitle"),
                    ResxHelper.Localize("InitialViewModelNewVersionAvailableCancleButtonTitle"))).ConfigureAwait(false);

                // With both an accept and a cancel button, DisplayAlertAsync returns true only
                // when the user tapped the update button.
                if (openBrowser)
                {
                    await OpenInBrowserAsync(appVersionInfo.NewVersionUrl).ConfigureAwait(false);
                }

                return true;
            }

            return true;
        }

        /// <summary>
        /// Errors from launching the browser are logged and not rethrown, so a bad or null URL
        /// never fails the version check.
        /// </summary>
        private Task OpenInBrowserAsync(string uri)
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    await Browser.OpenAsync(uri, BrowserLaunchMode.External).ConfigureAwait(true);
                }
                catch (Exception e)
                {
                    var message = $"failed opening uri '{uri}'";
                    Logger.Error(new UrlOpenException(e, message), message);
                }
            });
        }

        /// <summary>
        /// When nothing is stored yet, the current version is saved and false is returned, so a
        /// first run reports false and later runs report true. When the stored version is older,
        /// nothing is written and the result stays false until SavePlatformVersionAsync runs. For
        /// example, "1.2.0" against "1.10.0" is false, because Version compares each part as a
        /// number (2 &lt; 10). A string that is not a valid version makes Version.Parse throw.
        /// </summary>
        public async Task<bool> IsAppVersionUpToDateAsync()
        {
            var currentStoredVersion = await _mobileStorageFactory.LocalSecureStorage.GetStringAsync(CurrentAppVersionStorageKey).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(currentStoredVersion))
            {
                return Version.Parse(currentStoredVersion) >= Version.Parse(_currentAppVersion);
            }

            await SavePlatformVersionAsync();
            return false;
        }

        public async Task SavePlatformVersionAsync()
        {
            await _mobileStorageFactory.LocalSecureStorage.SetStringAsync(CurrentAppVersionStorageKey, _currentAppVersion).ConfigureAwait(false);
        }
    }
}
