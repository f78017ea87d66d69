/*
 * Shows a toast message as a popup page pushed onto the popup navigation stack; the returned task
 * is that push.
 */
using Rg.Plugins.Popup.Contracts;
using Welrito.Mobile.CustomControls.Toast;
using System.Threading.Tasks;

namespace Welrito.Mobile.Droid.Impl.UI
{
    public class ToastMessengerForAndroid7 : IToastMessengerForAndroid7
    {
        private readonly IPopupNavigation _popupNavigation;

        public ToastMessengerForAndroid7(IPopupNavigation popupNavigation)
        {
            _popupNavigation = popupNavigation;
        }

        public Task ShowToastAsync(string message)
        {
            return _popupNavigation.PushAsync(new ToastDroid7PopupPage(message));
        }
    }
}
