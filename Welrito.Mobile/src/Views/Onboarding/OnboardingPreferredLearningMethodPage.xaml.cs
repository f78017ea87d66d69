/*
 * Onboarding page for picking a preferred learning method; the choice-page base receives the
 * orientation service and a logger named for this class.
 */
using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingPreferredLearningMethodPage : OnboardingChoicePageBase
    {
        public OnboardingPreferredLearningMethodPage(IDeviceOrientationService deviceOrientationService) : base(deviceOrientationService, LogManager.GetCurrentClassLogger())
        {
            // Builds the page's compiled XAML controls.
            InitializeComponent();
        }
    }
}
