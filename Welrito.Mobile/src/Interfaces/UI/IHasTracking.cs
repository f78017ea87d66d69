/*
 * Exposes a behavior tracker so callers can log events through the implementer.
 */
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.Interfaces.UI
{
    public interface IHasTracking
    {
        IBehaviorTracker BehaviorTracker { get; }
    }
}
