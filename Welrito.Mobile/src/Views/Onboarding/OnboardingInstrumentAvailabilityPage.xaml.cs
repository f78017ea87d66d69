/*
 * Onboarding page that, once the base class reports the screen size, sizes a circular title
 * container and its image to one square side length, larger on large screens.
 */
#nullable enable

using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Enums;
using Welrito.Mobile.ViewModels.Onboarding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingInstrumentAvailabilityPage : OnboardingPageBase
    {
        public OnboardingInstrumentAvailabilityPage(IDeviceOrientationService deviceOrientationService) : base(
            deviceOrientationService,
            LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }

        protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {
            base.OnScreenSizeAllocated(screenSize);
            
            // The side is 250 for every screen size except Large, which gets 425.
            var size = 250;
            
            if (screenSize == DeviceScreenSize.Large)
            {
                size = 425;
            }

            TitleContainer.WidthRequest = size;
            TitleContainer.HeightRequest = size;
            // Half the side makes the square a circle; size / 2 is integer division, so 425 gives
            // a radius of 212, not 212.5.
            TitleContainer.CornerRadius = (float)(size / 2);

            TitleImage.HeightRequest = size;
            TitleImage.WidthRequest = size;
        }
    }
}
