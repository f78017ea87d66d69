/*
 * Tells callers whether the app runs against production, as set in the app settings.
 */
using Welrito.Common;

namespace Welrito.Mobile.AppSettings
{
    /// <summary>
    /// The environment the app settings name.
    /// </summary>
    public class EnvironmentProvider : IEnvironmentProvider
    {
        private readonly IAppSettingsProvider _appSettingsProvider;

        public EnvironmentProvider(IAppSettingsProvider appSettingsProvider)
        {
            _appSettingsProvider = appSettingsProvider;
        }

        /// <summary>
        /// The settings are read again on every call; no result is kept in this class.
        /// </summary>
        public bool IsProductionEnvironment() => _appSettingsProvider.GetAppSettings().IsProduction;
    }
}
