/*
 * Holds the shared part of a behavior tracker. Initialize runs the subclass's Amplitude setup hook
 * and then records the instrument group as a user property. SetInstrument and SetReferrer add
 * further user properties through the same abstract AddUserProperties hook. SetUserId hands the id
 * to App Center and then to the subclass's Amplitude id hook. All event and revenue logging is
 * left to subclasses.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter;

namespace Welrito.Mobile.BehaviorTracking {
    public abstract class BehaviorTrackerBase : IBehaviorTracker {
        /// <summary>
        /// SetupAmplitude runs before the first AddUserProperties call. The instrument group value
        /// is null when App.Settings is null, because ?. yields null.
        /// </summary>
        public void Initialize() {
            SetupAmplitude();
            AddUserProperties(new Dictionary<string, object> {
                { "instrumentgroup", App.Settings?.InstrumentGroupInternalName }
            });
        }

        protected abstract void SetupAmplitude();

        protected abstract void AddUserProperties(IDictionary<string, object> userProperties);

        public void SetInstrument(Guid? currentInstrumentId, string currentInstrumentInternalName) {
            // Both keys go in one dictionary, and a null id or name is passed on as a null value.
            AddUserProperties(new Dictionary<string, object> {
                { "instrumentId", currentInstrumentId },
                { "instrument", currentInstrumentInternalName },
            });
        }

        public void SetReferrer(string referrer) {
            AddUserProperties(new Dictionary<string, object> {
                { "referrer",  referrer},
            });
        }

        public void SetUserId(string userId) {
            // App Center gets the id first, then the subclass hook.
            AppCenter.SetUserId(userId);
            SetAmplitudeUserId(userId);
        }

        protected abstract void SetAmplitudeUserId(string userId);
        public abstract void LogEvent(string eventType);
        public abstract void LogEvent(string eventType, IDictionary<string, object> eventProperties);
        public abstract void LogEvent(string eventType, IDictionary<string, object> eventProperties, bool outOfSession);
        public abstract void LogEvent(string eventType, IDictionary<string, object> eventProperties, IDictionary<string, object> groups);
        public abstract void LogEvent(string eventType, IDictionary<string, object> eventProperties, IDictionary<string, object> groups, bool outOfSession);
        public abstract void LogEvent(string eventType, IDictionary<string, object> eventProperties, IDictionary<string, object> groups, long timestamp, bool outOfSession);
        public abstract void LogRevenue(RevenueLogInfo revenueLogInfo);
    }
}
