/*
 * Onboarding page code-behind that locks the screen to portrait once, at construction, pads its
 * content wrapper by the safe-area insets, and ties a media element's playback to page and app
 * lifecycle events: it plays on appearing and resume, pauses on sleep and stops on disappearing.
 */
using Prism.Navigation;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Views.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Onboarding
{
    public partial class InitialPageB : PrismPageBase
    {
        public InitialPageB(IDeviceOrientationService deviceOrientationService)
        {
            InitializeComponent();
            // The lock is set only here, so it is not reapplied each time the page reappears.
            deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            ContentWrapper.Padding = safeAreaInsets;
        }

        protected override void SafeOnAppearing()
        {
            base.SafeOnAppearing();
            MediaElementDroidWorkaround.Play();
        }

        protected override void SafeOnDisappearing()
        {
            base.SafeOnDisappearing();
            MediaElementDroidWorkaround.Stop();
        }

        protected override void SafeOnSleep()
        {
            base.SafeOnSleep();
            // Sleep pauses instead of stopping, and resume calls Play again.
            MediaElementDroidWorkaround.Pause();
        }

        protected override void SafeOnResume()
        {
            base.SafeOnResume();
            MediaElementDroidWorkaround.Play();
        }
    }
}
