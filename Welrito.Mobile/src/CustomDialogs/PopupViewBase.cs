/*
 * Shows a view as a modal popup and waits for its view model to report a result. ShowAsync wraps
 * the view in a popup page, pushes it, awaits the view model's AsyncAction, and pops the page once
 * that task completes.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomDialogs
{
    [Obsolete("PopupViewBase")]
    public abstract class PopupViewBase<VIEWMODEL, RESULT> : ContentView where VIEWMODEL : PopupBaseViewModel<RESULT>, new()
    {
        public Color? PopupBackgroundColor { get; set; }

        public VIEWMODEL ViewModel { get; } = new VIEWMODEL();

        protected PopupViewBase()
        {
            BindingContext = ViewModel;
        }

        public async Task<RESULT> ShowAsync()
        {
            var popup = new ViewHoldingDialogPopup(this)
            {
                BackgroundColor = PopupBackgroundColor ?? new Color(0, 0, 0, 0.4)
            };
            await PopupNavigation.Instance.PushAsync(popup, false);
            // This waits until the view model calls SetResult; if it never does, the popup stays
            // open and this task never finishes.
            var result = await ViewModel.AsyncAction;
            await PopupNavigation.Instance.PopAsync(false);
            return result;
        }
    }

    class ViewHoldingDialogPopup : PopupPage
    {
        public ViewHoldingDialogPopup(View contentBody)
        {
            Content = contentBody;
        }

        protected override bool OnBackButtonPressed()
        {
            return true; // Prevent back button pressing otherwise we get a nasty crash
        }

        protected override bool OnBackgroundClicked()
        {
            return false; // True to allow for background click to close
        }
    }
}
