/*
 * Builds a XAML-compiled onboarding choice page, handing its base class the injected orientation
 * service and a logger named after this class.
 */
using Welrito.Mobile.Api.DeviceOrientationService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingInstrumentTypePage : OnboardingChoicePageBase
    {
        public OnboardingInstrumentTypePage(IDeviceOrientationService deviceOrientationService) 
            : base(deviceOrientationService, NLog.LogManager.GetCurrentClassLogger())
        {
            // Loads the compiled XAML, after the base constructor has already run.
            InitializeComponent();
        }
    }
}
