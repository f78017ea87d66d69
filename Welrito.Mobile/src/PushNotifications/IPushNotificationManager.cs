/*
 * Requests permission and registers for push, optionally provisionally, reads the permission
 * status, and updates or refreshes the registration, both of which return a string.
 */
using Welrito.Mobile.Enums;

namespace Welrito.Mobile.PushNotifications
{
    public interface IPushNotificationManager
    {
        public const string PushNotificationStatusKey = "NotificationStatus";

        Task<bool> RequestAndRegisterAsync(bool registerProvisionally);

        Task<PushNotificationStatus> GetPermissionStatusAsync(CancellationToken cancellationToken = default);

        Task<string> UpdateRegistrationIdAsync(string deviceTokenStr, CancellationToken cancellationToken);

        Task<string> RefreshRegistrationAsync(CancellationToken cancellationToken);
    }
}
