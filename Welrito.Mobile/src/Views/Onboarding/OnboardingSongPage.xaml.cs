/*
 * Builds an onboarding page from compiled XAML, handing the choice-page base an injected
 * orientation service and an NLog logger named after this class.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NLog;

using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Model.Onboarding;
using Welrito.Mobile.ViewModels.Onboarding;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingSongPage : OnboardingChoicePageBase
    {
        public OnboardingSongPage(IDeviceOrientationService deviceOrientationService)
            : base(deviceOrientationService, LogManager.GetCurrentClassLogger())
        {
            // Loads the XAML-defined layout, which runs only after the base constructor has
            // finished.
            InitializeComponent();
        }
    }
}
