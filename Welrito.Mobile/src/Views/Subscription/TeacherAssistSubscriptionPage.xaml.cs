/*
 * Code-behind for a subscription page that holds the screen in portrait while shown, sizes padding
 * from the page's own width and height, and scrolls to the end when its expander opens.
 * Orientation is locked on appearing and unlocked on disappearing; the expander's Tapped handler
 * is attached in the constructor and detached in SafeDestroy.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Views.Base;


namespace Welrito.Mobile.Views.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeacherAssistSubscriptionPage : PrismPageBase
    {
        private readonly IDeviceOrientationService _deviceOrientationService;

        public TeacherAssistSubscriptionPage(IDeviceOrientationService deviceOrientationService) : base(LogManager.GetCurrentClassLogger())
        {
            _deviceOrientationService = deviceOrientationService;
            InitializeComponent();
            Expander.Tapped += ExpanderOnTapped;
        }

        protected override void SafeOnAppearing()
        {
            _deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);
        }

        protected override void SafeOnDisappearing()
        {
            _deviceOrientationService.UnlockOrientation();
        }

        protected override void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {
            // Default insets are 5% of height and 10% of width, so a 400-wide page gets 40 on each
            // side.
            var translationY = 0.05 * Height;
            var translationX = 0.1 * Width;
            
            if (screenSize == DeviceScreenSize.Large)
            {
                translationY = 0.2 * Height;
                translationX = 0.15 * Width;
            }
            
            
            // The existing bottom padding of the scroll container is kept.
            ScrollContainer.Padding = new Thickness(translationX, translationY, translationX, ScrollContainer.Padding.Bottom);
            BottomContainer.Padding = new Thickness(translationX, 0);
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            base.OnSafeAreaInsetsSet(safeAreaInsets);
            // Any top or bottom safe-area inset gives a zero bottom margin; otherwise 8 is used.
            var roundedCorners = safeAreaInsets.Top > 0 || safeAreaInsets.Bottom > 0 ? 0 : 8;
            Root.Margin = new Thickness(0, 0, 0, roundedCorners);
        }

        protected override void SafeDestroy()
        {
            Expander.Tapped -= ExpanderOnTapped;
            base.SafeDestroy();
        }

        private async void ExpanderOnTapped(object sender, EventArgs e)
        {
            // The rotation is not awaited, so it runs alongside the scrolling below.
            IndicatorImage.RotateXTo(Expander.IsExpanded ? 180 : 0);
            if (!Expander.IsExpanded)
            {
                return;
            }
            // Waiting out the expand animation lets ContentSize include the opened content before
            // scrolling to its bottom; ConfigureAwait(true) keeps the continuation on the UI
            // context.
            await Task.Delay((int)Expander.AnimationLength).ConfigureAwait(true);
            await ScrollView.ScrollToAsync(0, ScrollView.ContentSize.Height, true).ConfigureAwait(true);
        }
    }
}
