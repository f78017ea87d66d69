using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Prism.Navigation;
using Welrito.Host;
using Welrito.Mobile.Settings;
using Welrito.Tests.LiveFeedback;
using Welrito.Tests.Play;
using Welrito.Tests.RestClient;
using Welrito.Tests.Start;
using Xunit;
using HostRun = Welrito.Tests.Start.StartTests.HostRun;

namespace Welrito.Tests.PlaySettings
{
    /// <summary>
    /// Play settings, delay calibration and tuners through the program's own start against the server stand-in, the microphone fed from
    /// generated WAV files: the play page's menu on a fresh install (the host), the other pages in this process.
    /// </summary>
    [Collection("In-process app")]
    public class TunerAndCalibrationTests : IClassFixture<BackendFixture>
    {
        private readonly BackendFixture _backend;

        public TunerAndCalibrationTests(BackendFixture backend) => _backend = backend;

        private static AppScreen Screen => InProcessApp.Screen;

        [Fact]
        public void ViolinTunerTabTunesTheAStringWithItsToneAndOpensTheHelpVideoAndContactPage()
        {
            Microphone(440);
            InProcessApp.Open("/NavigationPage/RootTabPage?createTab=TunerViolinTabView", "[G]");
            var soundErrors = InProcessApp.Errors();
            Screen.Tap("A");
            InProcessApp.WaitFor("In tune", 30_000);
            Assert.DoesNotContain(soundErrors.Logs, log => log.Contains("violin_tuner"));

            Microphone(452);
            Screen.Tap("A");
            InProcessApp.WaitFor("Little bit too high", 30_000);

            Screen.Tap("fa-question");
            InProcessApp.WaitFor("How to tune a string");
            Screen.Tap("fa-play");
            InProcessApp.WaitFor("== VideoPage");
            Screen.Back();
            InProcessApp.WaitFor("[fa-question]");
            Screen.Tap("fa-question");
            InProcessApp.WaitFor("Changing a broken string");
            Screen.Tap("Report a problem");
            InProcessApp.WaitFor("== ContactUsPage");
        }

        [Fact]
        public void ChromaticTunerTabNamesTheNotePlayed()
        {
            Microphone(440);
            InProcessApp.Open("/NavigationPage/RootTabPage?createTab=TunerTabView", "== RootTabPage");
            InProcessApp.WaitFor("440.0 Hz", 30_000);
        }

        [Fact]
        public void AudioRecognitionIssuePopupKeepsTheDontShowAgainChoice()
        {
            _ = Screen;
            var storage = Mobile.App.ResolvePrismService<Mobile.MobileStorage.IMobileStorageFactory>().LocalStorage;
            InProcessApp.Open("MainPageAudioRecognitionIssuePopupPage", "Don't show this again",
                new NavigationParameters { { "UserSettingsModel", Mobile.App.ResolvePrismService<IUserSettingsManager>().CreateModel() } });
            Screen.Tap("Don't show this again");
            InProcessApp.WaitFor("Audio Recognition Issue", shownOrGone: false);
            Assert.True(storage.GetBool("dontShowRecognitionIssuePopupStorageKey"));
        }

        [Fact]
        public void PlayMenuTunesTheViolinCalibratesTheDelayTheNextPlayUsesAndTheTempoPopupSetsTheTempoPlayedAndJudged()
        {
            var install = Path.Combine(Path.GetTempPath(), "welrito-play-menu-" + Guid.NewGuid().ToString("N"));
            var microphone = Microphone(0);
            using var app = new HostRun(install, microphoneWav: microphone);
            PlayTests.FirstPlay(app);
            // For the violin the menu's tuning entry is the violin tuner page.
            Microphone(440, path: microphone);
            Menu(app, "Tune instrument", "== ViolinTunerPage");
            app.Send("tap A");
            app.WaitFor("In tune", 30_000);
            app.Send("back");

            // The delay calibration (its 440 Hz beeps at 90 bpm) hears them 450 ms late, then nothing.
            Microphone(440, 20, i => (i / 44.1 + 666.7 - 450) % 666.7 < 200 && i > 450 * 44.1 ? Math.Sin(2 * Math.PI * 440 * i / 44100) : 0, microphone);
            Menu(app, "Settings", "== MainPageSettingsPage");
            // A finger drags the metronome's volume (off, the slider below the backing track's); it is kept.
            app.Send("drag 2 150");
            var volume = Regex.Match(app.WaitFor(s => !s.Contains("slider 0 of")), "Metronome\n.*\n(slider [0-9]+ of)").Groups[1].Value;
            app.Send("tap Calibration");
            app.WaitFor("[Start]");
            app.Send("tap Start");
            app.WaitFor("Let's go!", 30_000);
            var delay = Stored(install, "CalibrationDelayInMilliseconds-[0-9]+");
            Assert.InRange(delay, 450, 600);
            Microphone(0, path: microphone);
            app.Send("tap Continue");
            app.WaitFor("== MainPageSettingsPage");
            app.Send("tap Calibration");
            app.WaitFor("[Start]");
            app.Send("tap Start");
            Assert.Contains("[Skip]", app.WaitFor("Calibration failed", 30_000));
            app.Send("tap Retry");
            app.WaitFor("[Start]");
            app.Send("tap Skip");
            app.WaitFor("== MainPageSettingsPage");
            Assert.Equal(delay, Stored(install, "CalibrationDelayInMilliseconds-[0-9]+"));

            // The next play: the notes heard that late are judged right (with the first play's delay they are not).
            PlayTests.Wav(microphone, PlayTests.Score, 1714, delay);
            app.Send("back");
            app.WaitFor("[Start]");
            app.Send("tap Start");
            Assert.Contains("Exceptional", app.WaitFor(s => s.StartsWith("== ResultsPage") && s.Contains("[Try Again]"), 90_000));

            // 60 % on the tempo popup (the play again stopped by the settings page) is 42 of the 70 bpm,
            // and the notes played at that tempo are judged right.
            app.Send("tap Try Again");
            Assert.Contains(volume, Menu(app, "Settings", "== MainPageSettingsPage"));
            Assert.Equal(volume, $"slider {Math.Round(Stored(install, "settings-MetronomeVolume"))} of");
            app.Send("back");
            app.WaitFor("[70]");
            app.Send("tap 70");
            app.WaitFor("== TempoSelectionPopupPage");
            app.Send("tap 60%");
            app.Send("tap fa-times");
            app.WaitFor("[42]");
            PlayTests.Wav(microphone, PlayTests.Score, 1714 / 0.6, delay);
            app.Send("tap Start");
            Assert.Contains("Exceptional", app.WaitFor(s => s.StartsWith("== ResultsPage") && s.Contains("[Try Again]"), 90_000));
        }

