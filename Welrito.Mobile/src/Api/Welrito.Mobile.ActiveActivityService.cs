namespace Welrito.Mobile.Api
{
    /// <summary>
    /// Provides insights about the android activity state
    /// </summary>
    public interface IActiveActivityService
    {
        /// <summary>
        /// Only meaningful on Android, where an activity can be finishing.
        /// </summary>
        bool IsActivityFinishing { get; }
    }
}
