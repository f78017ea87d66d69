/*
 * Adds enum-typed Facebook event tracking to the string-based funnel tracker.
 */
namespace Welrito.Mobile.Tracking.FunnelTracking.Facebook
{
    public interface IFacebookTracker : IFunnelTracker
    {
        void TrackEvent(FacebookAppEvent facebookAppEvent, IDictionary<string, object>? eventProperties = null);
    }
}
