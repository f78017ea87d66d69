/*
 * Builds small MusicXML documents in memory, parses them with MusicXmlParser and checks what
 * ScoreMapper.FromMusicXmlModel makes of them. The mapper yields one measure per measure across
 * all parts, and attributes set once carry forward until they change. Other tests cover note
 * details the parser reads: ties, tuplets, beams, slurs, dynamics, stems and grace notes. Further
 * tests check how Duration.ValueOf turns a type, dots and a tuplet ratio into a fraction of a
 * whole note, and how FrequencyCalculator turns octave, step and alter into hertz.
 */
using System;
using System.Linq;
using System.Xml;
using MusicXml.Lib;
using MusicXml.Lib.Domain;
using Welrito.ScoresParser.Lib.Domain;
using Welrito.ScoresParser.Lib.Processing;
using Xunit;

namespace Welrito.Tests.ScoresParser
{
    public class ScoreMapperTests
    {
        /// <summary>
        /// Wraps each string in a part element with ids P1, P2 and so on in argument order, inside
        /// a score-partwise root, then hands the loaded document to the parser; callers pass each
        /// part's measures as raw markup.
        /// </summary>
        private static Score Parse(params string[] parts)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<score-partwise version=\"3.1\"><part-list><score-part id=\"P1\"/></part-list>"
                        + string.Concat(parts.Select((p, i) => $"<part id=\"P{i + 1}\">{p}</part>")) + "</score-partwise>");
            return MusicXmlParser.GetScoreFromXmlDocument(doc);
        }

        /// <summary>
        /// Builds one pitched note; alter is always written, so the default gives an explicit 0,
        /// and more is appended inside the note for dots, notations, beams and similar children.
        /// </summary>
        private static string N(string step, int octave, int duration, string type, int alter = 0, string more = "") =>
            $"<note><pitch><step>{step}</step><alter>{alter}</alter><octave>{octave}</octave></pitch>"
            + $"<duration>{duration}</duration><type>{type}</type>{more}</note>";

        /// <summary>
        /// Two divisions per quarter note in 3/4 time, so a duration of 2 is a quarter and 6 fills
        /// the bar.
        /// </summary>
        private const string Divisions = "<attributes><divisions>2</divisions><time><beats>3</beats><beat-type>4</beat-type></time></attributes>";

        [Fact]
        public void ParsedScoreMapsToMeasuresWithKeysClefsTimesPitchesDurationsAndFrequencies()
        {
            // Measure 1 sets every attribute and holds F#4, a rest, and A4 with a C#5 chord tone;
            // measure 2 changes only key and clef; measure 3 only starts a new system and holds a
            // whole-bar rest.
            var score = Parse(
                "<measure number=\"1\" width=\"210\"><attributes><divisions>2</divisions><key><fifths>1</fifths><mode>major</mode></key>"
                + "<time><beats>3</beats><beat-type>4</beat-type></time><clef><sign>G</sign><line>2</line></clef></attributes>"
                + N("F", 4, 2, "quarter", 1) + "<note><rest/><duration>2</duration><type>quarter</type></note>"
                + N("A", 4, 2, "quarter") + "<note><chord/><pitch><step>C</step><alter>1</alter><octave>5</octave></pitch><duration>2</duration><type>quarter</type></note></measure>"
                + "<measure number=\"2\"><attributes><key><fifths>-2</fifths></key><clef><sign>F</sign><line>4</line></clef></attributes>"
                + N("B", 2, 6, "half", -1, "<dot/>") + "</measure>"
                + "<measure number=\"3\"><print new-system=\"yes\"/><note><rest measure=\"yes\"/><duration>6</duration></note></measure>");

            var measures = ScoreMapper.FromMusicXmlModel(score);

            Assert.Equal(3, measures.Count);
            // A key given without mode maps to major, and measure 3, which has no attributes,
            // keeps measure 2's key and clef.
            Assert.Equal(new[] { new KeyInfo(1, KeyType.Major), new KeyInfo(-2, KeyType.Major), new KeyInfo(-2, KeyType.Major) }, measures.Select(m => m.KeyInfo));
            Assert.Equal(new[] { ClefInfo.Treble, ClefInfo.Bass, ClefInfo.Bass }, measures.Select(m => m.ClefInfo));
            Assert.All(measures, m => Assert.Equal(new BarInfo(3, 4), m.BarInfo));
            Assert.All(measures, m => Assert.Equal(2, m.MusicXmlDivisions));
            Assert.Equal(210f, measures[0].MusicXmlWidth);
            Assert.Equal(new[] { false, false, true }, measures.Select(m => m.HasPrefixSpace));

            var notes = measures.SelectMany(m => m.Notes).ToList();
            // The chord tone is not counted among the notes but hangs off the A4 before it, which
            // leaves five notes.
            Assert.Equal(5, notes.Count);
            Assert.Equal(new[] { false, true, false, false, true }, notes.Select(n => n.IsRest));
            Assert.True(notes[4].IsMeasureRest);
            Assert.Equal(new[] { 2, 2, 2, 6, 6 }, notes.Select(n => n.Duration));
            // The whole-bar rest has no type and is left out here; a dotted half is 0.5 + 0.25 =
            // 0.75.
            Assert.Equal(new[] { 0.25, 0.25, 0.25, 0.75 }, notes.Take(4).Select(n => Duration.ValueOf(n.Type, n.NumberOfDots, null, null).RatioToFullNote));

            var chordTone = Assert.Single(notes[2].ChordNotes);
            Assert.True(chordTone.IsChordTone);
            Assert.Equal(('C', 1, 5), (chordTone.Pitch.Step, chordTone.Pitch.Alter, chordTone.Pitch.Octave));

            var calculator = new FrequencyCalculator(440, 0);
            var frequencies = notes.Where(n => !n.IsRest).Select(n => calculator.CalculateFrequency(n.Pitch.Octave, n.Pitch.Step, n.Pitch.Alter)).ToList();
            // Against A4 = 440, F#4 is three semitones down, 440 × 2^(-3/12) ≈ 369.99, and B flat
            // 2 is 23 down, 440 × 2^(-23/12) ≈ 116.54.
            Assert.Equal(new[] { 369.99, 440.0, 116.54 }, frequencies.Select(f => Math.Round(f, 2)));
        }

        [Fact]
        public void AttributesCarryIntoLaterPartsAndModeAndClefFollowTheMappingRules()
        {
            // The second string becomes part P2, whose only measure sets no attributes of its own.
            var score = Parse(
                "<measure><attributes><divisions>4</divisions><key><fifths>0</fifths><mode>minor</mode></key>"
                + "<time><beats>6</beats><beat-type>8</beat-type></time><clef><sign>G</sign></clef></attributes>" + N("A", 4, 4, "quarter") + "</measure>"
                + "<measure><attributes><key><fifths>3</fifths><mode>dorian</mode></key><clef><sign>G</sign><line>1</line></clef></attributes></measure>",
                "<measure>" + N("E", 5, 4, "quarter") + "</measure>");

            var measures = ScoreMapper.FromMusicXmlModel(score);

            // A G clef without a line sits on line 2 (treble); any other clef maps to bass.
            Assert.Equal(new[] { ClefInfo.Treble, ClefInfo.Bass, ClefInfo.Bass }, measures.Select(m => m.ClefInfo));
            // The dorian mode maps to major, just as a missing mode does.
            Assert.Equal(new[] { new KeyInfo(0, KeyType.Minor), new KeyInfo(3, KeyType.Major), new KeyInfo(3, KeyType.Major) }, measures.Select(m => m.KeyInfo));
            Assert.All(measures, m => Assert.Equal(new BarInfo(6, 8), m.BarInfo));
            // Divisions, time, key and clef from the first part carry into the measure of the
            // second part.
            Assert.Equal(4, measures[2].MusicXmlDivisions);
        }

        [Fact]
        public void MappingFailsWithoutDivisionsAndOnANonNumericBeatType()
        {
            var noDivisions = Parse("<measure>" + N("A", 4, 1, "quarter") + "</measure>");
            // Without any divisions value the mapper throws a NullReferenceException whose message
            // names divisions; a non-numeric beat type throws exactly Exception with the text
            // quoted.
            var ex = Assert.Throws<NullReferenceException>(() => ScoreMapper.FromMusicXmlModel(noDivisions));
            Assert.Contains("divisions", ex.Message);

            var symbolic = Parse("<measure><attributes><divisions>1</divisions><time><beats>4</beats><beat-type>x</beat-type></time></attributes></measure>");
            Assert.Contains("\"x\"", Assert.Throws<Exception>(() => ScoreMapper.FromMusicXmlModel(symbolic)).Message);
        }

        [Fact]
        public void ParserReadsTiesTupletsBeamsSlursAndDynamicsAndSkipsGraceNotes()
        {
            // The grace note has no duration and is dropped from the notes; the dynamics direction
            // before it lands on the first real note.
            var score = Parse("<measure>" + Divisions
                + "<direction><direction-type><dynamics><mf/></dynamics></direction-type></direction>"
                + "<note><grace/><pitch><step>D</step><octave>4</octave></pitch><type>eighth</type></note>"
                + N("C", 4, 3, "quarter", 0, "<dot/><stem default-y=\"-45\">up</stem><notations><tied type=\"start\"/></notations>")
                + N("C", 4, 1, "eighth", 0, "<notations><tied type=\"stop\"/></notations>")
                + N("E", 4, 1, "eighth", -1, "<accidental>flat</accidental><time-modification><actual-notes>3</actual-notes><normal-notes>2</normal-notes></time-modification>"
                    + "<beam number=\"1\">begin</beam><beam number=\"2\">forward hook</beam>"
                    + "<notations><tuplet type=\"start\"/><slur type=\"start\" number=\"2\" placement=\"below\"/><articulations><staccato default-y=\"10\"/></articulations></notations>")
                + "</measure>");

            var notes = ScoreMapper.FromMusicXmlModel(score).Single().Notes;

            Assert.Equal(3, notes.Count);
            Assert.Equal(DynamicsType.Mf, notes[0].Dynamics.Type);
            Assert.Equal((StemType.Up, -45f), (notes[0].Stem.Type, notes[0].Stem.DefaultY.Value));
            // With 2 divisions per quarter and 16 sixty-fourths per quarter, duration 3 gives 3 /
            // 2 × 16 = 24 and duration 1 gives 8.
            Assert.Equal(new[] { 24, 8, 8 }, notes.Select(n => n.DurationIn64th));
            // C4 is MIDI note 60, and E flat 4, three semitones higher, is 63.
            Assert.Equal(new[] { 60, 60, 63 }, notes.Select(n => n.MidiNote));
            Assert.Equal(new[] { StartStop.Start, StartStop.Stop }, notes.Take(2).Select(n => n.Notations.Ties.Single().Type));

            var triplet = notes[2];
            Assert.Equal(Accidental.Flat, triplet.Accidental);
            // An eighth (1/8) inside a three-in-the-time-of-two tuplet lasts 1/8 × 2/3 = 1/12 of a
            // whole note.
            Assert.Equal(1 / 12d, Duration.ValueOf(triplet.Type, 0, triplet.TimeModifications.ActualNotes, triplet.TimeModifications.NormalNotes).RatioToFullNote, 10);
            Assert.Equal(new[] { (1, BeamValue.Begin), (2, BeamValue.ForwardHook) }, triplet.Beams.Select(b => (b.Key, b.Value)));
            // A tuplet element without a number attribute reads as number 1.
            Assert.Equal((1, StartStop.Start), (triplet.Notations.Tuplets.Single().Number, triplet.Notations.Tuplets.Single().Type));
            var slur = triplet.Notations.Slurs.Single();
            Assert.Equal((2, StartStopContinue.Start, Placement.Below), (slur.Number.Value, slur.Type, slur.Placement.Value));
            Assert.Equal(ArticlulationType.Staccato, triplet.Notations.Articulations.Single().Type);
        }

        [Fact]
        public void DurationsAddHalfPerDotScaleByTupletRatioAndRejectUnknownTypes()
        {
            // Each dot adds half of the previous addition: 0.25 + 0.125 + 0.0625 = 0.4375.
            Assert.Equal(0.4375, Duration.ValueOf("quarter", 2, null, null).RatioToFullNote);
            Assert.Equal(0.1875 * 2 / 3, Duration.ValueOf("eighth", 1, 3, 2).RatioToFullNote, 10);
            // Equal arguments give back the very same instance, not just an equal one.
            Assert.Same(Duration.ValueOf("half", 1, 1, 1), Duration.ValueOf("half", 1, 1, 1));
            // A capitalised type name is not recognised and throws.
            Assert.Throws<InvalidOperationException>(() => Duration.ValueOf("Quarter", 0, null, null));
        }

        [Fact]
        public void FrequencyFollowsAlterOctaveTuneAndTransposition()
        {
            // B flat 3 is eleven semitones below A4: 440 × 2^(-11/12) ≈ 233.08.
            Assert.Equal(233.08, Math.Round(new FrequencyCalculator(440, 0).CalculateFrequency(3, 'B', -1), 2));
            // A B-flat instrument sounds a written C5 two semitones lower, here against A4 = 442.
            Assert.Equal(468.28, Math.Round(new FrequencyCalculator(442, -2).CalculateFrequency(5, 'C', 0), 2));
        }
    }
}
