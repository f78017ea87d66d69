/*
 * Records the app version of the first launch of this install in local storage and returns that
 * version on every later start, including after updates. For example, if the app is installed at
 * 2.3.0 and updated to 2.5.1, the result stays 2.3.0.
 */
using Welrito.Mobile.Interfaces.InitializeRequiredServices;
using Welrito.Mobile.MobileStorage;

namespace Welrito.Mobile.AppSettings
{
    /// <summary>
    /// Remembers the app version of the first start of this install.
    /// </summary>
    public class InitialInstallAppVersionProvider : InitializeRequiredServices, IInitialInstallAppVersionProvider
    {
        private const string InitialInstallAppVersionKey = "InitialInstallAppVersion";
        private readonly IMobileStorageFactory _mobileStorageFactory;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private Version _initialInstallAppVersion;

        public InitialInstallAppVersionProvider(IMobileStorageFactory mobileStorageFactory, IAppSettingsProvider appSettingsProvider)
        {
            _mobileStorageFactory = mobileStorageFactory;
            _appSettingsProvider = appSettingsProvider;
        }

        /// <summary>
        /// Runs once before the first GetInitialInstallAppVersion call, through EnsureInitialized.
        /// </summary>
        protected override void InternalInitialize()
        {
            var storage = _mobileStorageFactory.LocalStorage;
            var stored = storage.GetString(InitialInstallAppVersionKey);
            // A missing key means this is the first launch, so the current version is stored and
            // kept from then on.
            if (stored == null)
            {
                stored = _appSettingsProvider.GetAppSettings().AppVersion;
                storage.SetString(InitialInstallAppVersionKey, stored);
            }

            // If the stored text does not parse, the out value is set to null, and
            // GetInitialInstallAppVersion returns null.
            Version.TryParse(stored, out _initialInstallAppVersion);
        }

        public Version GetInitialInstallAppVersion()
        {
            EnsureInitialized();
            return _initialInstallAppVersion;
        }
    }
}
