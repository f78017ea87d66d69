/*
 * Builds a localized text describing the current user, app settings, instrument group, language,
 * device model and OS version. The constructor only stores three injected providers, and Get
 * queries them and reads the static App.User and Xamarin.Essentials device info on every call, so
 * the text reflects state at call time.
 */
using System.Globalization;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Xamarin.Essentials;

namespace Welrito.Mobile.Helper.AppInfoService
{
    public class AppInfoService : IAppInfoService
    {
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly IOperatingSystemVersionProvider _operatingSystemVersionProvider;

        public AppInfoService(ICurrentInstrumentHelper currentInstrumentHelper, IAppSettingsProvider appSettingsProvider, IOperatingSystemVersionProvider operatingSystemVersionProvider)
        {
            _currentInstrumentHelper = currentInstrumentHelper;
            _appSettingsProvider = appSettingsProvider;
            _operatingSystemVersionProvider = operatingSystemVersionProvider;
        }

        public string Get()
        {
            string instrumentGroupInternalName = _currentInstrumentHelper.GetInstrumentGroupInternalName();
            // Settings may be null, so both settings fields below are read with ?.
            AppSettings.AppSettings? appSettings = _appSettingsProvider.GetAppSettings();
            // Arguments go in fixed order to the MailSenderContactEmail resource; missing user
            // fields become "<notLoggedIn>" and a null group name "noinstrumentgroupspecified",
            // but null settings values pass through as null.
            return ResxHelper.Localize("MailSenderContactEmail", 
                App.User?.Id.ToString() ?? "<notLoggedIn>",
                App.User?.Nickname ?? "<notLoggedIn>",
                appSettings?.AppIdentifier,
                instrumentGroupInternalName ?? "noinstrumentgroupspecified",
                CultureInfo.CurrentCulture.TwoLetterISOLanguageName,
                DeviceInfo.Model,
                _operatingSystemVersionProvider.DetailedOperationSystemVersionString,
                App.User?.IdentityIdentifier ?? "<notLoggedIn>",
                appSettings?.AppVersion);
        }
    }
}
