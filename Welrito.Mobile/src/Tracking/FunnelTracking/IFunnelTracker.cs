/*
 * Base tracker: one event name with an optional, nullable property dictionary.
 */
namespace Welrito.Mobile.Tracking.FunnelTracking
{
    public interface IFunnelTracker
    {
        void TrackEvent(string eventName, IDictionary<string, object>? eventProperties = null);
    }
}
