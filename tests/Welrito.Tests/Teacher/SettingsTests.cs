using System.Linq;
using Plugin.StoreReview;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Welrito.Tests.Teacher
{
    /// <summary>
    /// The settings' clipboard, browser and store review rows through the program's own start, as a guest: the settings
    /// page opened by the name the profile tab navigates to.
    /// </summary>
    [Collection("In-process app")]
    public class SettingsTests
    {
        [Fact]
        public void SettingsCopyTheUserInfoAndOpenLegalHelpAndReview()
        {
            InProcessApp.Open("SettingsPage", "== SettingsPage");
            InProcessApp.Screen.Tap("UserId");
            InProcessApp.Screen.Tap("Terms of Service");
            InProcessApp.Screen.Tap("Privacy Policy");
            InProcessApp.Screen.Tap("Help");
            InProcessApp.Screen.Tap("Give Feedback");
            InProcessApp.Screen.Settle();
            Assert.True(Clipboard.HasText);
            Assert.Contains("Copied", string.Join("|", Android.Widget.Toast.Shown));
            var opened = string.Join("|", Forms.OpenedUriList) + string.Join("|", Recorded.All);
            Assert.Contains("terms-of-service", opened);
            Assert.Contains("privacy-policy", opened);
            Assert.Contains("help.taltatra.com", opened);
            Assert.NotEmpty(CrossStoreReview.Requests);
        }
    }
}
