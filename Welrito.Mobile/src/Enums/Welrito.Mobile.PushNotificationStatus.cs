/*
 * Possible push notification states: on, off, provisional or unknown.
 */
namespace Welrito.Mobile.Enums
{
    public enum PushNotificationStatus
    {
        On,
        Off,
        Provisional,
        Unknown
    }
}
