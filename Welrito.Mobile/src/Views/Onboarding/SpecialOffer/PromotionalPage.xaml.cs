/*
 * Lays out a promotional onboarding page: padding follows the device safe area, and the cover
 * image margins and title font size adapt to the reported screen size.
 */
using System;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Theming;

namespace Welrito.Mobile.Views.Onboarding.SpecialOffer
{
    public partial class PromotionalPage
    {
        public PromotionalPage() : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
        }

        public override void OnSafeAreaInsetsSet(Xamarin.Forms.Thickness safeAreaInsets)
        {
            // The top inset is capped at 50 (59 becomes 50), while the bottom inset passes through
            // unchanged.
            Padding = new Xamarin.Forms.Thickness(0, Math.Min(safeAreaInsets.Top, 50), 0, safeAreaInsets.Bottom);
        }

        protected override void OnScreenSizeAllocated(Enums.DeviceScreenSize screenSize)
        {
            var horizontalMargin = 43d;

            if (screenSize == Enums.DeviceScreenSize.Large)
            {
                // On large screens the margin becomes 20% of the width, so a width of 1000 gives
                // 200, and the image gets 100 on each side.
                horizontalMargin = Width * 0.2;
                
                CoverImage.Margin = new Xamarin.Forms.Thickness(horizontalMargin / 2, 0);
            }
            
            // Runs for every screen size, with a margin of 43 unless the screen is large.
            CoverImage.SetHeightBasedOnWidth(350, 358, Container, horizontalMargin);
            
            if(screenSize == Enums.DeviceScreenSize.Small)
            {
                TitleLabel.FontSize = Prism.PrismApplicationBase.Current.Resources.GetResource<double>("FontSizeHero3");
            }
        }
    }
}
