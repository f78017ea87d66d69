/*
 * Shows a toast message in a popup and closes it after about two seconds. A one-second repeating
 * timer skips its first tick using a captured flag, then removes the page on the second tick and
 * stops.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Welrito.Mobile.Views.Base;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.CustomControls.Toast
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToastDroid7PopupPage : PrismPopupPageBase
    {
        public ToastDroid7PopupPage(string message) : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
            ToastLabel.Text = message;

            bool initialRun = true;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (!initialRun)
                {
                    // Removal is attempted only if the page is still on the popup stack, for
                    // example if it has not already been dismissed; either way, returning false
                    // stops the timer.
                    if (PopupNavigation.Instance.PopupStack.Contains(this))
                    {
                        PopupNavigation.Instance.RemovePageAsync(this);
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    initialRun = false;
                    return true;
                }
            });
        }
    }
}
