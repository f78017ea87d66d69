/*
 * Hosts the violin tuner screen. It switches the microphone image between landscape and portrait
 * visual states as the view resizes, and pads for safe-area insets. It forwards disappearing,
 * sleep and destroy events to the embedded Tuner control.
 */
using Prism.Navigation;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Interfaces.UI;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Tuner
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TunerViolinView : Base.PrismTabContentViewWithNavigationHeaderBase, IDestructible, ILazyViewLifecycleAware
    {
        public TunerViolinView()
        {
            InitializeComponent();
            SizeChanged += TunerView_SizeChanged;
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Inside a tab page, the bottom inset is set to zero and the other three insets are
            // kept; otherwise the base class handles the insets.
            if (BindingContext is ViewModels.TabbedPage.Tuner.TunerViolinViewModel viewModel && viewModel.IsChildOfTabPage)
            {
                Padding = new Thickness(safeAreaInsets.Left, safeAreaInsets.Top, safeAreaInsets.Right, 0);
            }
            else
            {
                base.OnSafeAreaInsetsSet(safeAreaInsets);

            }
        }

        private void TunerView_SizeChanged(object sender, EventArgs e)
        {
            // Equal width and height counts as Portrait.
            var state = Width > Height ? "Landscape" : "Portrait";
            VisualStateManager.GoToState(MicImage, state);
        }

        public void Destroy()
        {
            this.Tuner.Destroy();
            // Unhooks the handler subscribed in the constructor, so resizing after Destroy no
            // longer changes visual states.
            SizeChanged -= TunerView_SizeChanged;
        }

        public void OnAppearing()
        {

        }

        public void OnDisappearing()
        {
            this.Tuner.CancelPulseAnimation();
        }

        public override void OnSleepActive()
        {
            // The pulse animation is cancelled on sleep as well as on disappearing.
            this.Tuner.CancelPulseAnimation();
        }
    }
}
