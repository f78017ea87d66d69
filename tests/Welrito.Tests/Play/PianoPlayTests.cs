using System;
using System.Linq;
using System.Text.RegularExpressions;
using Prism.Navigation;
using SkiaSharp;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Settings;
using Welrito.Mobile.ViewModels._Helper.ActivitiesEntry;
using Xamarin.Forms.Platform.Android;
using Xunit;
using App = Welrito.Mobile.App;

namespace Welrito.Tests.Play
{
    /// <summary>
    /// J13 in the program as the host runs it: a pianist's song (the server's C Major Scale at 80 bpm)
    /// opens the piano play page, which draws its grand staff and plays it through. The page records
    /// nothing: its feedback scores the tempo only (011 CanvasPianoScoreSheet, 007 PianoLiveFeedback),
    /// so no WAV is judged. The page is the one the entry navigator gives a piano song (in this build's
    /// settings the instrument group is fixed to violin, so its songs tab and learn path lead to the
    /// violin page; without that setting a pianist's only way to a song is the song sheet's Start, shown
    /// to premium users only, and only a test's own purchase makes one).
    /// </summary>
    [Collection("In-process app")]
    public class PianoPlayTests
    {
        private static readonly Guid Piano = Guid.Parse("20000000-0000-0000-0000-000000000002");
        private static readonly Guid CMajorScale = Guid.Parse("30000000-0000-0000-0000-000000000006");

        [Fact]
        public void APianoSongOpensThePianoPlayPageWhichDrawsItAndScoresItsTempo()
        {
            _ = InProcessApp.Screen;
            PageWithNavigation page = null;
            var settings = App.ResolvePrismService<IUserSettingsManager>().CreateModel().PersistentUserSettings;
            MainThreadDispatcher.Invoke(() =>
            {
                App.ResolvePrismService<ICurrentInstrumentHelper>().PersistAsync(new InstrumentModel
                    { Id = Piano, InternalName = "piano", Name = "Piano", InstrumentGroupInternalName = "Piano" }).GetAwaiter().GetResult();
                // J15: with the metronome's volume up the play loads its click track (64 bpm, 4 beats).
                settings.MetronomeVolume = 50;
            });
            var errors = InProcessApp.Errors();
            var track = App.ResolvePrismService<IAuthManager>().GetFromServiceAsync(c => c.GetGeneralTrackByIdAsync(CMajorScale)).GetAwaiter().GetResult().Value;
            MainThreadDispatcher.Invoke(() => page = App.ResolvePrismService<IEntryNavigator>().GetPianoMainPage(new GeneralTrackEntryModel(track, Piano), null));
            try
            {
                var play = InProcessApp.Open("/NavigationPage/" + page.Page, "[Adjust Volume]", page.NavigationParameters);
                Assert.Contains("[fa-ellipsis]", play);
                // The grand staff and its notes drawn (dark pixels).
                using (var bitmap = SKBitmap.Decode(Regex.Match(play, @"\(canvas: (\S+)\)").Groups[1].Value))
                {
                    Assert.True(bitmap.Pixels.Count(p => p.Red < 100) > 1000);
                }

                // The play starts by itself (a tap on Start would stop it); the whole score at the song's tempo gives three stars; the server ranks the stored result on the
                // song's leaderboard (J14), the guest first with its score.
                Assert.Contains("Exceptional", InProcessApp.WaitFor("== ResultsPage", 90_000));
                Assert.Matches(@"\n1\r?\nMusician\d+\r?\n(9\d|100)\.\d", InProcessApp.WaitFor("Musician"));
                MainThreadDispatcher.Invoke(() => Assert.Contains(Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack, p => p.GetType().Name == "PianoMainPage"));
                Assert.DoesNotContain(errors.Logs, log => log.Contains("metronome"));
            }
            finally
            {
                MainThreadDispatcher.Invoke(() =>
                {
                    settings.MetronomeVolume = 0;
                    App.ResolvePrismService<ICurrentInstrumentHelper>().PersistAsync(new InstrumentModel
                        { Id = Guid.NewGuid(), InternalName = "violin", Name = "Violin", InstrumentGroupInternalName = "Violin" }).GetAwaiter().GetResult();
                });
            }
        }
    }
}
