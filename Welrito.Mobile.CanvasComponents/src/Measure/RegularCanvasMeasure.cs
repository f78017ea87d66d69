/*
 * Builds one measure of a score from parsed MusicXML notes and rests, lays out each entry
 * horizontally, and draws the entries with their beams, slurs, ties and tuplet brackets. Callers
 * add entries through CreateRest and CreateNote, then call FinishEntries to move them into the
 * array that drawing reads. InternalMeasureDraw first computes one DrawInfo per entry, either from
 * accumulated entry widths or from MusicXML x positions. It then walks the entries in order,
 * pairing start and stop markings by number, draws each entry, and returns the measure width.
 * Slurs and ties that start before this measure are found by following predecessor links and
 * reading the start notes, draw infos and width those measures stored during their own most recent
 * draw, so predecessors must be drawn first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MusicXml.Lib.Domain;
using NLog;
using Welrito.Mobile.CanvasComponents.Drawers;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.FontMapping.Types;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.Util;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.Measure
{
   public class RegularCanvasMeasure : CanvasMeasure
   {
      private static readonly Logger LOG = LogManager.GetCurrentClassLogger();

      /// <summary>
      /// Upper bound on how many predecessor measures a slur or tie stop may walk back through;
      /// past it the error is logged and that slur or tie is not drawn.
      /// </summary>
      private const int MAX_DEPTH = 100;
      /// <summary>
      /// Unscaled hook length; InternalMeasureDraw scales it into dx, the length of a beam hook
      /// along the line to the neighbouring note.
      /// </summary>
      private const float BEAM_HOOK_LENGTH = 10f;
      /// <summary>
      /// When set, entries are shifted so the first one sits at MusicXML x 16, and the measure
      /// width is reduced by the same shift.
      /// </summary>
      private readonly bool hasPrefixSpace;
      /// <summary>
      /// Clamped to at least 100 in the constructor, so a missing or tiny MusicXML width still
      /// yields a usable measure.
      /// </summary>
      private readonly float musicXmlWidth;
      private readonly int musicXmlDivisions;
      /// <summary>
      /// Staging list filled by Add; FinishEntries moves its contents into entryArray, which is
      /// what drawing reads.
      /// </summary>
      private readonly IList<CanvasEntry> entries = new List<CanvasEntry>();
      /// <summary>
      /// Neighbour links used when a slur or tie stop has no matching start in this measure; Reset
      /// clears them.
      /// </summary>
      private RegularCanvasMeasure predecessor;
      private RegularCanvasMeasure successor;

      // open slurs by slur number
      private CanvasNote[] slurStartNotes;
      /// <summary>
      /// Slur state is indexed by slur number minus one, so numbers 1 to 6 fit; the arrays are
      /// recreated on every draw and read by successor measures afterwards.
      /// </summary>
      private int[] slurStartIndices;
      private bool[] slurPlacedBelow;
      private DrawInfo[] slurStartDrawInfos;

      /// <summary>
      /// Width computed by the most recent draw; successors read it as an offset when a slur or tie
      /// crosses measures, and this measure reads its own stored value before overwriting it at the
      /// end of a draw.
      /// </summary>
      private float measureWidth;

      // open tie
      private CanvasNote tieStartNote;
      /// <summary>
      /// Ties carry no number here, so only one tie can be open at a time; a new start overwrites
      /// the previous one.
      /// </summary>
      private DrawInfo tieStartDrawInfo;

      /// <summary>
      /// One DrawInfo per entry, index-aligned with entryArray and rebuilt on every draw; successor
      /// measures read it to place notes that lie under a slur.
      /// </summary>
      public DrawInfo[] DrawInfos;

      public RegularCanvasMeasure PredecessorRegularMeasure
      {
         get => predecessor;
         set => predecessor = value;
      }

      public RegularCanvasMeasure SuccessorRegularMeasure
      {
         get => successor;
         set => successor = value;
      }

      /// <summary>
      /// Empty until FinishEntries runs, so a measure drawn before that draws no entries.
      /// </summary>
      private CanvasEntry[] entryArray = new CanvasEntry[0];
      public IEnumerable<CanvasEntry> Entries => entryArray;

      /// <summary>
      /// True only when the last entry is a rest flagged as pre-beat; an empty measure yields
      /// false.
      /// </summary>
      public bool IsPrebeatMeasure => Entries.LastOrDefault() is CanvasRest cr && cr.IsPreBeat;

      private readonly CanvasBeamDrawer beamDrawer;
      private readonly CanvasSlurDrawer slurDrawer;
      private readonly CanvasTieDrawer tieDrawer;
      private readonly CanvasTupletDrawer tupletDrawer;

      public int MusicXmlDivisions => musicXmlDivisions;

      /// <summary>
      /// All four drawers share the container's SKResources.
      /// </summary>
      public RegularCanvasMeasure(bool hasPrefixSpace, float musicXmlWidth, int musicXmlDivisions, CanvasScoreSheet container) : base(container)
      {
         this.hasPrefixSpace = hasPrefixSpace;
         this.musicXmlWidth = MathF.Max(musicXmlWidth, 100);
         this.musicXmlDivisions = musicXmlDivisions;

         beamDrawer = new CanvasBeamDrawer(Container.SKResources);
         slurDrawer = new CanvasSlurDrawer(Container.SKResources);
         tieDrawer = new CanvasTieDrawer(Container.SKResources);
         tupletDrawer = new CanvasTupletDrawer(Container.SKResources);
      }

      /// <summary>
      /// Takes a snapshot of the staged entries and clears the staging list, so calling it again
      /// without adding anything replaces the entries with an empty array.
      /// </summary>
      public void FinishEntries()
      {
         entryArray = entries.ToArray();
         entries.Clear();
      }

      /// <summary>
      /// Unlinks both neighbours, so until relinked a slur or tie stop in this measure finds no
      /// earlier start.
      /// </summary>
      public override void Reset()
      {
         base.Reset();
         PredecessorRegularMeasure = null;
         SuccessorRegularMeasure = null;
      }

      /// <summary>
      /// Rests get their length either as a full measure or from the MusicXML type name; preBeat is
      /// passed on to the rest and later decides IsPrebeatMeasure.
      /// </summary>
      public void CreateRest(Note note, bool preBeat = false)
      {
         CanvasEntryLength entryLength;


         switch (note.Type)
         {
            // The guard is checked first, so a measure rest becomes Full whatever its type string,
            // even one Parse would reject.
            case var _ when note.IsMeasureRest:
               entryLength = CanvasEntryLength.Full;
               break;
            default:
               // Parse throws for any type name outside its table.
               entryLength = Parse(note.Type);
               break;
         }

         CanvasEntry canvasRest = new CanvasRest((float)note.DefaultX, entryLength, note.NumberOfDots, note.Notations,
            note.TimeModifications, note.Duration, this, preBeat);

         Add(canvasRest);
      }

      /// <summary>
      /// The note's vertical position comes from octave and step relative to the clef; note.Pitch
      /// must be set, as it is dereferenced here.
      /// </summary>
      public void CreateNote(Note note, Clef clef)
      {
         Pitch pitch = note.Pitch;
         int position = AKUtil.GetScorePosition(pitch.Octave, pitch.Step, clef);
         CanvasEntry canvasNote = new CanvasNote(
            (float)note.DefaultX,
            Parse(note.Type),
            note.NumberOfDots,
            position,
            note.Stem,
            note.Beams,
            note.Accidental,
            note.Notations,
            note.TimeModifications,
            note.Dynamics,
            note.Duration,
            MapPitchAlterToSingleAccidentalChar(note),
            this);
         // Keeps the source Note on the entry alongside the values copied into the constructor.
         canvasNote.Note = note;
         Add(canvasNote);
      }

      /// <summary>
      /// Looks up a label by pitch step, then by alteration; any missing resources, label table or
      /// key gives an empty string instead of an exception.
      /// </summary>
      private string MapPitchAlterToSingleAccidentalChar(Note note)
      {
         var labels = Container.SKResources?.Texts?.NoteLabels;
         if (note != null
             && labels != null
             && labels.TryGetValue(note.Pitch.Step, out var dict)
             && dict.TryGetValue(note.Pitch.Alter, out var c))
         {
            return c;
         }

         return string.Empty;
      }

      /// <summary>
      /// Positions all entries, draws connectors between them unless only the size is wanted, draws
      /// each entry, and returns the resulting width.
      /// </summary>
      protected override Dimension InternalMeasureDraw(DrawInfo drawInfo)
      {
         var scalingInfo = drawInfo.ScalingInfo;

         // Hook length in scaled units, computed once and reused for every forward or backward
         // hook.
         float dx = scalingInfo.ScaleWithHorizontalAdaption(BEAM_HOOK_LENGTH);
         float scaledX = 0;
         float lastEntryWidth = 0;
         // Both arrays are indexed by beam or tuplet number minus one (numbers 1 to 8) and hold
         // the entry index of the latest start with that number.
         int[] indexOfBeamStarts = new int[8];
         int[] tupletNoteIndexArray = new int[8];
         float relativeXCorrection = 0;
         // Running x offset in unscaled units for duration-based layout, starting with a half gap
         // of 2.5.
         float entryPadding = 2.5f;
         DrawInfos = new DrawInfo[entryArray.Length];

         // Duration-based layout places each entry at the running offset, then advances by the
         // entry's picker width plus a gap of 5; with widths 20 and 30 the entries sit at 2.5 and
         // 27.5 and the offset ends at 62.5.
         if (Container.DurationBasedNoteWidthEnabled)
         {
            for (int i = 0; i < entryArray.Length; i++)
            {
               DrawInfos[i] = drawInfo.GetWithNewCoordinates(
                  drawInfo.TranslateX(scalingInfo.ScaleWithHorizontalAdaption(entryPadding)), null);
               entryPadding += entryArray[i].GetNotePickerFormsWidth();
               entryPadding += 5f;
            }

            // Removes half of the trailing gap, so in the example the width becomes 60, that is
            // 2.5 + 20 + 5 + 30 + 2.5, with equal margins on both sides.
            entryPadding -= 2.5f;
         }
         else
         {
            bool firstEntryHandled = false;
            for (int i = 0; i < entryArray.Length; i++)
            {
               CanvasEntry entry = entryArray[i];
               if (!firstEntryHandled)
               {
                  firstEntryHandled = true;
                  if (hasPrefixSpace)
                  {
                     // A first entry at MusicXML x 40 gives a correction of -24, so it lands at 16
                     // and every later entry moves left by 24 as well.
                     relativeXCorrection = 16 - entry.MusicXmlXPosition;
                  }
               }

               float referenceElementX = entry.MusicXmlXPosition + relativeXCorrection;
               // scaledX keeps the last entry's scaled position after the loop; it feeds the
               // minimum width computed at the end.
               scaledX = scalingInfo.ScaleMusicXmlValueWithHorizontalAdaption(referenceElementX);
               DrawInfos[i] = drawInfo.GetWithNewCoordinates(drawInfo.TranslateX(scaledX), null);
            }
         }

         // Slur and tie state is cleared before every pass, so starts from an earlier draw of this
         // measure never pair with stops in this draw.
         slurStartNotes = new CanvasNote[6];
         slurPlacedBelow = new bool[6];
         slurStartDrawInfos = new DrawInfo[6];
         slurStartIndices = new int[6];
         tieStartNote = null;
         tieStartDrawInfo = default(DrawInfo);

         for (int j = 0; j < entryArray.Length; j++)
         {
            CanvasEntry entry = entryArray[j];
            DrawInfo entryDrawInfo = DrawInfos[j];

            // Connectors are drawn only in a full pass; in a size-only pass no slur or tie starts
            // are recorded, but every entry is still drawn below so its width is known.
            if (!drawInfo.MeasureSizeOnly)
            {
               if (entry is CanvasNote note)
               {
                  foreach (var beam in note.Beams)
                  {
                     // Beam numbers start at 1 in MusicXML, hence the minus one.
                     int beamNo = beam.Key - 1;
                     switch (beam.Value)
                     {
                        case BeamValue.Begin:
                           indexOfBeamStarts[beamNo] = j;
                           break;
                        case BeamValue.Continue:
                           // Continue needs no work because a beam is drawn as one segment from
                           // its begin note to its end note.
                           break;
                        case BeamValue.End:
                        {
                           // The segment runs between the beam anchors of the begin and end notes,
                           // each translated by its own entry's DrawInfo.
                           int beamStartIndex = indexOfBeamStarts[beamNo];
                           var beamStartNote = (CanvasNote)entryArray[beamStartIndex];
                           SKPoint beamStart = DrawInfos[beamStartIndex].Translate(beamStartNote.BeamAnchor);
                           SKPoint beamEnd = entryDrawInfo.Translate(note.BeamAnchor);
                           beamDrawer.DrawBeam(drawInfo, note.Stem, beam, beamStart, beamEnd);
                           break;
                        }
                        case BeamValue.ForwardHook:
                        case BeamValue.BackwardHook:
                        {
                           bool hookForward = beam.Value == BeamValue.ForwardHook;
                           // Rests are skipped while searching for the nearest note in the hook's
                           // direction.
                           int neighbourIndex = hookForward ? j + 1 : j - 1;
                           CanvasEntry neighbour = entryArray[neighbourIndex];
                           while (!(neighbour is CanvasNote))
                           {
                              neighbourIndex = hookForward ? neighbourIndex + 1 : neighbourIndex - 1;
                              neighbour = entryArray[neighbourIndex];
                           }

                           var neighbourNote = (CanvasNote)neighbour;
                           SKPoint neighbourAnchor = DrawInfos[neighbourIndex].Translate(neighbourNote.BeamAnchor);
                           SKPoint anchor = entryDrawInfo.Translate(note.BeamAnchor);
                           float deltaX = neighbourAnchor.X - anchor.X;
                           float deltaY = neighbourAnchor.Y - anchor.Y;
                           float distance = MathF.Sqrt(SQUARED(deltaX) + SQUARED(deltaY));
                           // factor works out to dx divided by distance, so hookEnd lies dx along
                           // the line from this note toward the neighbour; with distance 40 and dx
                           // 10 the factor is 0.25.
                           float factor = 1 - (distance - dx) / distance;
                           var hookEnd = new SKPoint(anchor.X + deltaX * factor, anchor.Y + deltaY * factor);
                           beamDrawer.DrawBeam(drawInfo, note.Stem, beam, hookEnd, anchor);
                           break;
                        }
                     }
                  }

                  foreach (var slur in note.Notations.Slurs)
                  {
                     // Slur numbers are 1-based; the index selects the per-number state and the
                     // note's slur anchors.
                     int slurNo = slur.Number.Value - 1;
                     switch (slur.Type)
                     {
                        // Remembers where the slur starts so a later stop in this measure or a
                        // successor can find it.
                        case StartStopContinue.Start:
                           slurStartNotes[slurNo] = note;
                           slurStartIndices[slurNo] = j;
                           slurPlacedBelow[slurNo] = slur.Placement == Placement.Below;
                           slurStartDrawInfos[slurNo] = entryDrawInfo;
                           break;
                        case StartStopContinue.Stop:
                        {
                           // startNote is null when the slur was opened in an earlier measure.
                           CanvasNote startNote = slurStartNotes[slurNo];
                           var notesOnLine = new List<CanvasNote>();
                           var notesOnPreviousLine = new List<CanvasNote>();
                           var drawInfosOnLine = new List<DrawInfo>();
                           var drawInfosOnPreviousLine = new List<DrawInfo>();

                           // With a start in this measure only notes strictly between start and
                           // stop are gathered; otherwise firstIndex stays -1 and every earlier
                           // note of this measure counts.
                           int firstIndex = -1;
                           if (startNote != null)
                           {
                              firstIndex = slurStartIndices[slurNo];
                           }

                           // Gathers from the stop backwards, so the lists are in reverse order;
                           // rests are left out.
                           for (int k = j - 1; k > firstIndex; k--)
                           {
                              if (entryArray[k] is CanvasNote between)
                              {
                                 notesOnLine.Add(between);
                                 drawInfosOnLine.Add(DrawInfos[k]);
                              }
                           }

                           bool startsInPredecessor = startNote == null;
                           RegularCanvasMeasure startMeasure = this;
                           // Both offsets start at this measure's stored width, and each measure
                           // passed between this one and the start measure adds its width.
                           float startOffset = startMeasure.measureWidth;
                           float endOffset = measureWidth;
                           int depth = 0;
                           // Walks back measure by measure until one has an open slur with this
                           // number.
                           while (startMeasure != null && startNote == null)
                           {
                              depth++;
                              if (depth > MAX_DEPTH)
                              {
                                 break;
                              }

                              if (startMeasure != this)
                              {
                                 endOffset += startMeasure.measureWidth;
                                 startOffset += startMeasure.measureWidth;
                              }

                              startMeasure = startMeasure.PredecessorRegularMeasure;
                              // Once startMeasure is null the loop stops and startNote stays null,
                              // so an unmatched stop draws no slur.
                              startNote = startMeasure?.slurStartNotes[slurNo];
                              if (startMeasure == null)
                              {
                                 break;
                              }

                              // In the start measure only notes after the start count; in measures
                              // passed through, all notes do.
                              int predecessorFirstIndex = -1;
                              if (startNote != null)
                              {
                                 predecessorFirstIndex = startMeasure.slurStartIndices[slurNo];
                              }

                              for (int k = startMeasure.entryArray.Length - 1; k > predecessorFirstIndex; k--)
                              {
                                 if (startMeasure.entryArray[k] is CanvasNote between)
                                 {
                                    // Notes from measures on a different score line go into
                                    // separate lists, because that part of the slur is drawn on
                                    // the previous line.
                                    if (!ReferenceEquals(Line, startMeasure.Line))
                                    {
                                       notesOnPreviousLine.Add(between);
                                       drawInfosOnPreviousLine.Add(startMeasure.DrawInfos[k]);
                                    }
                                    else
                                    {
                                       notesOnLine.Add(between);
                                       drawInfosOnLine.Add(startMeasure.DrawInfos[k]);
                                    }
                                 }
                              }
                           }

                           if (depth > MAX_DEPTH)
                           {
                              LOG.Error("max depth of {0} exceeded for measure, skipping slur processing", MAX_DEPTH);
                              // This break leaves only the switch, so the slur is skipped while
                              // the note's other slurs are still handled.
                              break;
                           }

                           // No earlier measure holds a matching start, so nothing is drawn for
                           // this stop.
                           if (startMeasure == null)
                           {
                              break;
                           }

                           // Placement follows the start's slur marking, not the stop's.
                           DrawInfo startDrawInfo = startMeasure.slurStartDrawInfos[slurNo];
                           bool below = startMeasure.slurPlacedBelow[slurNo];
                           SKPoint startAnchor;
                           SKPoint endAnchor;
                           SKPoint[] anchorsOnLine;
                           SKPoint[] anchorsOnPreviousLine;
                           if (below)
                           {
                              // Start and end anchors are indexed by slur number, while notes in
                              // between use their outer top or bottom edge.
                              startAnchor = startNote.BelowSlurAnchors[slurNo];
                              endAnchor = note.BelowSlurAnchors[slurNo];
                              anchorsOnLine = notesOnLine.Select(slurNote => slurNote.BottomOfNoteAnchor).ToArray();
                              anchorsOnPreviousLine = notesOnPreviousLine.Select(slurNote => slurNote.BottomOfNoteAnchor).ToArray();
                           }
                           else
                           {
                              startAnchor = startNote.AboveSlurAnchors[slurNo];
                              endAnchor = note.AboveSlurAnchors[slurNo];
                              anchorsOnLine = notesOnLine.Select(slurNote => slurNote.TopOfNoteAnchor).ToArray();
                              anchorsOnPreviousLine = notesOnPreviousLine.Select(slurNote => slurNote.TopOfNoteAnchor).ToArray();
                           }

                           // A slur that crosses lines is drawn twice: first from its start to a
                           // point startOffset to the right on the previous line, then from a
                           // start moved endOffset to the left of this entry up to this note.
                           if (startsInPredecessor && !ReferenceEquals(Line, startMeasure.Line))
                           {
                              // the slur is split: first part ends on the previous line
                              var endOnPreviousLine = new DrawInfo(startDrawInfo.X + startOffset, startDrawInfo.Y,
                                 entryDrawInfo.ScalingInfo.DisplayScaleFactor, entryDrawInfo.ScalingInfo.CustomScaleFactor,
                                 entryDrawInfo.Canvas, entryDrawInfo.MeasureSizeOnly);
                              slurDrawer.DrawSlur(drawInfo, startAnchor, startDrawInfo, endAnchor, endOnPreviousLine,
                                 anchorsOnPreviousLine, drawInfosOnPreviousLine.ToArray(), below);
                              startDrawInfo = new DrawInfo(entryDrawInfo.X - endOffset, entryDrawInfo.Y,
                                 startDrawInfo.ScalingInfo.DisplayScaleFactor, startDrawInfo.ScalingInfo.CustomScaleFactor,
                                 startDrawInfo.Canvas, startDrawInfo.MeasureSizeOnly);
                           }

                           // Draws the only segment, or the second one on the current line for a
                           // split slur.
                           slurDrawer.DrawSlur(drawInfo, startAnchor, startDrawInfo, endAnchor, entryDrawInfo,
                              anchorsOnLine, drawInfosOnLine.ToArray(), below);
                           break;
                        }
                        case StartStopContinue.Continue:
                           break;
                        default:
                           throw new ArgumentOutOfRangeException();
                     }
                  }

                  foreach (var tie in note.Notations.Ties)
                  {
                     switch (tie.Type)
                     {
                        case StartStop.Start:
                           tieStartNote = note;
                           tieStartDrawInfo = entryDrawInfo;
                           break;
                        case StartStop.Stop:
                        {
                           // A null tieStartNote means the tie began in an earlier measure, which
                           // the loop below searches.
                           CanvasNote startNote = tieStartNote;
                           bool startsInPredecessor = startNote == null;
                           RegularCanvasMeasure startMeasure = this;
                           float startOffset = startMeasure.measureWidth;
                           float endOffset = measureWidth;
                           int depth = 0;
                           while (startMeasure != null && startNote == null)
                           {
                              depth++;
                              if (depth > MAX_DEPTH)
                              {
                                 break;
                              }

                              if (startMeasure != this)
                              {
                                 endOffset += startMeasure.measureWidth;
                                 startOffset += startMeasure.measureWidth;
                              }

                              startMeasure = startMeasure.PredecessorRegularMeasure;
                              startNote = startMeasure?.tieStartNote;
                           }

                           if (depth > MAX_DEPTH)
                           {
                              LOG.Error("max depth of {0} exceeded for measure, skipping tie processing", MAX_DEPTH);
                              break;
                           }

                           DrawInfo startDrawInfo = startMeasure.tieStartDrawInfo;
                           // Unlike slurs, tie placement comes from the stop note: below unless
                           // its stem is flagged upside down.
                           bool below = !note.StemUpsideDown;
                           SKPoint startAnchor;
                           SKPoint endAnchor;
                           if (below)
                           {
                              startAnchor = startNote.BelowTieAnchor;
                              endAnchor = note.BelowTieAnchor;
                           }
                           else
                           {
                              startAnchor = startNote.AboveTieAnchor;
                              endAnchor = note.AboveTieAnchor;
                           }

                           // Split across lines the same way as slurs, but without notes in
                           // between.
                           if (startsInPredecessor && !ReferenceEquals(Line, startMeasure.Line))
                           {
                              // the tie is split: first part ends on the previous line
                              var endOnPreviousLine = new DrawInfo(startDrawInfo.X + startOffset, startDrawInfo.Y,
                                 entryDrawInfo.ScalingInfo.DisplayScaleFactor, entryDrawInfo.ScalingInfo.CustomScaleFactor,
                                 entryDrawInfo.Canvas, entryDrawInfo.MeasureSizeOnly);
                              tieDrawer.DrawTie(drawInfo, startAnchor, startDrawInfo, endAnchor, endOnPreviousLine, below);
                              startDrawInfo = new DrawInfo(entryDrawInfo.X - endOffset, entryDrawInfo.Y,
                                 startDrawInfo.ScalingInfo.DisplayScaleFactor, startDrawInfo.ScalingInfo.CustomScaleFactor,
                                 startDrawInfo.Canvas, startDrawInfo.MeasureSizeOnly);
                           }

                           tieDrawer.DrawTie(drawInfo, startAnchor, startDrawInfo, endAnchor, entryDrawInfo, below);
                           break;
                        }
                        default:
                           throw new ArgumentOutOfRangeException();
                     }
                  }
               }

               // Passed as the default y; ten times this value is the lowest a below-bracket
               // anchor starts at.
               float halfLineHeight = scalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsHalflineHeight);
               // Tuplet markings are read from every entry, rests included.
               foreach (var tuplet in entry.Notations.Tuplets)
               {
                  int tupletNo = tuplet.Number - 1;
                  switch (tuplet.Type)
                  {
                     case StartStop.Start:
                        // start of tuplet, record note index
                        tupletNoteIndexArray[tupletNo] = j;
                        break;
                     case StartStop.Stop:
                     {
                        // The bracket spans from the recorded start entry through this stop entry,
                        // inclusive.
                        int noteIndex = tupletNoteIndexArray[tupletNo];
                        DrawInfo noteDrawInfo = DrawInfos[noteIndex];
                        bool notAllBeamed = false;
                        bool firstStemUp = false;
                        bool secondStemUp = false;
                        bool lastStemUp = false;
                        for (int index = noteIndex; index <= j; index++)
                        {
                           if (entryArray[index] is CanvasNote tupletNote)
                           {
                              StemType? stemType = tupletNote.Stem?.Type;
                              if (stemType.HasValue)
                              {
                                 if (index == noteIndex)
                                 {
                                    firstStemUp = stemType.Value == StemType.Up;
                                 }

                                 if (index == noteIndex + 1)
                                 {
                                    secondStemUp = stemType.Value == StemType.Up;
                                 }

                                 if (index == j)
                                 {
                                    lastStemUp = stemType.Value == StemType.Up;
                                 }
                              }

                              // A note without beams, or any rest inside the span, means the
                              // bracket cannot just follow a beam.
                              if (tupletNote.Beams.Count == 0)
                              {
                                 notAllBeamed = true;
                              }
                           }
                           else
                           {
                              notAllBeamed = true;
                           }
                        }

                        // With agreeing first and last stems their direction decides; otherwise
                        // the second stem does, so down, up, up places the bracket above.
                        bool above = firstStemUp == lastStemUp ? firstStemUp : secondStemUp;
                        var x1 = CalculateAnchorPositionToDrawTuplet(noteIndex, j, above,
                           halfLineHeight, notAllBeamed, true, tupletNo);
                        var x2 = CalculateAnchorPositionToDrawTuplet(noteIndex, j, above,
                           halfLineHeight, notAllBeamed, false, tupletNo);
                        // The number shown is the stop entry's actual-notes count, or 0 without
                        // time modification.
                        int actualNotes = entry.TimeModifications?.ActualNotes ?? 0;
                        tupletDrawer.DrawTuplet(drawInfo, noteDrawInfo, x1, entryDrawInfo, x2, above,
                           CharMapper.MapNumberToText(actualNotes), SKFontReader.GetBravura(),
                           notAllBeamed);
                        break;
                     }
                  }
               }
            }

            // lastEntryWidth ends up holding the last entry's drawn width, used for the minimum
            // measure width.
            lastEntryWidth = entry.Draw(entryDrawInfo).Width;
         }

         float musicXmlMeasureWidth = musicXmlWidth;
         if (hasPrefixSpace && entryArray.Length > 0)
         {
            // Matches the horizontal shift applied earlier: a first entry at x 40 reduces the
            // MusicXML width by 24; at or left of 16 nothing changes.
            float relativeXOffset = entryArray[0].MusicXmlXPosition - 16;
            if (relativeXOffset > 0)
            {
               musicXmlMeasureWidth -= relativeXOffset;
            }
         }

         if (!Container.DurationBasedNoteWidthEnabled)
         {
            // The measure is at least wide enough to hold the last entry plus fixed padding, even
            // when the MusicXML width is smaller.
            float minWidth = scaledX + lastEntryWidth
                             + scalingInfo.ScaleWithHorizontalAdaption(CanvasScoreLine.FormsAdditionalPaddingAfterPrebeatMeasure);
            measureWidth = MathF.Max(minWidth, scalingInfo.ScaleMusicXmlValueWithoutHorizontalAdaption(musicXmlMeasureWidth));
         }
         else
         {
            // In duration-based mode the width is simply the accumulated offset, ignoring the
            // MusicXML width.
            measureWidth = scalingInfo.ScaleWithHorizontalAdaption(entryPadding);
         }

         return new Dimension(measureWidth);
      }

      /// <summary>
      /// Returns a bracket end point in the anchor entry's own coordinates: the start entry's left
      /// edge for x1, the stop entry's right edge for x2. Above, y begins at RelativeY clamped to
      /// at least 0; below, at RelativeY clamped to at most ten half-line heights.
      /// </summary>
      private SKPoint CalculateAnchorPositionToDrawTuplet(int firstNoteIndex, int secondNoteIndex,
         bool above, float defaultYPosition, bool notAllBeamed, bool calculateX1,
         int tupletNumber)
      {
         CanvasEntry anchorEntry = calculateX1 ? entryArray[firstNoteIndex] : entryArray[secondNoteIndex];
         float x = calculateX1 ? 0 : anchorEntry.AbsoluteEntryWidth;
         float y = above
            ? MathF.Max(0, anchorEntry.RelativeY)
            : MathF.Min(defaultYPosition * 10, anchorEntry.RelativeY);

         if (anchorEntry is CanvasNote note)
         {
            // A stemless note keeps the default point.
            if (note.Stem == null)
            {
               return new SKPoint(x, y);
            }

            // When every entry is a beamed note the bracket end sits on the beam anchor.
            if (!notAllBeamed)
            {
               return note.BeamAnchor;
            }

            // The start end keeps x at 0 and takes only the height of the tuplet anchor for this
            // tuplet number.
            if (calculateX1)
            {
               return above
                  ? new SKPoint(0, note.AboveTupletAnchors[tupletNumber].Y)
                  : new SKPoint(0, note.BelowTupletAnchors[tupletNumber].Y);
            }

            return above ? note.AboveTupletAnchors[tupletNumber] : note.BelowTupletAnchors[tupletNumber];
         }

         // the anchor entry is no note: use the extreme note position within the tuplet
         for (int n = firstNoteIndex; n <= secondNoteIndex; n++)
         {
            // Smaller y is higher, so above takes the highest note top and below the lowest note
            // bottom of all notes in the span.
            if (entryArray[n] is CanvasNote currentNote)
            {
               if (above)
               {
                  if (currentNote.TopOfNoteAnchor.Y < y)
                  {
                     y = currentNote.TopOfNoteAnchor.Y;
                  }
               }
               else if (currentNote.BottomOfNoteAnchor.Y > y)
               {
                  y = currentNote.BottomOfNoteAnchor.Y;
               }
            }
         }

         return new SKPoint(x, y);
      }

      private void Add(CanvasEntry entry)
      {
         entries.Add(entry);
      }

      /// <summary>
      /// Maps MusicXML type names to entry lengths; any other name, including null, throws
      /// ArgumentOutOfRangeException.
      /// </summary>
      private static CanvasEntryLength Parse(string typ)
      {
         switch (typ)
         {
            case "16th": return CanvasEntryLength.Sixteenth;
            case "32nd": return CanvasEntryLength.ThirtySecond;
            case "64th": return CanvasEntryLength.SixtyFourth;
            case "eighth": return CanvasEntryLength.Eighth;
            case "quarter": return CanvasEntryLength.Quarter;
            case "half": return CanvasEntryLength.Half;
            case "whole": return CanvasEntryLength.Full;
            default: throw new ArgumentOutOfRangeException("unsupported entry type " + typ);
         }
      }

      private static float SQUARED(float v)
      {
         return v * v;
      }
   }
}
