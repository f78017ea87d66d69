using System;
using System.IO;
using Prism.Navigation;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.ViewModels._Helper.ActivitiesEntry;
using Xamarin.Forms.Platform.Android;
using Xunit;
using App = Welrito.Mobile.App;

namespace Welrito.Tests.Play
{
    /// <summary>
    /// J13 in the program as the host runs it: a pianist's song (the server's C Major Scale, quarter
    /// notes at 80 bpm) opens the piano play page, which judges a WAV of its notes. The page is the one
    /// the entry navigator gives a piano song (in this build's settings the instrument group is fixed
    /// to violin, so its songs tab and learn path lead to the violin page; without that setting a
    /// pianist's only way to a song is the song sheet's Start, shown to premium users only).
    /// </summary>
    [Collection("In-process app")]
    public class PianoPlayTests
    {
        private static readonly Guid Piano = Guid.Parse("20000000-0000-0000-0000-000000000002");
        private static readonly Guid CMajorScale = Guid.Parse("30000000-0000-0000-0000-000000000006");

        [Fact]
        public void APianoSongOpensThePianoPlayPageAndJudgesItsNotes()
        {
            var wav = Path.Combine(Path.GetTempPath(), "welrito-piano-" + Guid.NewGuid().ToString("N") + ".wav");
            PlayTests.Wav(wav, new[] { 261.63, 293.66, 329.63, 349.23, 392, 440, 493.88, 523.25, 523.25, 493.88, 440, 392, 349.23, 329.63, 293.66, 261.63 }, 750);
            Environment.SetEnvironmentVariable("WELRITO_MICROPHONE_WAV", wav);
            _ = InProcessApp.Screen;
            PageWithNavigation page = null;
            MainThreadDispatcher.Invoke(() =>
            {
                App.ResolvePrismService<ICurrentInstrumentHelper>().PersistAsync(new InstrumentModel
                    { Id = Piano, InternalName = "piano", Name = "Piano", InstrumentGroupInternalName = "Piano" }).GetAwaiter().GetResult();
            });
            var track = App.ResolvePrismService<IAuthManager>().GetFromServiceAsync(c => c.GetGeneralTrackByIdAsync(CMajorScale)).GetAwaiter().GetResult().Value;
            MainThreadDispatcher.Invoke(() => page = App.ResolvePrismService<IEntryNavigator>().GetPianoMainPage(new GeneralTrackEntryModel(track, Piano), null));
            try
            {
                Assert.Matches(@"\[fa-ellipsis\][\s\S]*\(canvas: ", InProcessApp.Open("/NavigationPage/" + page.Page, "[Adjust Volume]", page.NavigationParameters));
                InProcessApp.Screen.Tap("Start");
                // The notes judged right give three stars; the server ranks the stored result on the
                // song's leaderboard (J14), the guest first with its score.
                Assert.Contains("Exceptional", InProcessApp.WaitFor("== ResultsPage", 90_000));
                Assert.Matches(@"\n1\r?\nMusician\d+\r?\n(9\d|100)\.\d", InProcessApp.WaitFor("Musician"));
                MainThreadDispatcher.Invoke(() => Assert.Contains(Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack, p => p.GetType().Name == "PianoMainPage"));
            }
            finally
            {
                MainThreadDispatcher.Invoke(() => App.ResolvePrismService<ICurrentInstrumentHelper>().PersistAsync(new InstrumentModel
                    { Id = Guid.NewGuid(), InternalName = "violin", Name = "Violin", InstrumentGroupInternalName = "Violin" }).GetAwaiter().GetResult());
                Environment.SetEnvironmentVariable("WELRITO_MICROPHONE_WAV", null);
            }
        }
    }
}
