/*
 * Code-behind for the onboarding special-offer page that adapts it to the device: it pads the
 * bottom by the safe-area inset, shrinks the discount text on small screens, and unlocks screen
 * orientation when the page disappears.
 */
using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Theming;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Onboarding.SpecialOffer
{
    public partial class OnboardingSpecialOfferPage : PrismPageBase
    {
        private readonly IDeviceOrientationService _deviceOrientationService;

        public OnboardingSpecialOfferPage(IDeviceOrientationService deviceOrientationService) : base(LogManager.GetCurrentClassLogger())
        {
            _deviceOrientationService = deviceOrientationService;
            InitializeComponent();
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Only the bottom inset is applied; top, left and right padding are reset to zero.
            Padding = new Thickness(0, 0, 0, safeAreaInsets.Bottom);
        }

        protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {
            // Any other screen size keeps the discount label's font size from the XAML.
            if (screenSize == DeviceScreenSize.Small)
            {
                DiscountLabel.FontSize = Application.Current.Resources.GetResource<double>("FontSizeHero2");
            }
        }

        protected override void SafeOnDisappearing()
        {
            base.SafeOnDisappearing();

            // Runs after the base handler, so leaving this page frees the orientation for whatever
            // page follows.
            _deviceOrientationService.UnlockOrientation();
        }
    }
}
