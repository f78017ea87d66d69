/*
 * Lays out a subscription offer page by padding its bottom by the safe-area inset and setting
 * margins as fractions of the page's width and height, with a larger title gap on large screens;
 * it locks portrait orientation on appearing and unlocks it on disappearing.
 */
using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Logger = NLog.Logger;

namespace Welrito.Mobile.Views.Subscription
{
    public partial class OfferSubscriptionPage : Base.PrismPageBase
    {
        private readonly IDeviceOrientationService _deviceOrientationService;

        public OfferSubscriptionPage(IDeviceOrientationService deviceOrientationService) : base(LogManager.GetCurrentClassLogger())
        {
            _deviceOrientationService = deviceOrientationService;
            InitializeComponent();
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Only the bottom inset is applied; the other sides are set to zero.
            Padding = new Thickness(0, 0, 0, safeAreaInsets.Bottom);
        }

        protected override void OnScreenSizeAllocated(Enums.DeviceScreenSize screenSize)
        {
            // On a page 400 units wide, each margin is 40.
            double videoMargin = 0.1 * Width;
            double titleTopMargin = 0.1 * Height;

            if (screenSize == Enums.DeviceScreenSize.Large)
            {
                // On an 800-unit-tall large screen, the title sits 160 down instead of 80.
                titleTopMargin = 0.2 * Height;
            }

            CloseButton.Margin = new Thickness(videoMargin);
            TitleContainer.Margin = new Thickness(videoMargin, titleTopMargin, videoMargin, 0);
            BottomContainer.Margin = new Thickness(videoMargin, 0);
        }

        protected override void SafeOnAppearing()
        {
            _deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);
        }

        protected override void SafeOnDisappearing()
        {
            // Undoes the portrait lock set in SafeOnAppearing.
            _deviceOrientationService.UnlockOrientation();
        }
    }
}
