/*
 * Runs a two-step page with an email panel and a newsletter panel, both stretched to the page
 * height and padded by the safe area. Tapping the email button hides the email panel only when the
 * bound FacebookLoginPageViewModel reports a valid email; any other binding context is logged as
 * fatal.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Welrito.Mobile.Effects;
using Welrito.Mobile.ViewModels.Onboarding;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FacebookLoginPage : PrismPageBase
    {
        public FacebookLoginPage() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            RegisterSkiaComponent(EmailNextButton);
            RegisterSkiaComponent(NewsLetterContentView);

            // The tap runs an async void handler, so callers never await it.
            CustomEmailButtonRecognizer.Command = new Command(NextButtonClicked);
        }

        private async void NextButtonClicked()
        {
            if (BindingContext is FacebookLoginPageViewModel facebookLoginPageViewModel)
            {
                if (facebookLoginPageViewModel.ValidEmail)
                {
                    // ConfigureAwait(true) resumes on the UI thread, so IsVisible is set there
                    // after the 250 ms fade.
                    await EmailWrapper.FadeTo(0, 250).ConfigureAwait(true);

                    EmailWrapper.IsVisible = false;
                    Track(nameof(NextButtonClicked));
                }
            }
            else
            {
                Logger.Fatal(new InvalidFacebookLoginPageBindingContextTypeException(
                    $"{nameof(FacebookLoginPage)} Bindingcontext is not of type  {nameof(FacebookLoginPageViewModel)}"),
                    $"{nameof(FacebookLoginPage)} Bindingcontext is not of type  {nameof(FacebookLoginPageViewModel)}");
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            EmailWrapper.HeightRequest = height;
            NewsLetterContentView.HeightRequest = height;

            // Each resize refocuses the entry until the email panel is hidden.
            if (EmailWrapper.IsVisible)
            {
                EmailEntry.Focus();
            }
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            EmailWrapper.Padding = safeAreaInsets;
            NewsLetterGrid.Padding = safeAreaInsets;
        }
    }
}
