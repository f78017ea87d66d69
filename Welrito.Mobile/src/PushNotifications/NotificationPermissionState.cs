/*
 * Possible states of the user's push notification permission.
 */
namespace Welrito.Mobile.PushNotifications
{
    public enum NotificationPermissionState
    {
        Granted,
        Denied,
        NotYetDecided
    }
}
