using Welrito.Mobile.Interfaces.InitializeRequiredServices;

namespace Welrito.Mobile
{
    /// <summary>
    /// Android asks no ad-tracking permission (only iOS has the prompt), so there is nothing to
    /// request.
    /// </summary>
    public class AdTrackingPermissionManager : InitializeRequiredServices, IAdTrackingPermissionManager
    {
        protected override void InternalInitialize()
        {
        }

        public void RequestPermissionFireAndForget()
        {
            EnsureInitialized();
        }
    }
}
