/*
 * Builds a violin tuner screen in code, binding the header's help command and the tuner's
 * initialize and draw-line commands by name to the page's binding context. The tuner's pulse
 * animation is cancelled when the page disappears or the app sleeps, and the tuner is destroyed
 * along with the page.
 */
using NLog;
using Welrito.Mobile.CustomControls.Tuner;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Violin
{
    public class ViolinTunerExplanationPage : PrismPageWithNavigationHeaderBase
    {
        private readonly ViolinTuner _tuner;

        public ViolinTunerExplanationPage() : base(LogManager.GetCurrentClassLogger())
        {
            var violinTunerHeader = new ViolinTunerHeader();
            // These string paths are resolved on the binding context at runtime, so renaming a
            // view model command breaks the binding without a compile error.
            violinTunerHeader.SetBinding(ViolinTunerHeader.HelpCommandProperty, "HelpCommand");
            Header = violinTunerHeader;
            _tuner = new ViolinTuner {VerticalOptions = LayoutOptions.Fill};
            _tuner.SetBinding(ViolinTuner.InitializeCommandProperty, "InitCommand");
            _tuner.SetBinding(ViolinTuner.DrawLineCommandProperty, "DrawLineCommand");
            Content = new ScrollView {Content = _tuner};
        }

        protected override void SafeOnDisappearing() => _tuner.CancelPulseAnimation();

        protected override void SafeOnSleep() => _tuner.CancelPulseAnimation();

        protected override void SafeDestroy()
        {
            base.SafeDestroy();
            _tuner.Destroy();
        }
    }
}
