/*
 * Funnel tracker that hands each step to the behavior tracker. The base class gets this class's
 * NLog logger and the graceful executor. Of the two overrides, initialization does nothing, and
 * tracking passes the event name and optional properties unchanged to IBehaviorTracker.LogEvent.
 */
using NLog;
using Welrito.Common.GracefulExecution;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.Tracking.FunnelTracking
{
    /// <summary>
    /// Records funnel steps as behavior events.
    /// </summary>
    public class FunnelTracker : AbstractFunnelTracker
    {
        private readonly IBehaviorTracker _behaviorTracker;

        public FunnelTracker(IGracefulExecutor gracefulExecutor, IBehaviorTracker behaviorTracker)
            : base(LogManager.GetCurrentClassLogger(), gracefulExecutor)
        {
            _behaviorTracker = behaviorTracker;
        }

        protected override void InternalInitialize()
        {
        }

        protected override void InternalTrack(string eventName, IDictionary<string, object> eventProperties = null)
        {
            _behaviorTracker.LogEvent(eventName, eventProperties);
        }
    }
}