        // For an instrument other than violin and piano the menu's tuning entry is TuneCalibrationPage: the trumpet app.
        [Fact]
        public void TrumpetPlayMenuSetsTheReferencePitchFromAToneForThePlayPage()
        {
            var install = Path.Combine(Path.GetTempPath(), "welrito-trumpet-" + Guid.NewGuid().ToString("N"));
            var assets = Teacher.SupportStartTests.TrumpetApp(install);
            StartTests.SignedInInstall(install, _backend, assets, "trumpet");
            using var app = new HostRun(install, assets, microphoneWav: Microphone(442));
            app.WaitFor("Your First Trumpet Notes", 120_000);
            app.Send("tap Start");
            app.WaitFor("== LessonDetailPage");
            app.Send("wait 5000");
            app.Send("tap Buzzing the lips");
            app.WaitFor("== ExplanationDetailPage");
            app.Send("tap Skip");
            app.WaitFor("== MicrophonePermissionPopUpPage");
            app.Send("tap Continue");
            app.WaitFor(s => s.StartsWith("== ResultsPage") && s.Contains("[Try Again]"), 90_000);
            // Back waits for the results page's animations.
            app.Send("wait 4000");
            app.Send("back");
            app.WaitFor("[fa-ellipsis]");

            // 442 Hz sounds as the trumpet's written B; the reference set to it is the play page's tuning (its sessions' pitch).
            Assert.Contains("\nB\n", Menu(app, "Tune instrument", "== TuneCalibrationPage"));
            app.WaitFor("442.0 Hz", 30_000);
            app.Send("tap +");
            app.Send("tap +");
            app.WaitFor("A = 442 Hz");
            app.Send("tap fa-check");
            app.WaitFor("442Hz");
            Assert.Equal(442, Stored(install, "settings-Tune"));
        }

        private static string Menu(HostRun app, string item, string page) => PlayTests.Menu(app, item, screen => screen.Contains(page));

        /// <summary>A number the app keeps in its preferences file under the key (a pattern after the install's prefix).</summary>
        private static double Stored(string install, string key) => double.Parse(Regex.Match(File.ReadAllText(Path.Combine(install, "data", "preferences.json")),
            key + "\":\"([0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

        /// <summary>A WAV of a sine tone (hz 0: silence) as the microphone's input; returns its path.</summary>
        private static string Microphone(double hz, int seconds = 20, Func<int, double> tone = null, string path = null)
        {
            path ??= Path.Combine(Path.GetTempPath(), $"welrito-tone-{hz}-{Guid.NewGuid():N}.wav");
            const int rate = LiveFeedbackTestAudio.SampleRate;
            tone ??= i => hz > 0 ? Math.Sin(2 * Math.PI * hz * i / rate) : 0;
            var pcm = new byte[rate * seconds * 2];
            for (var i = 0; i < rate * seconds; i++)
            {
                var sample = (short) (12000 * tone(i));
                pcm[2 * i] = (byte) sample;
                pcm[2 * i + 1] = (byte) (sample >> 8);
            }

            LiveFeedbackTestAudio.Wav(path, pcm);
            Environment.SetEnvironmentVariable("WELRITO_MICROPHONE_WAV", path);
            AppDomain.CurrentDomain.ProcessExit += (_, _) => File.Delete(path);
            return path;
        }
    }
}
