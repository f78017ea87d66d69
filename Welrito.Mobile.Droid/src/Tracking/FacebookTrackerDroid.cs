using System.Collections.Generic;
using NLog;
using Welrito.Mobile.Tracking.FunnelTracking.Facebook;

namespace Welrito.Mobile.Droid.Tracking
{
    /// <summary>
    /// Funnel tracking for Facebook app events. No Facebook app-events library is part of this
    /// build, so events are kept in the log only; typed events go under the enum's name.
    /// </summary>
    public class FacebookTrackerDroid : IFacebookTracker
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public void TrackEvent(string eventName, IDictionary<string, object> eventProperties = null)
        {
            Logger.Debug("facebook event {0} ({1} properties)", eventName, eventProperties?.Count ?? 0);
        }

        public void TrackEvent(FacebookAppEvent facebookAppEvent, IDictionary<string, object> eventProperties = null)
        {
            TrackEvent(facebookAppEvent.ToString(), eventProperties);
        }
    }
}
