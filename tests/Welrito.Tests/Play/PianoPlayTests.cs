using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SkiaSharp;
using Welrito.Tests.RestClient;
using Xunit;
using static Welrito.Tests.Onboarding.OnboardingTests;
using HostRun = Welrito.Tests.Start.StartTests.HostRun;

namespace Welrito.Tests.Play
{
    /// <summary>
    /// J13 through the program's start (the host on a fresh install of the app for all instrument groups)
    /// against the server stand-in: a pianist goes through onboarding, pays the paywall's free trial (the
    /// store's sheet paid by the test), and starts the piano's Twinkle from Explore Songs' song sheet (its
    /// Start shown to premium users only). The piano page draws the grand staff and plays the score through;
    /// its canvas records nothing and its feedback scores the tempo only (011 CanvasPianoScoreSheet,
    /// 007 PianoLiveFeedback), so the microphone gets no WAV.
    /// </summary>
    public class PianoPlayTests : IClassFixture<BackendFixture>, IDisposable
    {
        private readonly string _install = Path.Combine(Path.GetTempPath(), "welrito-piano-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void APremiumPianistStartsAPianoSongFromExploreSongsOnThePianoPlayPage()
        {
            using var app = new HostRun(_install, AssetsWithoutGroup(_install));
            Walk(app, "== InitialPage", "tap continue", "== OnboardingInstrumentGroupPage", "tap Piano", "tap Continue", "== OnboardingInstrumentTypePage",
                "tap Piano", "tap Continue", "Do you have a Piano?", "tap I have one", "== OnboardingHintPage", "tap Continue", "== OnboardingPreferredLearningMethodPage",
                "tap Self-Study", "tap Continue", "== OnboardingAgePage", "tap Adult (31-50)", "tap Continue", "Have you played the Piano?",
                "tap I've never played or can read music.", "tap Continue", "== OnboardingNoExperiencePage", "tap Continue", "Twinkle, Twinkle",
                "tap Twinkle, Twinkle", "tap Continue", "== OnboardingGreatChoicePage", "tap Continue", "== OnboardingNotificationPage", "tap Continue",
                "== OnboardingPlanPage", "tap Continue", "== FreeTrialSubscriptionPage");
            app.Send("pay");
            Walk(app, "tap Enable Free Trial", "== SubscriptionSuccessPopUpPage", "tap Great!", "Twinkle, Twinkle", "tap Twinkle, Twinkle", "== SongDetailSheet",
                "tap Beginner", "[Start]", "tap Start", "== PianoMainPage");

            // The page starts by itself; the whole score in time at the song's tempo gives three stars.
            Assert.Contains("Exceptional", app.WaitFor(s => s.StartsWith("== ResultsPage"), 90_000));
            app.Send("back");
            var play = app.WaitFor(s => s.StartsWith("== PianoMainPage"));
            Assert.Contains("[fa-ellipsis]", play);
            // The grand staff, its notes and rests drawn (dark pixels).
            using var bitmap = SKBitmap.Decode(Regex.Match(play, @"\(canvas: (\S+)\)").Groups[1].Value);
            Assert.True(bitmap.Pixels.Count(p => p.Red < 100) > 1000);
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(_install, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
