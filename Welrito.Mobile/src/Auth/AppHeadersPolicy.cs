/*
 * An Azure.Core pipeline policy that stamps app and device headers on each outgoing request just
 * before it is sent. The version, platform and app name come from delegates, so they are read
 * again for every request. Density and instrument headers are added only once their providers can
 * answer. SetValue replaces any header of the same name, so retried requests do not collect
 * duplicates.
 */
using System.Globalization;
using Azure.Core;
using Azure.Core.Pipeline;
using Welrito.Common;
using Welrito.Mobile.DisplayInformation;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.MobileStorage;

namespace Welrito.Mobile.Auth
{
    /// <summary>
    /// Adds the app headers to every request: version, platform, app name, language, screen
    /// density and, when known, the instrument group and instrument.
    /// </summary>
    public class AppHeadersPolicy : HttpPipelineSynchronousPolicy
    {
        private readonly Func<string> _getAppVersion;
        private readonly Func<string> _getPlatform;
        private readonly Func<string> _getAppStoreInstanceAppName;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly IDisplayInformationProvider _displayInformationProvider;
        private readonly IMobileStorageFactory _mobileStorageFactory;

        public AppHeadersPolicy(Func<string> getAppVersion, Func<string> getPlatform, Func<string> getAppStoreInstanceAppName,
                                ICurrentInstrumentHelper currentInstrumentHelper, IDisplayInformationProvider displayInformationProvider,
                                IMobileStorageFactory mobileStorageFactory)
        {
            _getAppVersion = getAppVersion;
            _getPlatform = getPlatform;
            _getAppStoreInstanceAppName = getAppStoreInstanceAppName;
            _currentInstrumentHelper = currentInstrumentHelper;
            _displayInformationProvider = displayInformationProvider;
            _mobileStorageFactory = mobileStorageFactory;
        }

        public override void OnSendingRequest(HttpMessage message)
        {
            var headers = message.Request.Headers;
            headers.SetValue(RestHeaders.AppVersionHeader, _getAppVersion());
            headers.SetValue(RestHeaders.AppPlatformHeader, _getPlatform());
            // A null app name is sent as an empty string, so this header is always present.
            headers.SetValue(RestHeaders.AppNameHeader, _getAppStoreInstanceAppName() ?? string.Empty);
            // Only the language part of the current culture is sent, in lower case; for example,
            // de-DE gives de.
            headers.SetValue(RestHeaders.AppIso639CodeHeader, CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLowerInvariant());
            // Density is left out until the display provider is initialized, which keeps early
            // requests from failing.
            if (_displayInformationProvider.IsInitialized)
            {
                // The invariant culture keeps the decimal point fixed, so 2.5 is sent as 2.5 and
                // not as 2,5 on devices with a German locale.
                headers.SetValue(RestHeaders.ScreenDensity, _displayInformationProvider.GetDensity().ToString(CultureInfo.InvariantCulture));
            }

            var instrumentGroup = _currentInstrumentHelper.GetInstrumentGroupInternalName();
            // When no instrument group is known, the header is left out rather than sent empty.
            if (instrumentGroup != null)
            {
                headers.SetValue(RestHeaders.InstrumentGroupHeader, instrumentGroup);
            }

            // The stored instrument can only be read once the storage is initialized.
            var instrument = _mobileStorageFactory.IsInitialized ? _currentInstrumentHelper.GetInstrumentInternalName() : null;
            if (instrument != null)
            {
                headers.SetValue(RestHeaders.InstrumentHeader, instrument);
            }
        }
    }
}
