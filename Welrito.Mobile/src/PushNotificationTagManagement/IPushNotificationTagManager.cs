/*
 * Adds a push notification tag named after an instrument group.
 */
namespace Welrito.Mobile.PushNotificationTagManagement
{
    public interface IPushNotificationTagManager
    {
        Task AddInstrumentGroupTagAsync(string instrumentGroupInternalName);
    }
}
