// Stands in for the Android part of Rg.Plugins.Popup (Rg.Plugins.Popup.Popup): Init at start and
// the hardware back button, which goes to the topmost popup before the activity.
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>Nothing has to be set up without a native screen; only the call is recorded.</summary>
        public static void Init(object context)
        {
            IsInitialized = true;
        }

        /// <summary>
        /// With a popup shown, it gets the back press and is removed unless its
        /// OnBackButtonPressed returns true; true is returned. Without one the handler runs and
        /// false is returned.
        /// </summary>
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var popupStack = PopupNavigation.Instance.PopupStack;
            if (popupStack.Count > 0)
            {
                var page = popupStack[popupStack.Count - 1];
                if (!page.SendBackButtonPressed())
                {
                    Device.BeginInvokeOnMainThread(async () => await PopupNavigation.Instance.RemovePageAsync(page));
                }

                return true;
            }

            backPressedHandler?.Invoke();
            return false;
        }
    }
}
