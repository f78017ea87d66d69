/*
 * Shared property key constants for behavior tracking events.
 */
namespace Welrito.Mobile.Tracking.BehaviorTracking.Amplitude
{
    public static class BehaviorTrackerKeys
    {
        public const string Component = "component";
    }
}
