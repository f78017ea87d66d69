/*
 * Wraps a received notification's source, key/value properties, foreground flag and confidence.
 * The constructor also classifies the notification once into a payload type, so consumers can
 * branch on that type instead of inspecting keys themselves.
 */
using System.Collections.Generic;

namespace Welrito.Mobile.Notifications
{
    public class NotificationPayload
    {
        public NotificationSource NotificationSource { get; }
        public IDictionary<string, string> NotificationProperties { get; }
        public bool IsForegroundNotification { get; }
        public NotificationConfidence NotificationConfidence { get; }
        public NotificationPayloadType NotificationPayloadType { get; }

        public NotificationPayload(
            NotificationSource notificationSource, 
            IDictionary<string, string> notificationProperties, 
            bool isForegroundNotification,
            NotificationConfidence notificationConfidence)
        {
            NotificationSource = notificationSource;
            NotificationProperties = notificationProperties;
            IsForegroundNotification = isForegroundNotification;
            NotificationConfidence = notificationConfidence;
            // Keys are checked in priority order: any navigation-path key wins whatever its value,
            // so a payload with both keys becomes Navigation. Otherwise open-app-store must parse
            // as true: "True" or "true" gives OpenAppStore, while "yes" or "false" falls through
            // to Unknown. A null property dictionary throws here.
            if (NotificationProperties.ContainsKey("navigation-path"))
            {
                NotificationPayloadType = NotificationPayloadType.Navigation;
            }
            else if (NotificationProperties.TryGetValue("open-app-store", out var openAppStore) && bool.TryParse(openAppStore, out var toOpenAppStore) && toOpenAppStore)
            {
                NotificationPayloadType = NotificationPayloadType.OpenAppStore;                
            }
            else
            {
                NotificationPayloadType = NotificationPayloadType.Unknown;
            }
        }
    }
}
