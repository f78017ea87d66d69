/*
 * Feedback popup page that fits its editor to the allocated height, ignores safe-area insets,
 * tightens container padding on small screens and unlocks device orientation when left. Resizing
 * runs in OnSizeAllocated, gated by the IsSizeAllocated check on the cached _width and _height.
 */
using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Views.Base;
using Prism.Navigation;
using Welrito.Mobile.ViewModels.Feedback;

namespace Welrito.Mobile.Views.Feedback
{
    public partial class FeedbackMorePopupPage : PrismPopupPageBase, INavigatedAware
    {
        public FeedbackMorePopupPage(IDeviceOrientationService deviceOrientationService) : base(LogManager.GetCurrentClassLogger())
        {
            _deviceOrientationService = deviceOrientationService;

            InitializeComponent();
        }

        public override void OnSafeAreaInsetsSet(Microsoft.Maui.Thickness safeAreaInsets)
        {
            // Padding is always zero, whatever insets arrive.
            Padding = new(0);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (!this.IsSizeAllocated(_width, _height, 1))
            {
                return;
            }

            _width = width;
            _height = height;

            // The editor shrinks to leave 570 units for the rest of the popup, with a floor of 50:
            // for example, a height of 700 sets 130.
            if (height <= FeedbackEditor.HeightRequest + 570)
            {
                FeedbackEditor.HeightRequest = Math.Max(50, height - 570);
            }

            if (this.GetScreenSize() == SizeType.Small)
            {
                Container.Padding = new(24, 80);
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Releases the orientation lock when navigating away from the page.
            _deviceOrientationService.UnlockOrientation();
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }
    }
}
