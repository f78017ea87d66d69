namespace Welrito.Mobile.Interfaces
{
    /// <summary>
    /// The link is passed as a plain string rather than as a Uri instance.
    /// </summary>
    public interface IShareService
    {
        /// <summary>
        /// Display the native share service for the current platform.
        /// </summary>
        /// <param name="text">Text which should be forwarded.</param>
        /// <param name="uri">Link which should be forwarded.</param>
        /// <returns>Awaitable task for this async share operation.</returns>
        Task<bool> ShareAsync(string text, string uri);
    }
}
