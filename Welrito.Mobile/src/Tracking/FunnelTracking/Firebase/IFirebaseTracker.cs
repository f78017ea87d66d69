/*
 * Extends funnel tracking with a user id and string user properties.
 */
namespace Welrito.Mobile.Tracking.FunnelTracking.Firebase
{
    public interface IFirebaseTracker : IFunnelTracker
    {
        void SetUserId(string userId);
        void SetUserProperty(string key, string value);
    }
}
