/*
 * Sizes this onboarding page's title image to the screen. After the base class reports a screen
 * size, it picks an offset, enlarges the overlay on large screens, sizes the image and pins it to
 * the layout origin.
 */
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingNotificationPage : OnboardingContentPageBase
    {
        public OnboardingNotificationPage(IDeviceOrientationService deviceOrientationService) : base(deviceOrientationService, NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }

        protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {
            base.OnScreenSizeAllocated(screenSize);

            // Default for screen sizes other than Large.
            int offset = 30;

            if (screenSize == DeviceScreenSize.Large)
            {
                offset = 56;
                Overlay.HeightRequest = 185;
            }

            // The doubled offset passed is 60 by default and 112 on Large screens.
            TitleImage.SetHeightBasedOnWidth(255, 366, Container, offset * 2);

            // Reads the width and height requests set on the line above, so it must run after it.
            AbsoluteLayout.SetLayoutBounds(TitleImage, new Xamarin.Forms.Rectangle(0, 0, TitleImage.WidthRequest, TitleImage.HeightRequest));
        }
    }
}
