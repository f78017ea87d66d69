/*
 * Initializable behavior analytics contract: it logs events, sets the user asynchronously, sets
 * the instrument, a referrer and user properties, records revenue and logs out.
 */
using Welrito.Mobile.Interfaces.InitializeRequiredServices;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Tracking.BehaviorTracking.Amplitude
{
    public interface IBehaviorTracker : IHasInitialize
    {
        /// <summary>
        /// Eight LogEvent overloads build up from the event type alone through sender name,
        /// properties, groups, a long timestamp and an out-of-session flag; property and group
        /// dictionaries are nullable.
        /// </summary>
        void LogEvent(string eventType);
        void LogEvent(string senderName, string eventType);
        void LogEvent(string eventType, IDictionary<string, object>? eventProperties);
        void LogEvent(string senderName, string eventType, IDictionary<string, object>? eventProperties);
        void LogEvent(string eventType, IDictionary<string, object>? eventProperties, bool outOfSession);
        void LogEvent(string eventType, IDictionary<string, object>? eventProperties, IDictionary<string, object>? groups);
        void LogEvent(string eventType, IDictionary<string, object>? eventProperties, IDictionary<string, object>? groups, bool outOfSession);
        void LogEvent(string eventType, IDictionary<string, object>? eventProperties, IDictionary<string, object>? groups, long timestamp, bool outOfSession);

        Task SetUserAsync(User user);
        /// <summary>
        /// Only the instrument group internal name is required; the instrument id and internal name
        /// default to null.
        /// </summary>
        void SetInstrument(string currentInstrumentGroupInternalName, Guid? currentInstrumentId = null, string? currentInstrumentInternalName = null);

        void SetReferrer(string referrer);
        void LogRevenue(RevenueLogInfo revenueLogInfo);

        /// <summary>
        /// Sets the user properties according to the key value pair.
        /// </summary>
        void SetUserProperties(IDictionary<string, object> userProperties);

        /// <summary>
        /// Sets a single user property according to the key value pair.
        /// </summary>
        void SetUserProperty(string key, object value);
        void Logout();
    }
}
