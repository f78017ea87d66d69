/*
 * Onboarding page that holds the device in portrait, pads its content by the safe-area insets, and
 * runs a video only while the page is shown and the app is in the foreground. Playback starts on
 * appearing and on resume, and stops on disappearing and on sleep, so each pair of base-class
 * hooks keeps the player in step.
 */
using System.Threading.Tasks;
using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.TaltatraVideoPlayer;
using Welrito.Mobile.Views.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#pragma warning disable RCS1110

namespace Welrito.Mobile.Views.Onboarding {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class InitialPage : PrismPageBase {
    public InitialPage(IDeviceOrientationService deviceOrientationService) : base(LogManager.GetCurrentClassLogger()) {
      InitializeComponent();
      // Locked once at construction, so portrait is already set before the page first appears.
      deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);
    }

    public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets) {
      ContentWrapper.Padding = safeAreaInsets;
    }

    protected override void SafeOnAppearing() {
      base.SafeOnAppearing();

      VideoPlayer.Play();
    }

    protected override void SafeOnDisappearing() {
      VideoPlayer.Stop();
      base.SafeOnDisappearing();
    }

    protected override async void SafeOnResume() {
      base.SafeOnResume();

      // If not delayed, iOS will not call Play()
      await Task.Delay(100).ConfigureAwait(true);
      VideoPlayer.Play();
    }

    protected override void SafeOnSleep() {
      VideoPlayer.Stop();
      base.SafeOnSleep();
    }
  }
}
