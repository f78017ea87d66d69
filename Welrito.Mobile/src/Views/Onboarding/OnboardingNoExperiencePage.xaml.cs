/*
 * Lays out a portrait-locked onboarding page with a background image scaled to the page width and
 * a bottom container with rounded top corners. Its bottom padding is a screen-size margin plus the
 * bottom safe-area inset. Insets can arrive before or after the size-based padding is set, so each
 * update removes the old inset before adding the new one.
 */
using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Views.Base;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Rectangle = Xamarin.Forms.Rectangle;
using Xamarin.Forms.Shapes;

namespace Welrito.Mobile.Views.Onboarding
{
    public partial class OnboardingNoExperiencePage : PrismPageBase
    {
        /// <summary>
        /// Only the ratio of these two values is used, to keep the image's aspect ratio.
        /// </summary>
        private const double ImageWidth = 1560;
        private const double ImageHeight = 2320;

        private Thickness _safeArea;

        public OnboardingNoExperiencePage(IDeviceOrientationService deviceOrientationService) 
            : base ( LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
            deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);

            BottomContainer.SizeChanged += BottomContainerOnSizeChanged;
        }

        protected override void SafeDestroy()
        {
            base.SafeDestroy();

            BottomContainer.SizeChanged -= BottomContainerOnSizeChanged;
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Read before overwriting, so the inset already added to the bottom padding can be
            // removed.
            var previousBottom = _safeArea.Bottom;
            _safeArea = safeAreaInsets;
            this.Padding = new Thickness(0);
            var current = BottomContainer.Padding;
            // Example: bottom padding 54 with an old inset of 34 becomes 20 here, then 40 once a
            // new inset of 20 is added.
            RecalculateBottomContainer(new Thickness(current.Left, current.Top, current.Right, current.Bottom - previousBottom));

        }
        

        protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {


            double leftRightPadding;
            double verticalPadding;
            double topPadding;
            switch (screenSize)
            {
                case DeviceScreenSize.Small:
                    topPadding = Height * 0.05;
                    // The value named verticalPadding becomes the right padding, and topPadding
                    // becomes the bottom padding.
                    leftRightPadding = verticalPadding = Width * 0.10;
                    break;
                case DeviceScreenSize.Medium:
                    topPadding = Height * 0.05;
                    leftRightPadding = verticalPadding = Width * 0.10;
                    break;
                case DeviceScreenSize.Large:
                    topPadding = Height * 0.05;
                    leftRightPadding = verticalPadding = Width * 0.15;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(screenSize), screenSize, null);
            }


            var width = Width;
            BackgroundImage.WidthRequest = width;
            // Example: a width of 390 gives a height of 390 × 2320 / 1560 = 580.
            var height = width * (ImageHeight / ImageWidth);
            BackgroundImage.HeightRequest = height;
            AbsoluteLayout.SetLayoutBounds(BackgroundImage,new Rectangle(0, 0, width, height));

            RecalculateBottomContainer(new Thickness(leftRightPadding, 40, verticalPadding, topPadding));
        }

        private void BottomContainerOnSizeChanged(object sender, EventArgs e)
        {
            // Skips the clip while the container has no real height yet, such as before its first
            // layout.
            if (BottomContainer.Height < 1)
            {
                return;
            }

            // The clip is rebuilt on every resize so the rounded corners follow the current
            // bounds.
            BottomContainer.Clip = new RoundRectangleGeometry(new CornerRadius(10, 10, 0, 0), new Rect(0, 0, BottomContainer.Width, BottomContainer.Height));
        }

        /// <summary>
        /// This is needed, because the safe area is only available after the page was drawn, but we want to set the padding BEFORE drawing.
        /// </summary>
        private void RecalculateBottomContainer(Thickness padding)
        {
            // The bottom inset is added last, so the page's own padding can stay zero.
            BottomContainer.Padding = new Thickness(padding.Left,padding.Top,padding.Right, _safeArea.Bottom + padding.Bottom);
        }

        
    }
}
