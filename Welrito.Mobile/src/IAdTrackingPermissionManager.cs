using Welrito.Mobile.Interfaces.InitializeRequiredServices;

namespace Welrito.Mobile
{
    /// <summary>
    /// Accessor class for ad permissions
    /// </summary>
    public interface IAdTrackingPermissionManager : IHasInitialize, IEnsureInitialized
    {
        /// <summary>
        /// Requests the permission to track ads from the user.
        /// This function is fire and forget, because it is only possible to show a popup once
        /// </summary>
        void RequestPermissionFireAndForget();
    }
}
