using System;
using System.IO;
using System.Linq;
using SkiaSharp;
using Welrito.Tests.LiveFeedback;
using Welrito.Tests.RestClient;
using Welrito.Tests.Start;
using Xunit;
using HostRun = Welrito.Tests.Start.StartTests.HostRun;

namespace Welrito.Tests.Play
{
    /// <summary>
    /// The microphone permission, the play and its results through the program's start (the host on a fresh install) against the server
    /// stand-in: the learn path's first exercise (Open Strings, half notes at 70 bpm), the microphone
    /// fed from WAV files made from its score.
    /// </summary>
    public class PlayTests : IClassFixture<BackendFixture>, IDisposable
    {
        // Open Strings: G3 D4 A4 E5 E5 A4 D4 G3.
        internal static readonly double[] Score = { 196, 293.66, 440, 659.26, 659.26, 440, 293.66, 196 };

        private readonly string _install = Path.Combine(Path.GetTempPath(), "welrito-play-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void FirstPlayAsksForTheMicrophoneThenJudgesTheScoreAndShowsTheResults()
        {
            Directory.CreateDirectory(_install);
            var microphone = Path.Combine(_install, "microphone.wav");
            Wav(microphone, Score, 1714);
            using var app = new HostRun(_install, microphoneWav: microphone);
            var play = FirstPlay(app);
            Assert.Contains("granted", File.ReadAllText(Path.Combine(_install, "data", "permissions.json")));

            // The score sheet draws the score (staff lines and notes: dark pixels); mid-play, the notes played right are marked green.
            Assert.True(Pixels(play, p => p.Red < 100) > 1000);
            app.WaitFor(s => s.StartsWith("== MainPage") && Pixels(s, p => p.Green > p.Red + 50 && p.Green > p.Blue + 50) > 20);
            // The violet position line is on the score in every look, also between the beat's pulses (looks half a second apart).
            Assert.All(Enumerable.Range(0, 3), _ => Assert.True(Pixels(app.WaitFor("== MainPage"), p => p.Blue > p.Red + 20 && p.Red > p.Green + 10) > 20));

            // The notes played in time are judged right: three stars, continue offered.
            var results = app.WaitFor(s => s.StartsWith("== ResultsPage") && s.Contains("[Continue]"), 90_000);
            Assert.Contains("Exceptional", results);

            // Share names the score, then the song (and the rank on a leaderboard; none for an exercise).
            app.Send("tap Get Taltatra");
            app.WaitFor(_ => app.Printed(" in Open Strings and ranked "));
            // The score bar's header opens the score's breakdown; after the score bar's animation the daily goal's bar fills with the play.
            app.Send("wait 2500");
            app.Send("tap fa-chevron-down");
            var shown = app.WaitFor(s => s.Contains("Intonation") && Pixels(s.Substring(s.IndexOf("15 min")), p => p.Blue > 200 && p.Green < 100) > 10);
            // Exceptional: the score bar has filled past star 3 (90 % of its width, about the goal bar's).
            using (var bar = SKBitmap.Decode(Canvas(shown)))
            using (var goal = SKBitmap.Decode(Canvas(shown.Substring(shown.IndexOf("15 min")))))
            {
                Assert.True(bar.Width >= 0.9 * goal.Width);
            }

            // Wrong notes (F#4 throughout) on try again: marked red mid-play, judged wrong, no star, no continue.
            Wav(microphone, Score.Select(_ => 370.0).ToArray(), 1714);
            app.Send("tap Try Again");
            app.WaitFor(s => s.StartsWith("== MainPage") && Pixels(s, p => p.Red > p.Green + 100 && p.Red > p.Blue + 100) > 20);
            results = app.WaitFor(s => s.StartsWith("== ResultsPage"), 90_000);
            Assert.Contains("Keep practicing!", results);
            Assert.DoesNotContain("[Continue]", results);

            // The play page's menu, back on the play page after the play (its settings: PlaySettings); the support e-mail about the song.
            // Back waits for the results page's animations (score bar, daily goal, leaderboard).
            app.Send("wait 4000");
            app.Send("back");
            foreach (var (item, shows) in new[] { ("How To Play", "-> Browser.OpenAsync https://help.musicapp.example/"),
                         ("Report a problem", "-> Email.ComposeAsync support@app.example | Problem with song (Open strings |  30000000-0000-0000-0000-000000000001 )") })
            {
                app.WaitFor(s => s.StartsWith("== MainPage:"));
                Menu(app, item, s => s.StartsWith(shows) || app.Printed(shows));
                app.Send("wait 1");
            }

            // [Start] starts, stops and restarts a play by tap (a stopped play leaves no result; a stop not taken, the third tap would stop it).
            app.WaitFor(s => s.StartsWith("== MainPage:"));
            foreach (var _ in Enumerable.Range(0, 3))
            {
                app.Send("tap Start");
                app.Send("wait 2000");
            }

            Assert.Contains("Keep practicing!", app.WaitFor(s => s.StartsWith("== ResultsPage"), 90_000));
            Assert.False(app.Printed("> nothing to tap: Start"));
            app.Send("wait 4000");
            app.Send("back");
            app.WaitFor(s => s.StartsWith("== MainPage:"));

            // Back on the tab page (past the feedback popup, the lesson's completion and the special offer), the profile's
            // daily goal bar is filled with the day's play.
            foreach (var (command, next) in new[] { ("back", "== FeedbackPopupPage"), ("back", "== AllLessonEntriesCompletedPage"),
                         ("back", "== LessonDetailPage"), ("tap fa-arrow-left", "== OfferSubscriptionPopupPage"), ("back", "== RootTabPage") })
            {
                app.Send(command);
                app.WaitFor(next);
            }

            app.Send("tap Profile");
            app.WaitFor(s => s.Contains("15 min") && Pixels(s, p => p.Blue > 200 && p.Green < 100) > 10);
        }

        /// <summary>How many pixels of the screen's first canvas (as the host wrote it) match; 0 while none is printed.</summary>
        private static int Pixels(string screen, Func<SKColor, bool> match)
        {
            using var bitmap = Canvas(screen) is string canvas ? SKBitmap.Decode(canvas) : null;
            return bitmap?.Pixels.Count(match) ?? 0;
        }

        /// <summary>From a fresh install's start to the first play (the learn path's first exercise), the
        /// microphone allowed; returns the play page.</summary>
        internal static string FirstPlay(HostRun app)
        {
            app.WaitFor("== InitialPage");
            StartTests.Onboard(app);
            app.WaitFor("Start Lesson 1");
            app.Send("tap Start");
            app.WaitFor(screen => screen.StartsWith("== LessonDetailPage") && screen.Contains("The bow hold"));
            // The lesson's progress loads after its entries show; until then they stay closed.
            app.Send("wait 5000");
            app.Send("tap The bow hold");
            app.WaitFor("== ExplanationDetailPage");
            app.Send("tap Skip");

            // Before the first play the permission popup; backed out of, [Start] asks again; granted, the play starts.
            app.WaitFor("== MicrophonePermissionPopUpPage");
            app.Send("back");
            app.WaitFor("== MainPage");
            app.Send("tap Start");
            app.WaitFor("== MicrophonePermissionPopUpPage");
            app.Send("tap Continue");
            return app.WaitFor("== MainPage");
        }

        /// <summary>The file of the first canvas on the screen.</summary>
        internal static string Canvas(string screen) => screen.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("(canvas: ") && l.EndsWith(')'))?.Split(' ')[1].TrimEnd(')');

        /// <summary>Opens the play page's menu, taps the item and waits for what it shows.</summary>
        internal static string Menu(HostRun app, string item, Func<string, bool> shown)
        {
            app.Send("tap fa-ellipsis");
            app.WaitFor("== MainPagePopupMenu");
            app.Send("tap " + item);
            return app.WaitFor(shown);
        }

        /// <summary>The notes (each noteMs long, sounding for nine tenths of it) after the 0.5 s the play
        /// takes to start and the delay (the calibrated one of the first play is 240 ms).</summary>
        internal static void Wav(string path, double[] notes, double noteMs, double delayMs = 240)
        {
            LiveFeedbackTestAudio.Wav(path, LiveFeedbackTestAudio.Tones(new[] { (0.0, 500 + delayMs) }
                .Concat(notes.SelectMany(hz => new[] { (hz, noteMs * 0.9), (0.0, noteMs * 0.1) })).Append((0.0, 2000.0)).ToArray()));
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
