namespace Welrito.Mobile.AppSettings
{
    /// <summary>
    /// May throw exceptions
    /// </summary>
    public interface IAppSettingsProvider
    {
        /// <summary>
        /// Gets the AppSettings.
        /// </summary>
        /// <returns>The app settings.</returns>
        AppSettings GetAppSettings();
    }
}
