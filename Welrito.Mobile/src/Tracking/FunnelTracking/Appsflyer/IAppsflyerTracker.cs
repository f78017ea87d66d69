/*
 * Logs AppsFlyer events by enum or free-form name with enum- or string-keyed nullable parameters,
 * and logs a user id in or out.
 */
namespace Welrito.Mobile.Tracking.FunnelTracking.Appsflyer
{
    public interface IAppsflyerTracker
    {
        void LogEvent(AppsflyerEventName eventName, IDictionary<AppsflyerEventParameter, object>? parameters);

        void LogEvent(AppsflyerEventName eventName, IDictionary<string, object>? parameters);

        void LogEvent(string eventName, IDictionary<string, object>? parameters);

        void Login(Guid userId);

        void Logout();
    }
}
