using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using MusicXml.Lib;
using Prism.Navigation;
using SkiaSharp;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents.Piano;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Settings;
using Welrito.Mobile.SkiaFormsIntegration;
using Welrito.Mobile.ViewModels._Helper.ActivitiesEntry;
using Welrito.ScoresParser.Lib.Domain;
using Welrito.ScoresParser.Lib.Processing;
using Xamarin.Forms.Platform.Android;
using Xunit;
using App = Welrito.Mobile.App;

namespace Welrito.Tests.Play
{
    /// <summary>
    /// Piano play in the program as the host runs it: a pianist's song (the server's C Major Scale at 80 bpm)
    /// opens the piano play page, which draws its grand staff and plays it through. The page records
    /// nothing: its feedback scores the tempo only (Welrito.Mobile.CanvasComponents CanvasPianoScoreSheet, Welrito.LiveFeedback.Lib PianoLiveFeedback),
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
                // With the metronome's volume up the play loads its click track (64 bpm, 4 beats).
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
                // song's leaderboard (on the results page), the guest first with its score.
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

        [Fact]
        public void ATieFromAChordToASingleNoteStillDrawsTheStaffLine()
        {
            _ = InProcessApp.Screen;
            // C4 with E4 tied into a single C4; the chord's tie is not drawn, its stop must not break the line.
            var doc = new XmlDocument();
            doc.LoadXml("<score-partwise version=\"3.1\"><part-list><score-part id=\"P1\"/></part-list><part id=\"P1\"><measure number=\"1\">"
                        + "<attributes><divisions>1</divisions><time><beats>4</beats><beat-type>4</beat-type></time><clef><sign>G</sign><line>2</line></clef></attributes>"
                        + "<note><pitch><step>C</step><octave>4</octave></pitch><duration>2</duration><type>half</type><notations><tied type=\"start\"/></notations></note>"
                        + "<note><chord/><pitch><step>E</step><octave>4</octave></pitch><duration>2</duration><type>half</type></note>"
                        + "<note><pitch><step>C</step><octave>4</octave></pitch><duration>2</duration><type>half</type><notations><tied type=\"stop\"/></notations></note>"
                        + "</measure></part></score-partwise>");
            var measure = ScoreMapper.FromMusicXmlModel(MusicXmlParser.GetScoreFromXmlDocument(doc)).Single();
            MainThreadDispatcher.Invoke(() =>
            {
                var sheet = new XamlCanvasPianoScoreSheet();
                var line = new GrandStaffLine(sheet, ClefInfo.Treble, measure.KeyInfo, measure.BarInfo, measure.Notes.ToList(), measure.Notes.Min(n => n.DurationIn64th));
                using var bitmap = new SKBitmap(800, 200);
                using var canvas = new SKCanvas(bitmap);
                line.Draw(new DrawInfo(0, 0, 1, 1, canvas, false), sheet, 40, 20, 780);
            });
        }
    }
}
