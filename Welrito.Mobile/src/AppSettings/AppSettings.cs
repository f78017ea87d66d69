/*
 * Plain settings containers for the app: identifiers, per-service tokens and keys, the service
 * base URL, localized app names, Facebook credentials and a production flag.
 * ProductionAppSettingsProvider hands out the static App.Settings value instead of building
 * settings itself.
 */
namespace Welrito.Mobile.AppSettings
{
    /// <summary>
    /// All members are mutable auto-properties with no validation, so any of them stays null or
    /// false unless whoever fills the object sets it.
    /// </summary>
    public class AppSettings
    {
        public string AppStoreInstanceAppName { get; set; }
        public FacebookSettings FacebookSettings { get; set; }
        public Auth0Settings Auth0Settings { get; set; }
        public string InstrumentGroupInternalName { get; set; }
        public string AppCenterToken { get; set; }
        public string ApplicationInsightsToken { get; set; }
        public string AmplitudeToken { get; set; }
        public string AppVersion { get; set; }
        public AppNames AppNames { get; set; }
        public string AppIdentifier { get; set; }
        public string AppStoreIdIos { get; set; }
        public string RevenueCatKey { get; set; }
        public string AppsFlyerDevKey { get; set; }
        public string AppsFlyerBrandedDomain { get; set; }
        public string ServiceBaseUrl { get; set; }
        /// <summary>
        /// The Slack incoming webhook that SlackMessageService posts to.
        /// </summary>
        public string SlackWebhookUrl { get; set; }

        public bool IsProduction { get; set; }
    }

    /// <summary>
    /// Groups localized app names, one property per language code, next to a separate default name.
    /// </summary>
    public class AppNames
    {
        public string DefaultAppName { get; set; }
        public string EnAppName { get; set; }
        public string DeAppName { get; set; }
        public string EsAppName { get; set; }
        public string PtAppName { get; set; }
        public string FrAppName { get; set; }
        public string ZhHansAppName { get; set; }
        public string ZhHantAppName { get; set; }
    }

    /// <summary>
    /// Facebook app id, app name and client token, held as plain strings.
    /// </summary>
    public class FacebookSettings
    {
        public string AppId { get; set; }
        public string AppName { get; set; }
        public string ClientToken { get; set; }
    }

    public class ProductionAppSettingsProvider : IAppSettingsProvider
    {
        /// <summary>
        /// Returns whatever App.Settings holds at call time; nothing is cached or checked here.
        /// </summary>
        public AppSettings GetAppSettings()
        {
            return App.Settings;
        }
    }
}
