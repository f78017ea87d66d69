/*
 * Message handler that stamps each outgoing request with app version, platform, app name, UI
 * language and screen density. It also adds the current instrument group when one is known, then
 * passes the request down the handler chain. Density and instrument group are looked up
 * asynchronously on every request, so changes apply without rebuilding the client.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Welrito.Mobile.DisplayInformation;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;

namespace Welrito.Mobile.Auth
{
    public class AppHeadersHandler : DelegatingHandler
    {
        private readonly string _versionNumber;
        private readonly string _platform;
        private readonly string _appStoreInstanceAppName;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly IDisplayInformationProvider _displayInformationProvider;

        public AppHeadersHandler(
            string versionNumber,
            string platform,
            string appStoreInstanceAppName,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IDisplayInformationProvider displayInformationProvider)
        {
            _versionNumber = versionNumber;
            _platform = platform;
            _appStoreInstanceAppName = appStoreInstanceAppName;
            _currentInstrumentHelper = currentInstrumentHelper;
            _displayInformationProvider = displayInformationProvider;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.Add("taltatra-version", _versionNumber);
            request.Headers.Add("taltatra-platform", _platform);
            request.Headers.Add("appname", _appStoreInstanceAppName);
            // Two-letter language of the current culture, forced to lower case, e.g. a "de-DE"
            // culture gives "de".
            request.Headers.Add("iso639Code", CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLowerInvariant());
            var density = await _displayInformationProvider.GetDensityAsync();
            // Invariant culture keeps a dot as decimal separator, e.g. "2.75" rather than "2,75"
            // under a German culture.
            request.Headers.Add("screenDensity", density.ToString(CultureInfo.InvariantCulture));

            var instrumentGroup = await _currentInstrumentHelper.GetInstrumentGroupInternalNameAsync();
            // When no instrument group is set, the header is left out rather than sent empty.
            if (instrumentGroup != null)
            {
                request.Headers.Add("instrumentGroupInternalName", instrumentGroup);
            }

            return await base.SendAsync(request, cancellationToken);
        }
    }
}
