/*
 * Draws a single note: an optional accidental, the note glyph, ledger lines, dots, articulations,
 * an annotation highlight and a rhythm box, and reports the width it occupies. InternalDraw sets
 * RelativeY from the pitch first. The local DrawNote then computes the stem end as BeamAnchor and
 * fills the slur anchor arrays, all exposed as public properties. The Annotate methods only set
 * fields, which the next InternalDraw reads and ClearAnnotation resets. When the draw info only
 * measures width, canvas calls are skipped, but widths, RelativeY and anchors are still computed.
 */
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.FontMapping.Types;
using Welrito.Mobile.Resources;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welrito.Mobile.CanvasComponents.Entry
{

    public class CanvasNote : CanvasEntry
    {

        private const float FormsXOffsetAfterAccidental = 2;
        private const float FormsStemThickness = 1.75f;
        private const float FormsStemXRelativeToLineThickness = 1.25f;
        private const float HelpLinePaddingRatio = 0.2f;
        private const float StaticOffsetBeforeDots = 6.5f;
        private const float SlurXOffset = 9;
        private const float SlurYOffset = 12;
        private const float YCorrectionForOppositeChar = 9f;

        private const float EstimatedYShiftAbove = 8;
        private const float EstimatedYShiftBelow = -18;
        private const float EstimatedYOffsetAbove = 23f;
        private const float EstimatedYOffsetBelow = -37.5f;
        private const float XCorrectionForWideArticulationSigns = 0.05f;

        private const float FormsIntonationTrapping = 5.5f;

        /// <summary>
        /// Holds -1 after a high intonation fault, 1 after a low one and 0 otherwise. InternalDraw
        /// multiplies it by the scaled 5.5 trapping distance to shift the highlighted head.
        /// </summary>
        private int _intonationFailureDirection;

        /// <summary>
        /// These are set by the AnnotateRythm methods. The early and late flags add red lines at
        /// the left or right edge of the rhythm box.
        /// </summary>
        private bool _rythmAnnotationSet;
        private bool _rythmAnnotationFailed;
        private bool _markRythmEarly;
        private bool _markRythmLate;

        private readonly SKPaint _rythmAnnotationStyleFailed = new SKPaint
        {
            IsAntialias = true,
            Color = ColorLoader.RedLowOpacity.SKColor,
            Style = SKPaintStyle.Fill,
        };
        private readonly SKPaint _rythmAnnotationStyleCorrect = new SKPaint
        {
            IsAntialias = true,
            Color = ColorLoader.DarkerGreenLowOpacity.SKColor,
            Style = SKPaintStyle.Fill,
        };

        private int HalftonesToA { get; } // e.g. BAlt = 2
        /// <summary>
        /// Adding this to formsY cancels the pitch term: FormsEntryYOffset − H·p + (H − 5)·p =
        /// FormsEntryYOffset − 5·p. That gives a pitch-independent line from which MusicXML
        /// default-y values are subtracted for the stem and articulations.
        /// </summary>
        private float FormsTopLinePosition { get; } // Hoehe der 10. Zeile / oberhalb der obersten Zeile
        public Stem Stem { get; }
        public IDictionary<int, BeamValue> Beams { get; }
        private Accidental? Accidental { get; }
        /// <summary>
        /// True when HalftonesToA &gt; 0. It selects the glyph variant in MapNoteToChar and feeds
        /// NoteAsymetric.
        /// </summary>
        private bool StemUpsideDown { get; }
        public SKPoint BeamAnchor { get; private set; }
        /// <summary>
        /// Both arrays are indexed by slur number minus one, so slur numbers 1 to 8 fit.
        /// </summary>
        public SKPoint[] AboveSlurAnchors { get; } = new SKPoint[8];
        public SKPoint[] BelowSlurAnchors { get; } = new SKPoint[8];

        public CanvasNote(float musicXmlXPosition, CanvasEntryLength length, int numberOfDots, int halftonesToA, Stem stem, IDictionary<int, BeamValue> beams, Accidental? accidental, Notations notations, TimeModifications timeModifications)
            : base(musicXmlXPosition, length, numberOfDots, notations, timeModifications)
        {
            HalftonesToA = halftonesToA;
            // For example, HalftonesToA 2 gives −3 times FormsCoordinatesPerLine.
            FormsTopLinePosition = (-5 + HalftonesToA) * CanvasMusicSheet.FormsCoordinatesPerLine;
            Stem = stem;
            Beams = beams;
            Accidental = accidental;
            StemUpsideDown = halftonesToA > 0;
        }

        protected override float InternalDraw(IDrawInfo drawInfo)
        {
            float topLinePosition = drawInfo.ScaleWithoutAdaption(FormsTopLinePosition);

            var noteStyle = StyleCache.GetStyle(StyleCacheKey.Note, drawInfo, () => new SKPaint
            {
                IsAntialias = true,
                Typeface = SkFontReader.GetBravura(),
                Color = ColorLoader.Black.SKColor,
                TextSize = drawInfo.ScaleWithoutAdaption(55f)
            });

            // Each halftone moves the note one FormsCoordinatesPerLine step toward smaller Y.
            // RelativeY must be set here, before the accidental, anchors and articulations read
            // it.
            var formsY = FormsEntryYOffset + -1 * HalftonesToA * (CanvasMusicSheet.FormsCoordinatesPerLine);
            this.RelativeY = drawInfo.ScaleWithoutAdaption(formsY);

            if (Accidental != null)
            {
                var accidentalChar = CharMapper.MapAccidentalToChar(Accidental.Value).ToString();
                if (!drawInfo.CalculateWidthOnly)
                {
                    var accidentalWidth = MeasurementUtil.AdaptiveMeasureText(noteStyle, accidentalChar, drawInfo);
                    // The accidental sits left of the entry origin at negative X. Its width is
                    // never added to the returned width.
                    var accidentalX = -accidentalWidth - drawInfo.ScaleWithHorizontalAdaption(FormsXOffsetAfterAccidental);
                    drawInfo.Canvas.DrawText(accidentalChar, drawInfo.TranslateX(accidentalX), drawInfo.TranslateY(RelativeY), noteStyle);
                }
            }
            var noteWithStemText = CharMapper.MapNoteToChar(Length, StemUpsideDown).ToString();
            var noteHeadText = CharMapper.MapNoteToNoteHeadChar(Length).ToString();
            var noteHeadWithoutStemText = noteHeadText;
            // Unbeamed notes use the combined stem-and-flag glyph. Beamed notes use the bare head,
            // because DrawNote draws their stem as a line up to BeamAnchor.
            var noteText = Beams.Count == 0 ? noteWithStemText : noteHeadWithoutStemText;

            var absoluteNoteWidth = noteStyle.MeasureText(noteText);
            var noteX = drawInfo.TranslateX(0f);
            var noteY = drawInfo.TranslateY(RelativeY);

            // Note + rythmus annotation
            if (_rythmAnnotationSet && ShowAnnotations)
            {
                // The box is drawn before the note so the glyph paints over it. Its width is the
                // note glyph alone, without dots.
                DrawRythmAnnotation(drawInfo, absoluteNoteWidth);
            }

            // Hilfslinien
            bool overlineHalftonesAbove = false;
            int numberOfHelpLines;
            // Ledger counts use C# integer division, which truncates toward zero. Values 7 and 8
            // give one line above and 9 gives two; −5 and −6 give one line below and −7 gives two.
            if (HalftonesToA > 6)
            {
                overlineHalftonesAbove = true;
                numberOfHelpLines = (HalftonesToA - 5) / 2;
            }
            else if (HalftonesToA < -4)
            {
                numberOfHelpLines = (HalftonesToA + 5) / -2 + 1;
            }
            else
            {
                numberOfHelpLines = 0;
            }
            if (!drawInfo.CalculateWidthOnly && numberOfHelpLines != 0)
            {
                var firstLineY = drawInfo.ScaleWithoutAdaption(CanvasMusicSheet.FormsCoordinatesPerLine);
                var headWidth = noteStyle.MeasureText(noteHeadText);

                // Ledger lines extend 20% of the head width past each side, so each is 1.4 head
                // widths long.
                var paddingLeftAndRight = HelpLinePaddingRatio * headWidth;
                var helpLineWidth = headWidth + 2 * paddingLeftAndRight;
                var helpLinePositionX = drawInfo.TranslateX(-paddingLeftAndRight);

                // Lines step two FormsCoordinatesPerLine at a time. Lines above start at −2 from
                // entry Y 0; lines below start at 10, counting from the 8-line bottom.
                var helpLinePositionFirstY = drawInfo.ScaleWithoutAdaption(0);
                if (!overlineHalftonesAbove)
                {
                    helpLinePositionFirstY += firstLineY * 8;
                }
                var style = StyleCache.GetStyle(StyleCacheKey.Line, drawInfo, () => new SKPaint
                {
                    IsAntialias = true,
                    Color = ColorLoader.Black.SKColor,
                    StrokeWidth = drawInfo.ScaleWithoutAdaption(1f)
                });
                for (int currentLineIndexWoRelativeY = 0; currentLineIndexWoRelativeY < numberOfHelpLines;
                    currentLineIndexWoRelativeY++)
                {
                    var currentHelpLineWoAbsoluteY = helpLinePositionFirstY + (currentLineIndexWoRelativeY + 1) * firstLineY * (overlineHalftonesAbove ? -1 : 1) * 2;
                    var currentHelpLineAbsoluteY = drawInfo.TranslateY(currentHelpLineWoAbsoluteY);
                    drawInfo.Canvas.DrawLine(helpLinePositionX, currentHelpLineAbsoluteY, helpLinePositionX + helpLineWidth, currentHelpLineAbsoluteY, style);
                }
            }

            // Note: noteHead
            if (AnnotationColor != null && ShowAnnotations)
            {
                var highlightStyle = noteStyle.Clone();
                highlightStyle.Color = AnnotationColor.Value;
                // With an intonation fault, the highlighted head is drawn first, offset by
                // direction × scaled 5.5, and the black note goes on top. Without a fault, the
                // highlight covers the note head in place.
                if (_intonationFailureDirection != 0)
                {
                    if (!drawInfo.CalculateWidthOnly)
                    {
                        drawInfo.Canvas.DrawText(noteHeadText, noteX, noteY + this._intonationFailureDirection * drawInfo.ScaleWithoutAdaption(FormsIntonationTrapping), highlightStyle);
                    }
                    DrawNote();
                }
                else
                {
                    DrawNote();
                    if (!drawInfo.CalculateWidthOnly)
                    {
                        drawInfo.Canvas.DrawText(noteHeadText, noteX, noteY, highlightStyle);
                    }
                }
            }
            else
            {
                DrawNote();
            }

            // Note dots
            if (NumberOfDots > 0)
            {
                absoluteNoteWidth += drawInfo.ScaleWithoutAdaption(StaticOffsetBeforeDots);
                var dots = CharMapper.MapDotsToChar(NumberOfDots).ToString();
                if (Beams.Count == 0)
                {
                    // NoteAsymetric notes without beams get −9 here, so their dots start 6.5 − 9 =
                    // −2.5 scaled units after the glyph's measured width.
                    absoluteNoteWidth += drawInfo.ScaleWithoutAdaption(GetXOffsetBeforeDots());
                }
                if (!drawInfo.CalculateWidthOnly)
                {
                    drawInfo.Canvas.DrawText(dots, drawInfo.TranslateX(absoluteNoteWidth), drawInfo.TranslateY(this.RelativeY), noteStyle);
                }
                absoluteNoteWidth += noteStyle.MeasureText(dots);
            }

            if (HasPositionMark)
            {
                float noteWidth = noteStyle.MeasureText(noteText);
                DrawPositionMark(drawInfo, noteWidth);
            }

            // The returned width adds a scaled 10 units after the entry; AbsoluteEntryWidth does
            // not include them.
            AbsoluteEntryWidth = absoluteNoteWidth;
            return absoluteNoteWidth + drawInfo.ScaleWithHorizontalAdaption(10f);

            void DrawNote()
            {
                // Note
                if (!drawInfo.CalculateWidthOnly)
                {
                    drawInfo.Canvas.DrawText(noteText, noteX, noteY, noteStyle);
                }

                // Note staff
                var formsStemTopPosition = (Stem != null && Stem.DefaultY.HasValue ? topLinePosition - drawInfo.ScaleMusicXmlValueWithoutHorizontalAdaption(Stem.DefaultY.Value) : 0f);


                // A null or Down stem sits 1.25 scaled units inside the left edge. An Up stem sits
                // 1.25 inside the right edge of the glyph width.
                float stemXRelativeToEntry = (Stem == null || Stem.Type == StemType.Down ?
                    drawInfo.ScaleWithHorizontalAdaption(FormsStemXRelativeToLineThickness) :
                    absoluteNoteWidth - drawInfo.ScaleWithHorizontalAdaption(FormsStemXRelativeToLineThickness));
                this.BeamAnchor = new SKPoint(stemXRelativeToEntry, RelativeY + formsStemTopPosition);

                var half_width = drawInfo.ScaleWithHorizontalAdaption(SlurXOffset);
                var offsetY = drawInfo.ScaleWithoutAdaption(SlurYOffset);
                // Above anchors go over whichever of head and stem end has the smaller Y; below
                // anchors go under the one with the larger Y. Each is offset 9 units sideways from
                // the stem and 12 units vertically. Every slur needs a Number.
                foreach(var slur in Notations.Slurs)
                {
                    AboveSlurAnchors[slur.Number.Value - 1] = new SKPoint(stemXRelativeToEntry + half_width, Math.Min(RelativeY, BeamAnchor.Y) - offsetY);
                    BelowSlurAnchors[slur.Number.Value - 1] = new SKPoint(stemXRelativeToEntry - half_width, Math.Max(RelativeY, BeamAnchor.Y) + offsetY);
                }


                if (Beams.Count != 0)
                {
                    var staffStyle = StyleCache.GetStyle(StyleCacheKey.Stem, drawInfo, () => new SKPaint
                    {
                        IsAntialias = true,
                        Color = ColorLoader.Black.SKColor,
                        StrokeWidth = drawInfo.ScaleWithoutAdaption(FormsStemThickness)
                    });
                    if (!drawInfo.CalculateWidthOnly)
                    {
                        drawInfo.Canvas.DrawLine(
                            drawInfo.TranslateX(BeamAnchor.X), noteY,
                            drawInfo.TranslateX(BeamAnchor.X), drawInfo.TranslateY(BeamAnchor.Y),
                            staffStyle);
                    }
                }

                // Articulations
                float yOffset = EstimatedYOffsetAbove;
                // Fallback positions start 23 Forms units above formsY. The Below values are
                // chosen only when there are at least two articulations and the first is placed
                // Below.
                float yShift = CanvasMusicSheet.FormsCoordinatesPerLine;
                if (Notations.Articulations.Count > 1)
                {
                    if(Notations.Articulations[0].Placement == Placement.Below)
                    {
                        yOffset = EstimatedYOffsetBelow;
                        yShift = EstimatedYShiftBelow;
                    }
                }
                foreach (var articulation in Notations.Articulations)
                {
                    float x;
                    if (articulation.DefaultX.HasValue)
                    {
                        x = noteX + drawInfo.ScaleMusicXmlValueWithHorizontalAdaption(articulation.DefaultX.Value);
                    }
                    else
                    {
                        // Without DefaultX, spiccato-staccato is centred at half the note width,
                        // and every other sign starts at 5% of it.
                        if (articulation.Type == ArticlulationType.SpiccatoStaccato)
                        {
                            x = noteX + absoluteNoteWidth * 0.5f;
                        }
                        else
                        {
                            x = noteX + absoluteNoteWidth * XCorrectionForWideArticulationSigns;
                        }
                    }

                    float y;
                    if (articulation.DefaultY.HasValue)
                    {
                        // With DefaultY, Y is measured from the pitch-independent reference line.
                        // Staccatissimo gets 9 more MusicXML units.
                        y = noteY + topLinePosition - drawInfo.ScaleMusicXmlValueWithoutHorizontalAdaption(
                            articulation.Type == ArticlulationType.Staccatissimo ?
                            articulation.DefaultY.Value + YCorrectionForOppositeChar :
                            articulation.DefaultY.Value);
                    }
                    else
                    {
                        y = drawInfo.TranslateY(drawInfo.ScaleWithoutAdaption(formsY - yOffset));
                    }
                    var ch = CharMapper.MapArticulationToChar(articulation).ToString();
                    if (!drawInfo.CalculateWidthOnly)
                    {
                        drawInfo.Canvas.DrawText(ch, x, y, noteStyle);
                    }
                    // Each following fallback sign moves by yShift in Forms Y:
                    // +FormsCoordinatesPerLine with the above values, and −18 with the below
                    // values.
                    yOffset -= yShift;
                }
            }
        }

        /// <summary>
        /// The box spans 8 lines of height down from the entry's Y 0. It is low-opacity red when
        /// failed and green when correct, with red edge lines for early (left) and late (right).
        /// </summary>
        private void DrawRythmAnnotation(IDrawInfo drawInfo, float width)
        {
            if (drawInfo.CalculateWidthOnly)
            {
                return;
            }
            var x = drawInfo.TranslateX(0f);
            var y = drawInfo.TranslateY(0f);
            var height = drawInfo.ScaleWithoutAdaption(8 * CanvasMusicSheet.FormsCoordinatesPerLine);
            var yHeight = y + height;
            var rightX = x + width;
            if (_rythmAnnotationFailed)
            {
                drawInfo.Canvas.DrawRect(new SKRect(x, y, rightX, yHeight), _rythmAnnotationStyleFailed);
            }
            else
            {
                drawInfo.Canvas.DrawRect(new SKRect(x, y, rightX, yHeight), _rythmAnnotationStyleCorrect);
            }
            var style = StyleCache.GetStyle(StyleCacheKey.EarlyLate, drawInfo, () => new SKPaint
            {
                IsAntialias = true,
                Color = ColorLoader.Red.SKColor,
                StrokeWidth = drawInfo.ScaleWithoutAdaption(1f)
            });
            if (_markRythmEarly)
            {
                drawInfo.Canvas.DrawLine(x, y, x, yHeight, style);
            }
            if (_markRythmLate)
            {
                drawInfo.Canvas.DrawLine(rightX, y, rightX, yHeight, style);
            }
        }

        /// <summary>
        /// Resets every annotation field here, including the intonation direction, before the base
        /// reset runs.
        /// </summary>
        public override void ClearAnnotation()
        {
            _rythmAnnotationSet = false;
            _rythmAnnotationFailed = false;
            _markRythmEarly = false;
            _markRythmLate = false;
            _intonationFailureDirection = 0;
            base.ClearAnnotation();
        }

        /// <summary>
        /// High faults set the direction to −1 and low faults to +1, each before calling the
        /// matching base annotation.
        /// </summary>
        public void AnnotateHighSevereWrongIntonation()
        {
            this._intonationFailureDirection = -1;
            this.AnnotateIntonationFailed();
        }

        public void AnnotateLowSevereWrongIntonation()
        {
            this._intonationFailureDirection = 1;
            this.AnnotateIntonationFailed();
        }

        public void AnnotateHighSlightWrongIntonation()
        {
            this._intonationFailureDirection = -1;
            this.AnnotateIntonationSlightlyFailed();
        }

        public void AnnotateLowSlightWrongIntonation()
        {
            this._intonationFailureDirection = 1;
            this.AnnotateIntonationSlightlyFailed();
        }

        /// <summary>
        /// The early and late flags are left unchanged here; only ClearAnnotation resets them.
        /// </summary>
        public void AnnotateRythmCorrect()
        {
            _rythmAnnotationSet = true;
            _rythmAnnotationFailed = false;
        }

        /// <summary>
        /// Failed marks both edges. Late and Early each mark one edge and also switch the box to
        /// the failed colour.
        /// </summary>
        public void AnnotateRythmFailed()
        {
            _rythmAnnotationSet = true;
            _rythmAnnotationFailed = true;
            _markRythmEarly = true;
            _markRythmLate = true;
        }

        public void AnnotateRythmLate()
        {
            _rythmAnnotationSet = true;
            _rythmAnnotationFailed = true;
            _markRythmLate = true;
        }

        public void AnnotateRythmEarly()
        {
            _rythmAnnotationSet = true;
            _rythmAnnotationFailed = true;
            _markRythmEarly = true;
        }

        private float GetFormsHelpLineAsymetryOffset()
        {
            if (NoteAsymetric()) { return -6; }
            else return 0;
        }

        private float GetXOffsetBeforeDots()
        {
            if (NoteAsymetric()) { return -YCorrectionForOppositeChar; }
            else return 0;
        }

        /// <summary>
        /// True for eighth through sixty-fourth notes whose StemUpsideDown is false.
        /// </summary>
        private bool NoteAsymetric()
        {
            return !StemUpsideDown && (Length == CanvasEntryLength.EIGHTH || Length == CanvasEntryLength.SIXTEENTH || Length == CanvasEntryLength.THIRTYSECOND || Length == CanvasEntryLength.SIXTYFOURTH);
        }
    }
}
