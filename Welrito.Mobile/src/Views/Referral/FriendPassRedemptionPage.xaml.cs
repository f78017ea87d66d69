/*
 * Code-behind for a portrait-locked page that sizes its margins from the page size and keeps the
 * scrollable content clear of a bottom container. The constructor subscribes to the bottom
 * container's size changes. Each real change pads the bottom of the scroll view by that height
 * plus 10, so the content can scroll out from under the container. SafeDestroy removes that
 * handler. SafeOnAppearing locks the orientation to portrait and SafeOnDisappearing unlocks it.
 */
using Prism.Ioc;
using System;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Api.DeviceOrientationService;
using Xamarin.Forms;
using xEssentials = Xamarin.Essentials;
using DeviceDisplay = Xamarin.Essentials.DeviceDisplay;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.Enums;

namespace Welrito.Mobile.Views.Referral
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FriendPassRedemptionPage : PrismPageBase
    {
        private readonly IDeviceOrientationService _deviceOrientationService;
        /// <summary>
        /// Last height applied to the scroll padding, kept so repeated size events can be ignored;
        /// it starts at 0.
        /// </summary>
        private double _bottomContainerHeight;

        public FriendPassRedemptionPage(IDeviceOrientationService deviceOrientationService) : base(NLog.LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            _deviceOrientationService = deviceOrientationService;

            BottomContainer.SizeChanged += BottomContainerOnSizeChanged;
        }

        private void BottomContainerOnSizeChanged(object sender, EventArgs e)
        {
            // Heights under 1 are skipped because the container is not laid out yet, and changes
            // under 1 unit are skipped as well; for example, 120.0 to 120.4 is ignored.
            if (BottomContainer.Height < 1
                || Math.Abs(_bottomContainerHeight - BottomContainer.Height) < 1.0)
            {
                return;
            }
            _bottomContainerHeight = BottomContainer.Height;
            // For example, a container height of 120 gives a bottom padding of 130.
            ContentScrollView.Padding = new Thickness(0.0, 0.0, 0.0, _bottomContainerHeight + 10);
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // On tablets the insets are ignored and the page padding is zeroed instead of
                // passed to the base.
                Padding = new Thickness(0.0);
            }
            else
            {
                base.OnSafeAreaInsetsSet(safeAreaInsets);
            }
        }

        protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {
            // On a page 400 wide, the side margins are 40.
            var widthPadding = .1 * Width;
            var heightPadding = .1 * Height;

            if (screenSize == DeviceScreenSize.Large)
            {
                ContentContainer.RowSpacing = 80;
                // Large screens get a top margin of 20% of the height, and the card and its image
                // grow by 40%; these multiply the current size requests rather than set fixed
                // values.
                heightPadding = .2 * Height;

                CardFrame.HeightRequest *= 1.4;
                CardFrame.WidthRequest *= 1.4;
                CardImage.HeightRequest *= 1.4;
                CardImage.WidthRequest *= 1.4;
            }

            // The bottom button keeps a gap of 5% of the page height below it.
            var bottomHeight = 0.05 * Height;
            CloseButton.Margin = new Thickness(widthPadding);
            TitleContainer.Margin = new Thickness(widthPadding, heightPadding, widthPadding, 0);
            BottomButton.Margin = new Thickness(widthPadding, 0, widthPadding, bottomHeight);
        }

        protected override void SafeOnAppearing()
        {
            _deviceOrientationService.LockOrientation(xEssentials.DisplayOrientation.Portrait);
        }

        protected override void SafeOnDisappearing()
        {
            _deviceOrientationService.UnlockOrientation();
        }

        protected override void SafeDestroy()
        {
            base.SafeDestroy();

            BottomContainer.SizeChanged -= BottomContainerOnSizeChanged;
        }
    }
}
