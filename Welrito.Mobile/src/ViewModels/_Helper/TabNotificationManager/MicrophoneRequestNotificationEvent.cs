/*
 * Prism pub/sub event type whose subscribers receive a single bool value.
 */
using Prism.Events;

namespace Welrito.Mobile.ViewModels._Helper.TabNotificationManager
{
    public class MicrophoneRequestNotificationEvent : PubSubEvent<bool>
    {
    }
}
