/*
 * Builds a violin tuner page with a header bound to HelpCommand and a ViolinTuner, bound to
 * InitCommand and DrawLineCommand, inside a scroll view. Lifecycle overrides stop the tuner's
 * pulse animation when the page disappears or the app sleeps, and destroy the tuner during page
 * teardown.
 */
using NLog;
using Welrito.Mobile.CustomControls.Tuner;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Violin
{
    public class ViolinTunerPage : PrismPageWithNavigationHeaderBase
    {
        private readonly ViolinTuner _tuner;

        public ViolinTunerPage() : base(LogManager.GetCurrentClassLogger())
        {
            var header = new ViolinTunerHeader();
            header.SetBinding(ViolinTunerHeader.HelpCommandProperty, "HelpCommand");
            Header = header;

            // tuner
            _tuner = new ViolinTuner
            {
                VerticalOptions = LayoutOptions.Fill,
            };

            // String paths resolve against the inherited BindingContext, so these commands depend
            // on the page's binding context.
            _tuner.SetBinding(ViolinTuner.InitializeCommandProperty, "InitCommand");
            _tuner.SetBinding(ViolinTuner.DrawLineCommandProperty, "DrawLineCommand");

            Content = new ScrollView
            {
                Content = _tuner,
            };
        }

        protected override void SafeOnDisappearing()
        {
            _tuner.CancelPulseAnimation();
        }

        protected override void SafeOnSleep()
        {
            _tuner.CancelPulseAnimation();
        }

        protected override void SafeDestroy()
        {
            base.SafeDestroy();

            // Runs after the base teardown, so the tuner is destroyed last.
            _tuner.Destroy();
        }
    }
}
