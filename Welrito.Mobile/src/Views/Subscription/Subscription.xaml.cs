/*
 * Pads this tab content view for safe-area insets according to device orientation, and lays out
 * its bottom stack horizontally or vertically depending on whether it is wider than tall. While
 * the tab is active, a scroll-down arrow bounces in a loop. Activation starts the loop and
 * deactivation aborts it through the shared animation name. Scrolling fades the arrow out over the
 * first 200 units of offset.
 */
using System;
using System.Linq;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;
using Xamarin.Forms.Xaml;

using FontAttributes = Xamarin.Forms.FontAttributes;
using Keyboard = Xamarin.Forms.Keyboard;
using Label = Xamarin.Forms.Label;
using Layout = Xamarin.Forms.Layout;

using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.CustomControls.Buttons;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Subscription
{
    public partial class Subscription : PrismTabContentViewBase
    {
        private const string ArrowDownAnimationName = "ArrowDownAnimation";
        private readonly IDeviceOrientationService _deviceOrientationService;

        public Subscription()
        {
            InitializeComponent();
            _deviceOrientationService = App.ResolvePrismService<IDeviceOrientationService>();
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // In landscape only the top and bottom insets are applied. In other orientations the
            // left, right and bottom insets are used and the top stays 0.
            switch (_deviceOrientationService.CurrentOrientation)
            {
                case Xamarin.Essentials.DisplayOrientation.Landscape:
                    Padding = new Thickness(0, safeAreaInsets.Top, 0, safeAreaInsets.Bottom);
                    break;
                default:
                    Padding = new Thickness(safeAreaInsets.Left, 0, safeAreaInsets.Right, safeAreaInsets.Bottom);
                    break;
            }
            // This extra bottom padding is not restored here if a later inset has a bottom of
            // zero.
            if (safeAreaInsets.Bottom > 0)
            {
                BottomLayout.Padding = new Thickness(30, 15, 30, 0);
            }
        }
        
        public void StartScrollDownAnimation()
        {
            // Stops any running loop before a new one is committed under the same name.
            StopScrollDownAnimation();
            var animationArrowDown = new Animation();
            // Each 1500 ms cycle moves the icon down 10 units in the first half and back in the
            // second. The repeat callback returns true, so the loop runs until it is aborted.
            animationArrowDown.Add(0, 0.5, new Animation(v => ScrollDownIcon.TranslationY = v, 0, 10));
            animationArrowDown.Add(0.5, 1, new Animation(v => ScrollDownIcon.TranslationY = v, 10, 0));
            animationArrowDown.Commit(this, ArrowDownAnimationName, 16, 1500, null, null, () => true);
        }

        public void StopScrollDownAnimation()
        {
            this.AbortAnimation(ArrowDownAnimationName);
        }

        protected override void OnTabViewActivated()
        {
            base.OnTabViewActivated();
            StartScrollDownAnimation();
        }

        protected override void OnTabViewDeactivated()
        {
            base.OnTabViewDeactivated();
            StopScrollDownAnimation();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Size can be allocated before this named element is available, so layout changes are
            // skipped then.
            if (BottomLayoutContainer == null)
            {
                return;
            }

            // For example, 800 by 400 gives a horizontal layout, and 400 by 800 gives a vertical
            // one.
            BottomLayoutContainer.Orientation = width > height
                ? StackOrientation.Horizontal
                : StackOrientation.Vertical;
        }

        private void ScrollView_OnScrolled(object sender, ScrolledEventArgs e)
        {
            var offset = e.ScrollY;

            if (offset > 200)
            {
                ScrollDownIcon.Opacity = 0d;
            }
            else if (offset <= 0)
            {
                ScrollDownIcon.Opacity = 1d;
            }
            else
            {
                // Opacity falls linearly with offset: an offset of 50 gives 1 - 0.25 = 0.75.
                var opacity = 1d - Math.Min(1, Math.Abs(offset / 200d));

                ScrollDownIcon.Opacity = opacity;
            }
        }
    }
}
