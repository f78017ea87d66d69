/*
 * Lays out and draws one staff line of a piano score onto a SkiaSharp canvas: the staff, its clef,
 * key signature and time signature, then the note and rest entries with their beams, slurs and
 * ties. The constructor turns the parsed notes into canvas entries once. Each Draw call then
 * places every entry horizontally by its duration relative to the shortest note. The note list,
 * the entry list and the per-entry DrawInfo array share one index, so entry i always belongs to
 * note i. Beams, slurs and ties are collected into BeamInfo, SlurInfo and TieInfo records by
 * scanning the notes left to right and pairing start markers with stop markers, and only
 * afterwards are handed to their drawers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using MusicXml.Lib.Domain;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Welrito.LiveFeedback.Lib;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Drawers;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.FontMapping;
using Welrito.Mobile.CanvasComponents.FontMapping.Types;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.Common;
using Welrito.ScoresParser.Lib.Domain;

namespace Welrito.Mobile.CanvasComponents.Piano
{
    public class GrandStaffLine
    {
        /// <summary>
        /// Half the vertical distance between two adjacent staff lines, in unscaled Forms units.
        /// DrawSystem steps by twice this value, and key signature accidentals are placed in
        /// multiples of it.
        /// </summary>
        public const float FormsHalflineHeight = 8.0f;

        /// <summary>
        /// Stroke width of the staff lines before scaling.
        /// </summary>
        private const float FormsLineThickness = 1.0f;

        /// <summary>
        /// Length of the short beam stub drawn toward a neighbouring note for BeginContinue and
        /// ContinueEnd beams.
        /// </summary>
        private const float FormsHookWidth = 10.0f;

        /// <summary>
        /// Unscaled x at which the first entry starts, which leaves room for the clef, key
        /// signature and time signature in front of it.
        /// </summary>
        public const float LeftPaddingBeforeFirstNote = 220.0f;

        /// <summary>
        /// Horizontal offset of the clef from the left end of the staff, before scaling.
        /// </summary>
        private const float LeftClefPadding = 15.0f;

        /// <summary>
        /// Offset of the first key signature accidental from the left end of the staff, before
        /// scaling.
        /// </summary>
        private const float LeftKeySignaturePadding = 80.0f;

        /// <summary>
        /// Offset of both time signature digits from the left end of the staff, before scaling.
        /// </summary>
        private const float LeftTimeSignaturePadding = 120.0f;

        /// <summary>
        /// Distance from the top staff line down to the numerator's baseline, before scaling.
        /// </summary>
        private const float FormsBeatSignYOffset = 16.0f;

        private const int FormsBeatSignFontSize = 64;

        /// <summary>
        /// Baseline offset of the clef glyph below the top staff line. For a bass clef,
        /// FormsBassClefYOffset is added, giving 48 - 30.5 = 17.5 units.
        /// </summary>
        private const float FormsClefYOffset = 48.0f;

        private const float FormsClefFontSize = 65.0f;

        private const float FormsBassClefYOffset = -30.5f;

        /// <summary>
        /// Base widths per shortest-note unit. The width is chosen by whether the shortest note on
        /// the line is shorter than, equal to, or longer than an eighth (8 sixty-fourths).
        /// </summary>
        private const int NoteDurationBaseWidthShorterThanEighths = 35;
        private const int NoteDurationBaseWidthEighths = 50;
        private const int NoteDurationBaseWidthLongerThanEighths = 80;

        private readonly KeyInfo _keyInfo;
        private readonly BarInfo _barInfo;
        private readonly ClefInfo _clefInfo;
        /// <summary>
        /// Duration of the shortest note on the line, in the same units as Note.DurationIn64th. It
        /// is the divisor for every entry width, so a value of 0 produces infinite or NaN widths
        /// from the float division.
        /// </summary>
        private readonly int _typeDurationOfShortestNote;
        /// <summary>
        /// Kept by reference, not copied. The entries are built from it in the constructor, while
        /// the x positions are recomputed from it on each Draw.
        /// </summary>
        private readonly List<Note> _notes;
        /// <summary>
        /// Holds exactly one entry per element of _notes. Chord tones sit inside the entry's
        /// ChordNoteEntries, not in this list, which keeps the indices aligned.
        /// </summary>
        private readonly List<CanvasPianoEntry> _canvasPianoEntries;
        private readonly CanvasBeamDrawer _canvasBeamDrawer;
        private readonly CanvasSlurDrawer _canvasSlurDrawer;
        private readonly CanvasTieDrawer _canvasTieDrawer;

        /// <summary>
        /// Maps clefs, accidentals and time signature numbers to glyph characters, which are drawn
        /// with the Bravura typeface from the score sheet's font reader.
        /// </summary>
        private readonly ICharMapper _charMapper = new BravuraCharMapper();

        /// <summary>
        /// All three drawers share the score sheet's SKResources. The entries are built last,
        /// because BuildCanvasEntries reads _notes and _clefInfo, which must already be assigned.
        /// </summary>
        public GrandStaffLine(CanvasPianoScoreSheet scoreSheet, ClefInfo clefInfo, KeyInfo keyInfo, BarInfo barInfo, List<Note> notes, int typeDurationOfShortestNote)
        {
            _clefInfo = clefInfo;
            _keyInfo = keyInfo;
            _barInfo = barInfo;
            _notes = notes;
            _typeDurationOfShortestNote = typeDurationOfShortestNote;

            _canvasBeamDrawer = new CanvasBeamDrawer(scoreSheet.SKResources);
            _canvasSlurDrawer = new CanvasSlurDrawer(scoreSheet.SKResources);
            _canvasTieDrawer = new CanvasTieDrawer(scoreSheet.SKResources);

            _canvasPianoEntries = BuildCanvasEntries(scoreSheet);
        }

        /// <summary>
        /// A fixed value that equals the staff span DrawSystem draws: 8 half-line heights of 8
        /// units.
        /// </summary>
        public float FormsHeight => 64f;

        /// <summary>
        /// Walks the notes with a running unscaled x that starts at LeftPaddingBeforeFirstNote.
        /// Each note's DrawInfo is shifted by the horizontally adapted x and by the scaled top
        /// margin, and x then advances by that note's width. For example, with a shortest note of
        /// 8, a quarter (16) followed by an eighth puts the eighth at 220 + 100 = 320 before
        /// scaling.
        /// </summary>
        private DrawInfo[] BuildEntryDrawInfos(DrawInfo drawInfo, float topMargin)
        {
            float xPosition = LeftPaddingBeforeFirstNote;
            DrawInfo[] entryDrawInfos = new DrawInfo[_notes.Count];

            for (int i = 0; i < _notes.Count; i++)
            {
                entryDrawInfos[i] = drawInfo.GetWithNewCoordinates(
                    drawInfo.TranslateX(drawInfo.ScalingInfo.ScaleWithHorizontalAdaption(xPosition)),
                    drawInfo.TranslateY(topMargin));

                xPosition += GetNoteWidthFromTypeDuration(_notes[i].DurationIn64th);
            }

            return entryDrawInfos;
        }

        /// <summary>
        /// Width = (duration / shortest duration) * base width. For example, with a shortest note
        /// of 4 (a sixteenth) the base is 35, so a quarter of 16 gets 16 / 4 * 35 = 140 units. The
        /// three tests are mutually exclusive, so exactly one base width applies.
        /// </summary>
        public float GetNoteWidthFromTypeDuration(int typeDuration)
        {
            int noteDurationBaseWidth = 0;
            if (_typeDurationOfShortestNote < 8)
            {
                noteDurationBaseWidth = NoteDurationBaseWidthShorterThanEighths;
            }
            if (_typeDurationOfShortestNote == 8)
            {
                noteDurationBaseWidth = NoteDurationBaseWidthEighths;
            }
            if (_typeDurationOfShortestNote > 8)
            {
                noteDurationBaseWidth = NoteDurationBaseWidthLongerThanEighths;
            }

            return ((float)typeDuration / _typeDurationOfShortestNote) * noteDurationBaseWidth;
        }

        /// <summary>
        /// Builds one entry per note, so indices stay aligned with _notes. IsRest is compared to
        /// true, which means a null value is treated as a note, not a rest.
        /// </summary>
        private List<CanvasPianoEntry> BuildCanvasEntries(CanvasPianoScoreSheet scoreSheet)
        {
            var entries = new List<CanvasPianoEntry>();

            foreach (var note in _notes)
            {
                if (note.IsRest == true)
                {
                    entries.Add(CreateRest(note));
                }
                else
                {
                    // The clef is mapped again for every note even though it is the same for the
                    // whole line; it decides each note's vertical score position.
                    var clef = AKUtil.MapClef(_clefInfo);
                    entries.Add(CreateNote(note, clef, scoreSheet));

                    foreach (var chordNote in note.ChordNotes)
                    {
                        // Last() is the entry for the note just added, so every chord tone is
                        // attached to its base note rather than taking its own index.
                        entries.Last().ChordNoteEntries.Add(CreateNote(chordNote, clef, scoreSheet));
                    }
                }
            }

            return entries;
        }

        private CanvasPianoEntry CreateRest(Note note)
        {
            CanvasEntryLength length;
            // A measure rest always takes the full (whole) length, whatever its note type says.
            // Any other rest is sized from its type string and can throw for an unsupported type.
            if (note.IsMeasureRest == true)
            {
                length = CanvasEntryLength.Full;
            }
            else
            {
                length = GetLength(note.Type);
            }

            return new CanvasPianoRest(length, note.NumberOfDots, note.Notations);
        }

        /// <summary>
        /// The vertical position comes from the pitch's octave and step under the given clef.
        /// Length, dots, stem, beams, accidental, notations, dynamics and the label are passed
        /// through to the canvas note.
        /// </summary>
        public CanvasPianoEntry CreateNote(Note note, Clef clef, CanvasPianoScoreSheet scoreSheet)
        {
            var pitch = note.Pitch;
            var scorePosition = AKUtil.GetScorePosition(pitch.Octave, pitch.Step, clef);
            var length = GetLength(note.Type);

            return new CanvasPianoNote(length, note.NumberOfDots, scorePosition, note.Stem, note.Beams, note.Accidental, note.Notations, note.Dynamics, GetNoteLabel(note, scoreSheet));
        }

        /// <summary>
        /// Looks the label up first by pitch step and then by alteration. It returns an empty
        /// string when the resources, texts or label table are missing, or when either lookup finds
        /// nothing.
        /// </summary>
        private string GetNoteLabel(Note note, CanvasPianoScoreSheet scoreSheet)
        {
            var labelMapping = scoreSheet.SKResources?.Texts?.NoteLabels;
            if (note != null && labelMapping != null && labelMapping.TryGetValue(note.Pitch.Step, out IDictionary<int, string> alteration)
                && alteration.TryGetValue(note.Pitch.Alter, out string label))
            {
                return label;
            }

            return string.Empty;
        }

        /// <summary>
        /// Translates note type names as they appear in MusicXML. Any other value, including null,
        /// throws, which stops construction of the whole line.
        /// </summary>
        private static CanvasEntryLength GetLength(string type)
        {
            switch (type)
            {
                case "64th":
                    return CanvasEntryLength.SixtyFourth;
                case "32nd":
                    return CanvasEntryLength.ThirtySecond;
                case "16th":
                    return CanvasEntryLength.Sixteenth;
                case "eighth":
                    return CanvasEntryLength.Eighth;
                case "quarter":
                    return CanvasEntryLength.Quarter;
                case "half":
                    return CanvasEntryLength.Half;
                case "whole":
                    return CanvasEntryLength.Full;
                default:
                    throw new ArgumentOutOfRangeException("unsupported entry type " + type);
            }
        }

        /// <summary>
        /// Paints from back to front: the staff lines first, then clef, key signature and time
        /// signature, and the entries last. Vertical values and left padding are scaled without
        /// horizontal adaption, whereas entry x positions use the adapted scale.
        /// </summary>
        public void Draw(DrawInfo drawInfo, CanvasPianoScoreSheet scoreSheet, float formsTopMargin, float formsLeftLinePadding, float xOfLastBarLine)
        {
            float halfLineHeight = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsHalflineHeight);
            float topMargin = drawInfo.ScalingInfo.ScaleWithoutAdaption(formsTopMargin);
            float leftLinePadding = drawInfo.ScalingInfo.ScaleWithoutAdaption(formsLeftLinePadding);

            // draw 5 lines with start line
            SKPaint lineStyle = StyleCache.GetStyle(StyleCacheKey.SystemLine, drawInfo, () => new SKPaint()
            {
                IsAntialias = SKConstants.UseAntialiasing,
                Color = Color.Black.ToSKColor(),
                StrokeWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsLineThickness)
            });
            // The staff top is the scaled top margin translated into canvas coordinates; the clef
            // and both signatures below are measured from the same y.
            DrawSystem(drawInfo, halfLineHeight, drawInfo.TranslateY(topMargin), leftLinePadding, lineStyle, xOfLastBarLine);

            DrawClef(drawInfo, scoreSheet, drawInfo.TranslateY(topMargin), leftLinePadding);
            // The measured width it returns is not used here.
            DrawKeySignature(drawInfo, scoreSheet, drawInfo.TranslateY(topMargin), leftLinePadding);
            // Placed at the fixed LeftTimeSignaturePadding, independent of how many accidentals
            // the key signature drew.
            DrawTimeSignature(drawInfo, scoreSheet, drawInfo.TranslateY(topMargin), leftLinePadding);

            // Receives the scaled but untranslated top margin, because BuildEntryDrawInfos applies
            // TranslateY itself.
            DrawEntries(drawInfo, scoreSheet, topMargin);
        }

        /// <summary>
        /// Beams, slurs and ties come after the notes and rests, and they read BeamAnchor and the
        /// slur and tie anchors from the CanvasPianoNote entries.
        /// </summary>
        private void DrawEntries(DrawInfo drawInfo, CanvasPianoScoreSheet scoreSheet, float topMargin)
        {
            DrawInfo[] entryDrawInfos = BuildEntryDrawInfos(drawInfo, topMargin);

            DrawNotes(scoreSheet, entryDrawInfos);

            DrawRests(scoreSheet, entryDrawInfos);

            DrawBeams(drawInfo, entryDrawInfos);

            DrawSlurs(drawInfo, entryDrawInfos);

            DrawTies(drawInfo, entryDrawInfos);
        }

        private void DrawNotes(CanvasPianoScoreSheet scoreSheet, DrawInfo[] entryDrawInfos)
        {
            // The index advances for every entry, rests included, so entryDrawInfos and _notes
            // stay aligned with the entry being drawn.
            int noteIndex = 0;
            foreach (var note in _canvasPianoEntries)
            {
                if (note is CanvasPianoNote baseNote)
                {
                    baseNote.Draw(entryDrawInfos[noteIndex], scoreSheet, GetNoteWidthFromTypeDuration(_notes[noteIndex].DurationIn64th), false, null);

                    foreach (var chordNote in baseNote.ChordNoteEntries)
                    {
                        if (chordNote is CanvasPianoNote chordNoteBase)
                        {
                            // Chord tones reuse the base note's DrawInfo and width. The true flag
                            // and the base note let the chord tone draw relative to it.
                            chordNoteBase.Draw(entryDrawInfos[noteIndex], scoreSheet, GetNoteWidthFromTypeDuration(_notes[noteIndex].DurationIn64th), true, baseNote);
                        }
                    }
                }

                noteIndex++;
            }
        }

        /// <summary>
        /// Draws only the rest entries, with the same index bookkeeping as DrawNotes.
        /// </summary>
        private void DrawRests(CanvasPianoScoreSheet scoreSheet, DrawInfo[] entryDrawInfos)
        {
            int noteIndex = 0;
            foreach (var rest in _canvasPianoEntries)
            {
                if (rest is CanvasPianoRest canvasRest)
                {
                    canvasRest.Draw(entryDrawInfos[noteIndex], scoreSheet);
                }

                noteIndex++;
            }
        }

        /// <summary>
        /// Collects beams per beam level (beam.Key - 1) and then draws them all. Begin opens a beam
        /// at the note's anchor, and End closes the first still-open beam of the same level.
        /// BeginContinue and ContinueEnd produce a separate short stub pointing toward the
        /// neighbouring note.
        /// </summary>
        private void DrawBeams(DrawInfo drawInfo, DrawInfo[] entryDrawInfos)
        {
            List<BeamInfo> beamInfos = new List<BeamInfo>();
            // The stub length is horizontally adapted, matching the adapted x spacing of the
            // entries.
            float beamHookWidth = drawInfo.ScalingInfo.ScaleWithHorizontalAdaption(FormsHookWidth);

            for (int i = 0; i < _notes.Count; i++)
            {
                var entryDrawInfo = entryDrawInfos[i];
                var note = _notes[i];

                foreach (var beam in note.Beams)
                {
                    bool beamContinuesInPreviousEntry = false;

                    switch (beam.Value)
                    {
                        case BeamValue.Begin:
                            BeamInfo beginBeamInfo = new BeamInfo()
                            {
                                NoteIndex = i,
                                Beam = beam,
                                Stem = note.Stem,
                                BeamIndex = beam.Key - 1,
                                StartAnchor = entryDrawInfo.Translate((_canvasPianoEntries[i] as CanvasPianoNote).BeamAnchor)
                            };
                            beamInfos.Add(beginBeamInfo);
                            // Inside the switch, continue moves on to the next beam of this note
                            // and skips the stub code below; break, used only for BeginContinue
                            // and ContinueEnd, falls through to it.
                            continue;

                        case BeamValue.End:
                            {
                                int beamIndex = beam.Key - 1;
                                // First throws when an End has no open beam of the same level.
                                // With nested levels, each level pairs separately.
                                var onGoingBeam = beamInfos.First(bi => bi.BeamIndex == beamIndex && !bi.Complete);
                                onGoingBeam.EndAnchor = entryDrawInfo.Translate((_canvasPianoEntries[i] as CanvasPianoNote).BeamAnchor);
                                onGoingBeam.Complete = true;
                                // The stem of the closing note replaces the one recorded at Begin,
                                // so the drawer uses the end note's stem.
                                onGoingBeam.Stem = note.Stem;
                            }
                            continue;

                        case BeamValue.BeginContinue:
                            beamContinuesInPreviousEntry = true;
                            break;

                        case BeamValue.ContinueEnd:
                            break;

                        // Continue and any other beam values add nothing; a continued beam is
                        // drawn as one line from its Begin anchor to its End anchor.
                        default:
                            continue;
                    }

                    // BeginContinue searches forward and ContinueEnd searches backward, and the
                    // loop skips rests until it reaches a note entry. If no note lies in that
                    // direction, the index leaves the list and the indexer throws.
                    int otherEntryIndex = beamContinuesInPreviousEntry ? i + 1 : i - 1;
                    var otherEntry = _canvasPianoEntries[otherEntryIndex];
                    while (otherEntry is CanvasPianoNote == false)
                    {
                        otherEntry = _canvasPianoEntries[beamContinuesInPreviousEntry ? ++otherEntryIndex : --otherEntryIndex];
                    }

                    var otherCanvasPiano = (CanvasPianoNote)otherEntry;
                    var otherEntryDrawInfo = entryDrawInfos[otherEntryIndex];

                    var anchorOfCurrentEntry = otherEntryDrawInfo.Translate(otherCanvasPiano.BeamAnchor);
                    var anchorOfOtherEntry = entryDrawInfo.Translate((_canvasPianoEntries[i] as CanvasPianoNote).BeamAnchor);
                    // dx and dy point from this note's anchor (anchorOfOtherEntry) to the
                    // neighbour's anchor (anchorOfCurrentEntry).
                    var dx = anchorOfCurrentEntry.X - anchorOfOtherEntry.X;
                    var dy = anchorOfCurrentEntry.Y - anchorOfOtherEntry.Y;
                    var gradientLength = MathF.Sqrt(Square(dx) + Square(dy));
                    // Simplifies to hookWidth / length, so the stub's start lies exactly one hook
                    // width along the line toward the neighbour. For example, with this anchor at
                    // (100,50), the neighbour at (200,50) and a hook of 10, length is 100,
                    // proportion is 0.1 and the start is (110,50).
                    var proportion = 1f - ((gradientLength - beamHookWidth) / gradientLength);
                    var calculatedStartAnchor = new SKPoint(anchorOfOtherEntry.X + dx * proportion, anchorOfOtherEntry.Y + dy * proportion);

                    // The stub is stored as already complete and runs from the computed point back
                    // to this note's own anchor.
                    BeamInfo beamInfo = new BeamInfo()
                    {
                        NoteIndex = i,
                        Beam = beam,
                        Stem = note.Stem,
                        BeamIndex = beam.Key - 1,
                        StartAnchor = calculatedStartAnchor,
                        EndAnchor = anchorOfOtherEntry,
                        Complete = true
                    };
                    beamInfos.Add(beamInfo);
                }
            }

            foreach (var beamInfo in beamInfos)
            {
                _canvasBeamDrawer.DrawBeam(drawInfo, beamInfo.Stem, beamInfo.Beam, beamInfo.StartAnchor, beamInfo.EndAnchor);
            }
        }

        /// <summary>
        /// A slur placed under the notes curves upward, so it uses the anchors below the notes. For
        /// Orientation.Under this depends on placement; any other orientation is not concave.
        /// </summary>
        private bool IsSlurConcave(Slur slur)
        {
            if (slur.Orientation == Orientation.Under)
            {
                return slur.Placement == Placement.Below;
            }

            return false;
        }

        /// <summary>
        /// Pairs numbered slur starts and stops into SlurInfo records. It also records the anchor
        /// and DrawInfo of every entry between them, so the drawer can keep the curve clear of
        /// intermediate notes. Slurs without a number are ignored.
        /// </summary>
        private void DrawSlurs(DrawInfo drawInfo, DrawInfo[] entryDrawInfos)
        {
            List<SlurInfo> slurInfos = new List<SlurInfo>();

            for (int i = 0; i < _notes.Count; i++)
            {
                var entryDrawInfo = entryDrawInfos[i];
                var note = _notes[i];

                foreach (var slur in note.Notations.Slurs)
                {
                    if (slur.Number != null)
                    {
                        // Slur numbers start at 1, and the zero-based index picks both the pairing
                        // and the anchor slot inside the note's AboveSlurAnchors or
                        // BelowSlurAnchors.
                        int slurIndex = slur.Number.Value - 1;

                        switch (slur.Type)
                        {
                            case StartStopContinue.Continue:
                                // Continue markers add nothing; only start and stop shape the
                                // curve.
                                continue;

                            case StartStopContinue.Start:
                                bool concave = IsSlurConcave(slur);
                                SlurInfo slurInfo = new SlurInfo()
                                {
                                    NoteIndex = i,
                                    SlurIndex = slurIndex,
                                    StartAnchor = concave ? (_canvasPianoEntries[i] as CanvasPianoNote).BelowSlurAnchors[slurIndex] : (_canvasPianoEntries[i] as CanvasPianoNote).AboveSlurAnchors[slurIndex],
                                    StartDrawInfo = entryDrawInfo,
                                    AnchorsInsideSlur = new List<SKPoint>(),
                                    DrawInfosInsideSlur = new List<DrawInfo>(),
                                    Concave = concave
                                };
                                slurInfos.Add(slurInfo);
                                continue;

                            case StartStopContinue.Stop:
                                {
                                    // Pairs with the first open slur of the same number, so slurs
                                    // with different numbers can overlap. A stop with no open slur
                                    // makes First throw.
                                    var onGoingSlur = slurInfos.First(si => si.SlurIndex == slurIndex && !si.Complete);

                                    // Takes only entries strictly between start and stop. For
                                    // example, a slur starting at note 2 and stopping at note 5
                                    // collects the anchors of entries 3 and 4. The collected
                                    // anchors stay on the same side as the start (above or below).
                                    for (int j = onGoingSlur.NoteIndex + 1; j < i; j++)
                                    {
                                        onGoingSlur.AnchorsInsideSlur.Add(
                                            onGoingSlur.Concave
                                            ? (_canvasPianoEntries[j] as CanvasPianoNote).BelowSlurAnchors[slurIndex]
                                            : (_canvasPianoEntries[j] as CanvasPianoNote).AboveSlurAnchors[slurIndex]);
                                        onGoingSlur.DrawInfosInsideSlur.Add(entryDrawInfos[j]);
                                    }

                                    onGoingSlur.EndAnchor = onGoingSlur.Concave
                                        ? (_canvasPianoEntries[i] as CanvasPianoNote).BelowSlurAnchors[slurIndex]
                                        : (_canvasPianoEntries[i] as CanvasPianoNote).AboveSlurAnchors[slurIndex];
                                    onGoingSlur.EndDrawInfo = entryDrawInfo;
                                    onGoingSlur.Complete = true;
                                }
                                continue;

                            default:
                                continue;
                        }
                    }
                }
            }

            foreach (var slurInfo in slurInfos)
            {
                _canvasSlurDrawer.DrawSlur(
                    drawInfo,
                    slurInfo.StartAnchor,
                    slurInfo.StartDrawInfo,
                    slurInfo.EndAnchor,
                    slurInfo.EndDrawInfo,
                    slurInfo.AnchorsInsideSlur.ToArray(),
                    slurInfo.DrawInfosInsideSlur.ToArray(),
                    slurInfo.Concave);
            }
        }

        /// <summary>
        /// Pairs tie starts and stops into TieInfo records and draws each one. Ties carry no
        /// number, so a stop always closes the earliest open tie.
        /// </summary>
        private void DrawTies(DrawInfo drawInfo, DrawInfo[] entryDrawInfos)
        {
            List<TieInfo> tieInfos = new List<TieInfo>();

            for (int i = 0; i < _notes.Count; i++)
            {
                var entryDrawInfo = entryDrawInfos[i];
                var note = _notes[i];

                // Chord tones and notes that carry chord tones are skipped entirely, so only
                // single notes get ties.
                if (note.IsChordTone == true || note.ChordNotes.Count > 0)
                {
                    continue;
                }

                foreach (var tie in note.Notations.Ties)
                {
                    switch (tie.Type)
                    {
                        case StartStop.Start:
                            // A note whose stem is not upside down gets a tie below it, curving
                            // upward; otherwise the tie goes above.
                            bool concave = (_canvasPianoEntries[i] as CanvasPianoNote).StemUpsideDown == false;
                            TieInfo tieInfo = new TieInfo()
                            {
                                NoteIndex = i,
                                StartAnchor = concave ? (_canvasPianoEntries[i] as CanvasPianoNote).BelowTieAnchor : (_canvasPianoEntries[i] as CanvasPianoNote).AboveTieAnchor,
                                StartDrawInfo = entryDrawInfo,
                                Concave = concave
                            };
                            tieInfos.Add(tieInfo);
                            break;

                        case StartStop.Stop:
                            {
                                // A stop with no open tie is ignored instead of throwing. The end
                                // anchor is taken on the same side the start chose, whatever this
                                // note's own stem direction is.
                                var onGoingTie = tieInfos.FirstOrDefault(ti => ti.Complete == false);
                                if (onGoingTie == null)
                                {
                                    break;
                                }
                                onGoingTie.EndAnchor = onGoingTie.Concave
                                    ? (_canvasPianoEntries[i] as CanvasPianoNote).BelowTieAnchor
                                    : (_canvasPianoEntries[i] as CanvasPianoNote).AboveTieAnchor;
                                onGoingTie.EndDrawInfo = entryDrawInfo;
                                onGoingTie.Complete = true;
                            }
                            break;
                    }
                }
            }

            foreach (var tieInfo in tieInfos)
            {
                _canvasTieDrawer.DrawTie(
                    drawInfo,
                    tieInfo.StartAnchor,
                    tieInfo.StartDrawInfo,
                    tieInfo.EndAnchor,
                    tieInfo.EndDrawInfo,
                    tieInfo.Concave);
            }
        }

        /// <summary>
        /// Used for the Euclidean distance between beam anchors.
        /// </summary>
        private static float Square(float val) => val * val;

        /// <summary>
        /// Draws the numerator and denominator glyphs at the same x. The numerator sits
        /// FormsBeatSignYOffset below the staff top, and the denominator sits another four
        /// half-line heights of CanvasScoreLine below that.
        /// </summary>
        private void DrawTimeSignature(DrawInfo drawInfo, CanvasPianoScoreSheet scoreSheet, float yLinePos, float leftLinePadding)
        {
            var timeSignaturePadding = drawInfo.ScalingInfo.ScaleWithoutAdaption(LeftTimeSignaturePadding);

            SKPaint textStyle = StyleCache.GetStyle(StyleCacheKey.BeatSign, drawInfo, () => new SKPaint()
            {
                Typeface = scoreSheet.SKResources.SKFontReader.GetBravura(),
                TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsBeatSignFontSize),
                Color = Color.Black.ToSKColor()
            });

            var textNumerator = _charMapper.MapTimeSignatureNumberToChar(_barInfo.Numerator).ToString();
            var textNumeratorYOffset = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsBeatSignYOffset);
            drawInfo.Canvas.DrawText(textNumerator, drawInfo.TranslateX(leftLinePadding + timeSignaturePadding), yLinePos + textNumeratorYOffset, textStyle);

            var textDenominator = _charMapper.MapTimeSignatureNumberToChar(_barInfo.Denominator).ToString();
            // The numerator offset variable is reused, so the denominator's y is cumulative: the
            // beat-sign offset plus four half-lines.
            textNumeratorYOffset += drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsHalflineHeight * 4);
            drawInfo.Canvas.DrawText(textDenominator, drawInfo.TranslateX(leftLinePadding + timeSignaturePadding), yLinePos + textNumeratorYOffset, textStyle);
        }

        /// <summary>
        /// Draws the accidentals for the key's fifths under the line's clef, left to right, and
        /// returns their total width plus CanvasScoreLine.FormsMinSpacing. It returns 0 when the
        /// generator yields no accidentals.
        /// </summary>
        private float DrawKeySignature(DrawInfo drawInfo, CanvasPianoScoreSheet scoreSheet, float yLinePos, float leftLinePadding)
        {
            var keySignaturePadding = drawInfo.ScalingInfo.ScaleWithoutAdaption(LeftKeySignaturePadding);

            var scoreSheetElements = KeySignatureGenerator.GetKeySignatureEntries(_keyInfo.Fifths, AKUtil.MapClef(_clefInfo));
            if (scoreSheetElements.Length == 0)
            {
                return 0f; // skip empty key signature
            }

            float accumulatedOffset = 0f;
            SKPaint textStyle = StyleCache.GetStyle(StyleCacheKey.Music, drawInfo, () => new SKPaint()
            {
                IsAntialias = SKConstants.UseAntialiasing,
                Typeface = scoreSheet.SKResources.SKFontReader.GetBravura(),
                TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasEntry.FormsEntryFontSize),
                Color = Color.Black.ToSKColor()
            });

            foreach (var scoreSheetElement in scoreSheetElements)
            {
                var text = _charMapper.MapAccidentalToChar(scoreSheetElement.Accidental).ToString();

                // In measure-only mode nothing is painted, but the widths are still summed, so the
                // returned width is the same either way.
                if (!drawInfo.MeasureSizeOnly)
                {
                    // Position counts half-lines upward, so each step raises the glyph by 8
                    // unscaled units. For example, position 2 sits 16 units above position 0,
                    // before the entry y offset is added.
                    var textYOffset = ((-1 * scoreSheetElement.Position * FormsHalflineHeight) + CanvasEntry.FormsEntryYOffset);
                    var yCoord = drawInfo.ScalingInfo.ScaleWithoutAdaption(textYOffset) + yLinePos;

                    drawInfo.Canvas.DrawText(text, drawInfo.TranslateX(leftLinePadding + keySignaturePadding + accumulatedOffset), yCoord, textStyle);
                }

                // Each accidental is advanced by its own measured glyph width rather than by a
                // fixed step.
                accumulatedOffset += MeasurementUtil.AdaptiveMeasureText(textStyle, text, drawInfo.ScalingInfo);
            }

            // The minimum spacing is scaled and then horizontally adapted, the same way as the
            // measured text widths.
            accumulatedOffset += drawInfo.ScalingInfo.AdaptHorizontalScale(drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsMinSpacing));
            return accumulatedOffset;
        }

        /// <summary>
        /// Draws the clef glyph a fixed padding right of the staff start. Only the bass clef is
        /// shifted vertically; every other clef uses the plain 48-unit offset.
        /// </summary>
        private void DrawClef(DrawInfo drawInfo, CanvasPianoScoreSheet scoreSheet, float yLinePos, float leftLinePadding)
        {
            var clefPadding = drawInfo.ScalingInfo.ScaleWithoutAdaption(LeftClefPadding);

            var clef = AKUtil.MapClef(_clefInfo);
            SKPaint textStyle = StyleCache.GetStyle(StyleCacheKey.Clef, drawInfo, () => new SKPaint()
            {
                Typeface = scoreSheet.SKResources.SKFontReader.GetBravura(),
                TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsClefFontSize),
                Color = Color.Black.ToSKColor()
            });

            var text = _charMapper.MapClefToChar(clef).ToString();

            var textYOffset = FormsClefYOffset;
            if (clef == Welrito.Mobile.CanvasComponents.FontMapping.Types.Clef.Bass)
            {
                textYOffset += FormsBassClefYOffset;
            }
            var yCoord = drawInfo.ScalingInfo.ScaleWithoutAdaption(textYOffset);

            drawInfo.Canvas.DrawText(text, drawInfo.TranslateX(leftLinePadding + clefPadding), yLinePos + yCoord, textStyle);
        }

        /// <summary>
        /// Draws five horizontal lines from leftLinePadding to xOfLastBarLine, both translated by
        /// X, and then a vertical line joining them at the left end.
        /// </summary>
        private void DrawSystem(
            DrawInfo drawInfo,
            float halfLineHeight,
            float initialY,
            float leftLinePadding,
            SKPaint lineStyle,
            float xOfLastBarLine)
        {
            float rightLinePadding = xOfLastBarLine;
            float yCoordinate = initialY;

            for (int j = 0; j < 5; j++)
            {
                drawInfo.Canvas.DrawLine(drawInfo.TranslateX(leftLinePadding), yCoordinate, drawInfo.TranslateX(rightLinePadding), yCoordinate, lineStyle);

                // Two half-lines per step, so at a scale of 1 the lines fall at y, y+16, y+32,
                // y+48 and y+64.
                yCoordinate += halfLineHeight * 2;
            }

            // Eight half-line heights reach exactly from the top line to the bottom line.
            drawInfo.Canvas.DrawLine(drawInfo.TranslateX(leftLinePadding), initialY, drawInfo.TranslateX(leftLinePadding), initialY + halfLineHeight * 8, lineStyle);
        }
    }

    /// <summary>
    /// A slur assembled by DrawSlurs. It is created at a start, with empty inside lists, and is
    /// filled and marked Complete at the matching stop.
    /// </summary>
    public class SlurInfo
    {
        /// <summary>
        /// Index of the starting entry; the stop collects inside anchors from the entry after this
        /// one.
        /// </summary>
        public int NoteIndex { get; set; }

        /// <summary>
        /// Zero-based from the slur number. Among open slurs, it is what a stop matches against.
        /// </summary>
        public int SlurIndex { get; set; }

        public SKPoint StartAnchor { get; set; }

        public DrawInfo StartDrawInfo { get; set; }

        public SKPoint EndAnchor { get; set; }

        public DrawInfo EndDrawInfo { get; set; }

        /// <summary>
        /// Parallel to DrawInfosInsideSlur: element k of both lists describes the same intermediate
        /// entry.
        /// </summary>
        public List<SKPoint> AnchorsInsideSlur { get; set; }

        public List<DrawInfo> DrawInfosInsideSlur { get; set; }

        /// <summary>
        /// True when the below anchors are used, for a slur that curves upward under the notes.
        /// </summary>
        public bool Concave { get; set; }

        /// <summary>
        /// Open slurs have this false; a stop matches only slurs still false here, so a closed slur
        /// is never matched again.
        /// </summary>
        public bool Complete { get; set; }
    }

    /// <summary>
    /// A tie assembled by DrawTies. It is created at a start and completed by the first stop that
    /// finds it still open.
    /// </summary>
    public class TieInfo
    {
        public int NoteIndex { get; set; }

        public SKPoint StartAnchor { get; set; }

        public DrawInfo StartDrawInfo { get; set; }

        public SKPoint EndAnchor { get; set; }

        public DrawInfo EndDrawInfo { get; set; }

        /// <summary>
        /// True when the below tie anchors were chosen, which follows from the starting note's stem
        /// direction.
        /// </summary>
        public bool Concave { get; set; }

        /// <summary>
        /// Stops match only ties whose value is still false, in creation order.
        /// </summary>
        public bool Complete { get; set; }
    }
}
