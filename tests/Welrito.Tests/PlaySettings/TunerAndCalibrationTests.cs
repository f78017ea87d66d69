using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Prism.Navigation;
using Welrito.Host;
using Welrito.Mobile.CalibrationValueManagement;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Settings;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Welrito.Tests.PlaySettings
{
    /// <summary>
    /// J15-J17 through the program's own start (in this process, as the host runs it) against the
    /// server stand-in, the microphone fed from generated WAV files.
    /// </summary>
    [Collection("In-process app")]
    public class TunerAndCalibrationTests
    {
        private static AppScreen Screen => InProcessApp.Screen;

        [Fact]
        public void ViolinTunerTabTunesTheAStringWithItsToneAndOpensTheHelpVideoAndContactPage()
        {
            Microphone(440);
            InProcessApp.Open("/NavigationPage/RootTabPage?createTab=TunerViolinTabView", "[G]");
            var soundErrors = new NLog.Targets.MemoryTarget { Layout = "${message}" };
            NLog.LogManager.Configuration ??= new NLog.Config.LoggingConfiguration();
            NLog.LogManager.Configuration.AddRule(NLog.LogLevel.Error, NLog.LogLevel.Fatal, soundErrors);
            NLog.LogManager.ReconfigExistingLoggers();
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
        public void PlaySettingsSetTheSessionsTempoAndTuningAndKeepVolumesAndTheRecognitionTipsChoice()
        {
            var session = Session();
            var storage = Mobile.App.ResolvePrismService<Mobile.MobileStorage.IMobileStorageFactory>().LocalStorage;
            InProcessApp.Open("/NavigationPage/MainPageSettingsPage", "Metronome", new NavigationParameters { { "SettingsModel", session }, { "UserSettingsModel", session.UserSettingsModel } });
            // The metronome's slider (below the backing track's, hidden without one) dragged to 35 %.
            MainThreadDispatcher.Invoke(() => Tree(Xamarin.Forms.Application.Current.MainPage).OfType<Mobile.CustomControls.Slider.TaltatraUiKitSlider>().Last().Value = 35);
            InProcessApp.WaitFor("35%");
            Assert.True(storage.TryGetFloat("settings-MetronomeVolume", out var volume) && volume == 35);

            InProcessApp.Open("TempoSelectionPopupPage", "100%", new NavigationParameters { { "SettingsModel", session } });
            Screen.Tap("60%");
            Assert.Equal(36, session.WelritoSessionInfo.Bpm); // 60 % of the song's 60 bpm

            Microphone(442);
            InProcessApp.Open("TuneCalibrationPage", "A = 440 Hz", new NavigationParameters { { "SettingsModel", session } });
            InProcessApp.WaitFor("442.0 Hz", 30_000);
            Screen.Tap("+");
            Screen.Tap("+");
            Screen.Tap("fa-check");
            InProcessApp.WaitFor("== MainPageSettingsPage");
            Assert.Equal(442, session.WelritoSessionInfo.InstrumentPitch);

            // For the violin the play menu's tuning entry is the violin tuner page.
            Microphone(440);
            InProcessApp.Open("ViolinTunerPage", "[G]", new NavigationParameters { { "SettingsModel", session } });
            Screen.Tap("A");
            InProcessApp.WaitFor("In tune", 30_000);

            InProcessApp.Open("MainPageAudioRecognitionIssuePopupPage", "Don't show this again", new NavigationParameters { { "UserSettingsModel", session.UserSettingsModel } });
            Screen.Tap("Don't show this again");
            InProcessApp.WaitFor("Audio Recognition Issue", shownOrGone: false);
            Assert.True(storage.GetBool("dontShowRecognitionIssuePopupStorageKey"));
        }

        [Fact]
        public void DelayCalibrationHearsItsTonesAtTheirDelayAndStoresItAndFailsOnSilenceWithRetryAndSkip()
        {
            var session = Session();
            // The calibration's 440 Hz beeps at its 90 bpm (a beat each 666.7 ms), heard 150 ms late, 200 ms long.
            Microphone(440, 20, i => (i / 44.1 + 666.7 - 150) % 666.7 < 200 && i > 150 * 44.1 ? Math.Sin(2 * Math.PI * 440 * i / 44100) : 0);
            InProcessApp.Open("/NavigationPage/MainPageSettingsPage", "Calibration", new NavigationParameters { { "SettingsModel", session } });
            Screen.Tap("Calibration");
            InProcessApp.WaitFor("[Start]");
            Screen.Tap("Start");
            InProcessApp.WaitFor("Tones recognized: 1 of 5", 30_000);
            InProcessApp.WaitFor("Let's go!", 30_000);
            var delay = Mobile.App.ResolvePrismService<ICalibrationValueStorage>().GetCalibrationValue(session.WelritoSessionInfo);
            Assert.InRange(delay.Value, 140, 300);

            Screen.Tap("Continue");
            InProcessApp.WaitFor("== MainPageSettingsPage");

            Microphone(0);
            Screen.Tap("Calibration");
            InProcessApp.WaitFor("[Start]");
            Screen.Tap("Start");
            Assert.Contains("[Skip]", InProcessApp.WaitFor("Calibration failed", 30_000));
            Screen.Tap("Retry");
            InProcessApp.WaitFor("[Start]");
            Assert.Equal(delay, Mobile.App.ResolvePrismService<ICalibrationValueStorage>().GetCalibrationValue(session.WelritoSessionInfo));
        }

        private static IEnumerable<Xamarin.Forms.Element> Tree(Xamarin.Forms.Element element) =>
            new[] { element }.Concat(((Xamarin.Forms.IElementController) element).LogicalChildren.SelectMany(Tree));

        /// <summary>The settings of a play session of the current instrument, as the play page hands them on.</summary>
        private static MainPageSettingsModel Session()
        {
            MainPageSettingsModel session = null;
            _ = Screen;
            MainThreadDispatcher.Invoke(() =>
            {
                var instrument = Mobile.App.ResolvePrismService<ICurrentInstrumentHelper>().GetCurrentCachedInstrument();
                session = new MainPageSettingsModel(new LearnPathExerciseEntry(instrument.Id, null, Guid.NewGuid(), Guid.Empty, Guid.Empty, false, false, "Open strings"),
                    instrument, null, null, Mobile.App.ResolvePrismService<IUserSettingsManager>().CreateModel());
            });
            return session;
        }

        /// <summary>A WAV of a sine tone (hz 0: silence) as the microphone's input; returns its path.</summary>
        private static string Microphone(double hz, int seconds = 20, Func<int, double> tone = null)
        {
            var path = Path.Combine(Path.GetTempPath(), $"welrito-tone-{hz}-{Guid.NewGuid():N}.wav");
            const int rate = 44100;
            tone ??= i => hz > 0 ? Math.Sin(2 * Math.PI * hz * i / rate) : 0;
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                var samples = rate * seconds;
                writer.Write("RIFF"u8.ToArray()); writer.Write(36 + samples * 2); writer.Write("WAVEfmt "u8.ToArray());
                writer.Write(16); writer.Write((short) 1); writer.Write((short) 1); writer.Write(rate); writer.Write(rate * 2);
                writer.Write((short) 2); writer.Write((short) 16); writer.Write("data"u8.ToArray()); writer.Write(samples * 2);
                for (var i = 0; i < samples; i++)
                {
                    writer.Write((short) (12000 * tone(i)));
                }
            }

            Environment.SetEnvironmentVariable("WELRITO_MICROPHONE_WAV", path);
            AppDomain.CurrentDomain.ProcessExit += (_, _) => File.Delete(path);
            return path;
        }
    }
}
