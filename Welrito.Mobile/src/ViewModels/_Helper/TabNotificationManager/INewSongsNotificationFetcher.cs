/*
 * Declares a synchronous check for new songs and a call that hides their notifications.
 */
namespace Welrito.Mobile.ViewModels._Helper.TabNotificationManager
{
    public interface INewSongsNotificationFetcher
    {
        bool IsNewSongsExist();

        void HideNotifications();
    }
}
