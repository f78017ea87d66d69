namespace Welrito.Mobile.Helper.AppVersionChecker
{
    /// <summary>
    /// Both check methods share one convention: false means the app must be updated, true means it
    /// is up to date. SavePlatformVersionAsync keeps the version as a preference.
    /// </summary>
    public interface IAppVersionManager
    {
        /// <summary>
        /// Checks if the platform version of the app has changed (updated) and opens a web page if necessary
        /// for the user to go to the app store and update the app.
        /// </summary>
        /// <returns>False if the app has to be updated, True if the app is up to date.</returns>
        Task<bool> CheckAppVersionAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves the minimum required app version from the backend. If the internally stored
        /// app version is older than the retrieved app version, the method returns false.
        /// </summary>
        /// <returns>False if the app has to be updated, True if the app is up to date.</returns>
        Task<bool> IsAppVersionUpToDateAsync();

        /// <summary>
        /// Gets the version of the current platform and stores it as Preference.
        /// </summary>
        Task SavePlatformVersionAsync();
    }
}
