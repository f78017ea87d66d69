/*
 * Sizes an onboarding page that is locked to portrait, placing the title and continue button by
 * fractions of the page size and pushing content clear of the device's safe-area insets.
 * Screen-size changes and inset changes both set the button margin through
 * RecalculateBottomLayout, which adds the stored bottom inset to a base margin.
 */
using System;
using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Views.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingGreatChoicePage : PrismPageBase
    {
        /// <summary>
        /// Last safe-area insets received. Its Bottom is added to the button margin and taken out
        /// again before a new inset is stored, so insets never pile up.
        /// </summary>
        private Thickness _safeArea;

        public OnboardingGreatChoicePage(IDeviceOrientationService deviceOrientationService) : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);
        }


        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            var current = ContinueButton.Margin;
            // Must read _safeArea before the next line overwrites it: a bottom margin of 74 with
            // an old inset of 34 gives a base of 40, and a new inset of 20 then gives 60.
            var baseMargin = new Thickness(current.Left, current.Top, current.Right, current.Bottom - _safeArea.Bottom);
            _safeArea = safeAreaInsets;

            // Only the top inset becomes page padding; the bottom inset goes on the button
            // instead.
            Padding = new Thickness(0, safeAreaInsets.Top, 0, 0);
            // Reuses the button's current margin with any earlier inset taken out, so only the
            // new inset is added.
            RecalculateBottomLayout(baseMargin);
        }

        protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {
            double margin;
            double bottom;
            double right;
            double left;
            // Small and Medium give the same values. For Large on an 800×400 page: title top
            // margin 160, button bottom 40, sides 60.
            switch (screenSize)
            {
                case DeviceScreenSize.Small:
                    margin = bottom = 0.05 * Height;
                    left = right = 0.1 * Width;
                    break;
                case DeviceScreenSize.Medium:
                    margin = bottom = 0.05 * Height;
                    left = right = 0.1 * Width;
                    break;
                case DeviceScreenSize.Large:
                    margin = 0.2 * Height;
                    bottom = 0.05 * Height;
                    left = right = 0.15 * Width;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(screenSize), screenSize, null);
            }

            TitleLabel.Margin = new Thickness(left, margin, right, 0);
            RecalculateBottomLayout(new Thickness(left, 0, right, bottom));

            TitleImage.SetHeightBasedOnWidth(1560.0, 2204.0, this);
        }

        private void RecalculateBottomLayout(Thickness margin)
        {
            // Only the bottom edge gets the inset added; left, top and right are used as given.
            ContinueButton.Margin = new Thickness(margin.Left, margin.Top, margin.Right, margin.Bottom + _safeArea.Bottom);
        }
    }
}
