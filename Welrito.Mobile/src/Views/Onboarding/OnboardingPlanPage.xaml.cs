using NLog;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.Api.DeviceOrientationService;

namespace Welrito.Mobile.Views.Onboarding
{
    /// <summary>
    /// The practice-plan step: title, question and the continue button that hands over to the
    /// paywall the onboarding navigator picks (OnboardingPlanPageViewModel).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingPlanPage
    {
        public OnboardingPlanPage(IDeviceOrientationService deviceOrientationService)
            : base(deviceOrientationService, LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }
    }
}
