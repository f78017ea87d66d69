/*
 * Builds the onboarding hint page from its compiled XAML and hands the orientation service and a
 * class logger to the base page; the title image is resized on each screen size allocation.
 */
using NLog;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Extensions;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingHintPage
    {
        public OnboardingHintPage(IDeviceOrientationService deviceOrientationService)
            : base(deviceOrientationService, LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }


        protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {
            base.OnScreenSizeAllocated(screenSize);
            // Runs on every allocation, so the title image's height is recomputed from its width,
            // using the fixed 1218 and 652 values, whenever the screen size changes.
            TitleImage.SetHeightBasedOnWidth(1218, 652, Container);
        }
    }
}
