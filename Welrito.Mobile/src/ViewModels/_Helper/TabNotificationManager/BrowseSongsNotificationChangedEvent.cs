/*
 * Prism pub/sub event with a bool payload, published false when new-song notifications are hidden.
 */
using Prism.Events;

namespace Welrito.Mobile.ViewModels._Helper.TabNotificationManager
{
    public class BrowseSongsNotificationChangedEvent : PubSubEvent<bool>
    {
    }
}
