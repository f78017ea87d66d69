namespace Welrito.Mobile
{
    /// <summary>
    /// Provides gmt-offset
    /// </summary>
    public interface IUtcOffsetProvider
    {
        /// <summary>
        /// Provide the gmt offset on the current device
        /// </summary>
        int GetUtcOffsetInHours();
    }
}
