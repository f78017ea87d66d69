using System;
using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Views.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleSubscriptionPage : PrismPageBase
    {
        private readonly IDeviceOrientationService _deviceOrientationService;

        public SimpleSubscriptionPage(IDeviceOrientationService deviceOrientationService) : base(LogManager.GetCurrentClassLogger())
        {
            _deviceOrientationService = deviceOrientationService;
            InitializeComponent();
        }

        protected override void SafeOnAppearing()
        {
            // Paired with the unlock on disappearing, so orientation stays locked only while this
            // page is shown.
            _deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);
        }

        protected override void SafeOnDisappearing()
        {
            _deviceOrientationService.UnlockOrientation();
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Because we are using Grid_Main as container for the ScrollView,
            // every padding on Grid_Main would propagate to ScrollView, which messes up the Horizontal scrolling
            // Therefore we add the unsafe bottom padding directly on the page.
            Padding = new Thickness(0, 0, 0, safeAreaInsets.Bottom);
        }

        protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {
            // Any size outside the three known ones throws rather than falling back to a height.
            double imageHeight = screenSize switch
            {
                DeviceScreenSize.Small => 224,
                DeviceScreenSize.Medium => 300,
                DeviceScreenSize.Large => 583,
                _ => throw new ArgumentOutOfRangeException()
            };

            // We want to set the container to full size of the image,
            // so that it gets scrolled but the image content is only its top half,
            // resulting in a progressive blur at the bottom of the image.
            CoverImage.SetHeightBasedOnWidth(393, 300, this);
            ImageOverlayContainer.HeightRequest = imageHeight;
            // The overlay covers only the top half of the container, e.g. Medium gives a 300
            // container and a 150 overlay.
            ImageOverlay.HeightRequest = imageHeight / 2;
        }

        private void BottomView_OnSizeChanged(object sender, EventArgs e)
        {
            // Before the first layout pass the height is not positive, so those events are skipped
            // and the last real padding is kept instead of being reset to zero.
            if (BottomView.Height <= 0)
            {
                return;
            }

            // Bottom padding equal to the bottom view's height lets the last scrolled content move
            // clear of the bottom view.
            ScrollView.Padding = new Thickness(0, 0, 0, BottomView.Height);
        }
    }
}
