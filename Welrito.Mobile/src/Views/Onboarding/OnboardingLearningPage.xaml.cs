/*
 * Code-behind for an onboarding page on OnboardingChoicePageBase, which gets the injected
 * orientation service and a logger named for this class, then loads its compiled XAML.
 */
using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Welrito.Mobile.Resources;
using Xamarin.Forms.Internals;
using Welrito.Mobile.ViewModels.Onboarding;
using Welrito.Mobile.Model.Onboarding;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingLearningPage : OnboardingChoicePageBase
    {
        public OnboardingLearningPage(IDeviceOrientationService deviceOrientationService)
            : base(deviceOrientationService, LogManager.GetCurrentClassLogger())
        {
            // Builds the XAML-defined controls; the base constructor has already run by this
            // point.
            InitializeComponent();
        }
    }
}
