/*
 * Callback for App Center push notifications, with foreground and user-tap flags.
 */
using Microsoft.AppCenter.Push;

namespace Welrito.Mobile
{
	public delegate void PushNotificationReceivedHandler(PushNotificationReceivedEventArgs eventArgs,
		bool receivedInForeground, bool userTappedOnNotification);
}
