/*
 * Checks three parts of score drawing: the accidentals emitted for a key-signature change, the
 * characters the Bravura mapper gives for dynamics, and drawing a measure whose only note ends a
 * slur. The first two are plain calls. The drawing test needs the shared in-process app. It parses
 * MusicXML into measure infos, then builds, finishes and draws the measure on the main thread.
 */
using System.Xml;
using MusicXml.Lib;
using MusicXml.Lib.Domain;
using SkiaSharp;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CanvasComponents.FontMapping;
using Welrito.Mobile.CanvasComponents.Measure;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.SkiaFormsIntegration;
using Welrito.ScoresParser.Lib.Processing;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Clef = Welrito.Mobile.CanvasComponents.FontMapping.Types.Clef;

namespace Welrito.Tests.Canvas
{
    public class ScoreGlyphTests
    {
        [Fact]
        public void KeyChangeCancelsTheOldAccidentalsWithNaturalsBeforeTheNewKey()
        {
            // D major to F major on a bass staff: both sharps are cancelled, then the flat follows.
            var entries = KeySignatureGenerator.GetKeySignatureChangeEntries(2, -1, Clef.Bass);

            // The pairs are compared in order, so both naturals must come before the flat.
            Assert.Equal(new[] { (Accidental.Natural, 3), (Accidental.Natural, 0), (Accidental.Flat, -1) }, entries);
        }

        [Fact]
        public void DynamicsMapToTheirSmuflGlyphs()
        {
            var mapper = new BravuraCharMapper();

            Assert.Equal('\uE52C', mapper.MapDynamicsToChar(new Dynamics { Type = DynamicsType.Mp }));
            Assert.Equal('\uE52D', mapper.MapDynamicsToChar(new Dynamics { Type = DynamicsType.Mf }));
            Assert.Equal('\uE52F', mapper.MapDynamicsToChar(new Dynamics { Type = DynamicsType.Ff }));
        }
    }

    /// <summary>A measure drawn on the app's score sheet, as the play page draws a song's measures.</summary>
    [Collection("In-process app")]
    public class ScoreMeasureDrawingTests
    {
        [Fact]
        public void ASlurEndingInTheScoresFirstMeasureIsDrawnWithoutItsStart()
        {
            // Reading Screen starts the shared app if no earlier test has; the value itself is
            // discarded.
            _ = InProcessApp.Screen;
            var doc = new XmlDocument();
            // One part, one measure, one whole note that carries only the stop of slur 1, so the
            // slur has no start anywhere in the score.
            doc.LoadXml("<score-partwise version=\"3.1\"><part-list><score-part id=\"P1\"/></part-list><part id=\"P1\"><measure number=\"1\" width=\"200\">"
                        + "<attributes><divisions>1</divisions><time><beats>4</beats><beat-type>4</beat-type></time><clef><sign>G</sign><line>2</line></clef></attributes>"
                        + "<note default-x=\"20\"><pitch><step>A</step><octave>4</octave></pitch><duration>4</duration><type>whole</type>"
                        + "<notations><slur type=\"stop\" number=\"1\"/></notations></note></measure></part></score-partwise>");
            // [0] is the first and only measure info the mapper returns.
            var info = ScoreMapper.FromMusicXmlModel(MusicXmlParser.GetScoreFromXmlDocument(doc))[0];

            // There is no assertion: the test checks only that building and drawing this measure
            // on the main thread completes.
            MainThreadDispatcher.Invoke(() =>
            {
                var measure = new RegularCanvasMeasure(info.HasPrefixSpace, info.MusicXmlWidth, info.MusicXmlDivisions, new XamlCanvasScoreSheet());
                measure.CreateNote(info.Notes[0], info.ClefInfo.MapClef());
                measure.FinishEntries();
                // The bitmap is only a surface to draw on; its pixels are never inspected.
                using var bitmap = new SKBitmap(400, 200);
                using var canvas = new SKCanvas(bitmap);
                measure.Draw(new DrawInfo(0, 50, 1, 1, canvas, false));
            });
        }
    }
}
