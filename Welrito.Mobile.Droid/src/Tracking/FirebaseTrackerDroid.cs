using System.Collections.Generic;
using NLog;
using Welrito.Mobile.Tracking.FunnelTracking.Firebase;

namespace Welrito.Mobile.Droid.Tracking
{
    /// <summary>
    /// Funnel tracking for Firebase Analytics. No Firebase Analytics library is part of this
    /// build, so events, the user id and user properties are kept in the log only.
    /// </summary>
    public class FirebaseTrackerDroid : IFirebaseTracker
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly Dictionary<string, string> _userProperties = new Dictionary<string, string>();
        private string _userId;

        public void TrackEvent(string eventName, IDictionary<string, object> eventProperties = null)
        {
            Logger.Debug("firebase event {0} for user {1} ({2} properties)", eventName, _userId, eventProperties?.Count ?? 0);
        }

        public void SetUserId(string userId)
        {
            _userId = userId;
        }

        public void SetUserProperty(string key, string value)
        {
            _userProperties[key] = value;
        }
    }
}
