/*
 * Renders one piano note onto a Skia canvas: the head with its accidental, help lines, stem, flag,
 * dots, dynamics, articulations and fingering. It also records anchor points that other drawing
 * code reads for beams, slurs, ties and tuplets. Draw derives the vertical position from
 * HalftonesToA, then draws in this order: accidental, help lines, the head and its notations
 * through the local DrawNoteWithNotations, and finally dots. When drawInfo.MeasureSizeOnly is set
 * nothing is drawn, yet RelativeY and the anchors are still computed. Anchors hold untranslated
 * relative coordinates, while glyphs are placed through TranslateX/TranslateY.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.Cache;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Dynamics = MusicXml.Lib.Domain.Dynamics;
using Entry = Welrito.Mobile.CanvasComponents.Entry;
using Slur = MusicXml.Lib.Domain.Slur;
using Tuplet = MusicXml.Lib.Domain.Tuplet;
using Util = Welrito.Mobile.CanvasComponents.Util;

namespace Welrito.Mobile.CanvasComponents.Piano
{
    public class CanvasPianoNote : CanvasPianoEntry
    {
        private const float FormsXOffsetAfterAccidental = 2;
        private const float FormsStemThickness = 1.75f;
        private const float FormsStemXRelativeToLineThickness = 1.25f;
        private const float HelpLinePaddingRatio = 0.2f;

        /// <summary>
        /// Offsets below are in Forms units and are scaled through drawInfo.ScalingInfo at draw
        /// time.
        /// </summary>
        private const float StaticOffsetBeforeDots = 6.5f;
        private const float SlurXOffset = 9;
        private const float SlurYOffset = 12;
        private const float TupletYOffset = 24;
        private const float YCorrectionForOppositeChar = 9;
        private const float DefaultXCorrectionForDynamics = -8;
        private const float DefaultYCorrectionForDynamics = 40;
        private const float XCorrectionForMultipleDynamicsChars = -10;
        private const float YCorrectionForSmallDynamics = -7.5f;
        private const float AdditionalYCorrectionForDynamicsWithBeams = -10;
        /// <summary>
        /// Starting offset and per-step shift used to stack articulations that carry no DefaultY;
        /// the below pair applies only in the case chosen inside DrawNoteWithNotations.
        /// </summary>
        private const float EstimatedYShiftAbove = 8;
        private const float EstimatedYShiftBelow = -18;
        private const float EstimatedYOffsetAbove = 23;
        private const float EstimatedYOffsetBelow = -37.5f;
        private const float XCorrectionForWideArticulationSigns = 0.05f;
        private const float AdditiveDefaultXCorrectionForWideArticulationSigns = 3;
        private const float AdditiveDefaultXCorrectionForFingerNumbers = -2f;

        private const bool DrawDurationBars = false;
        private const bool DrawNoteNames = false;

        private readonly string _noteLabel;
        private float _barHeight;

        public CanvasPianoNote(
                Entry.CanvasEntryLength length,
                int numberOfDots,
                int halftonesToA,
                Stem stem,
                IDictionary<int, BeamValue> beams,
                Accidental? accidental,
                Notations notations,
                Dynamics dynamics,
                string noteLabel) :
            base(length, numberOfDots, notations)
        {
            _noteLabel = noteLabel;
            HalftonesToA = halftonesToA;
            // Vertical distance from the note to the top line in Forms units; for example
            // HalftonesToA = 5 gives 0, and HalftonesToA = 7 gives two half lines.
            FormsTopLinePosition =
                (-5 + HalftonesToA) * CanvasScoreLine.FormsHalflineHeight;
            Stem = stem;
            Beams = beams;
            Accidental = accidental;
            Dynamics = dynamics;

            // An explicit stem decides direction; without one, notes with HalftonesToA above 0
            // count as stem-down.
            if(Stem != null)
            {
                StemUpsideDown = Stem.Type == StemType.Down;
            }
            else
            {
                StemUpsideDown = HalftonesToA > 0;
            }
        }

        /// <summary>
        /// Position in half-line steps relative to the reference note; each unit moves the head by
        /// FormsHalflineHeight.
        /// </summary>
        private int HalftonesToA { get; }

        private float FormsTopLinePosition { get; }

        public Stem Stem { get; }

        public IDictionary<int, BeamValue> Beams { get; }

        private Accidental? Accidental { get; }

        private Dynamics Dynamics { get; }

        public bool StemUpsideDown { get; }

        /// <summary>
        /// Anchors are filled by Draw in relative, untranslated, scaled coordinates, so Draw must
        /// run before they are read.
        /// </summary>
        public SKPoint BeamAnchor { get; private set; }
        public SKPoint TopOfNoteAnchor { get; private set; }
        public SKPoint BottomOfNoteAnchor { get; private set; }
        /// <summary>
        /// Indexed by slur or tuplet number minus one, so numbers must lie in 1..8.
        /// </summary>
        public SKPoint[] AboveSlurAnchors { get; } = new SKPoint[8];
        public SKPoint[] BelowSlurAnchors { get; } = new SKPoint[8];
        public SKPoint[] AboveTupletAnchors { get; } = new SKPoint[8];
        public SKPoint[] BelowTupletAnchors { get; } = new SKPoint[8];
        public SKPoint AboveTieAnchor { get; private set; }
        public SKPoint BelowTieAnchor { get; private set; }

        /// <summary>
        /// Draws the note at drawInfo's current origin. A chord note passes isChordNote and its
        /// parentNote, which must already have been drawn so that its RelativeY is set.
        /// </summary>
        public void Draw(
            Util.DrawInfo drawInfo,
            CanvasPianoScoreSheet scoreSheet,
            float formsNoteWidth,
            bool isChordNote,
            CanvasPianoNote parentNote = null)
        {
            var halfLineHeight = drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsHalflineHeight);
            var topLinePosition = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsTopLinePosition);

            var noteStyle = StyleCache.GetStyle(StyleCacheKey.Note, drawInfo, 
                () =>
                {
                    return new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        Typeface = scoreSheet.SKResources.SKFontReader.GetBravura(),
                        Color = Color.Black.ToSKColor(),
                        TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsEntryFontSize) // font size
                    };
                });

            // Higher HalftonesToA gives a smaller Y, which is higher on the canvas because Skia's
            // Y grows downward; each unit moves the head by one half line.
            var formsY = FormsEntryYOffset + -1 * HalftonesToA * CanvasScoreLine.FormsHalflineHeight;
            RelativeY = drawInfo.ScalingInfo.ScaleWithoutAdaption(formsY);

            var noteX = drawInfo.TranslateX(0f);
            var noteY = drawInfo.TranslateY(RelativeY);

            _barHeight = drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsHalflineHeight * 2);

            if(Accidental != null)
            {
                var accidentalChar = CharMapper.MapAccidentalToChar(Accidental.Value).ToString();
                if(!drawInfo.MeasureSizeOnly)
                {
                    // Places the accidental to the left of the head, at minus its measured width
                    // minus the gap, on the head's baseline.
                    var accidentalX = -(Util.MeasurementUtil.AdaptiveMeasureText(noteStyle, accidentalChar, drawInfo.ScalingInfo) +
                                       drawInfo.ScalingInfo.ScaleWithHorizontalAdaption(FormsXOffsetAfterAccidental));

                    drawInfo.Canvas.DrawText(accidentalChar, drawInfo.TranslateX(accidentalX), noteY, noteStyle);

                }        
            }
            var noteHeadText = CharMapper.MapNoteToNoteHeadChar(Length).ToString();


            // Head glyph width; dots, tuplet anchors and articulation x positions are derived from
            // it.
            var absoluteNoteWidth = noteStyle.MeasureText(noteHeadText);

            var isAboveTopLine = false;
            int helpLineCount;
            // Help lines are needed above HalftonesToA 6 or below -4. Above: 7 or 8 gives 1 line
            // and 9 gives 2. Below, integer division truncates toward zero: -5 or -6 gives 1 line
            // and -7 gives 2.
            if(HalftonesToA > 6)
            {
                isAboveTopLine = true;
                helpLineCount = (HalftonesToA - 5) / 2;
            }
            else if(HalftonesToA < -4)
            {
                helpLineCount = (HalftonesToA + 5) / -2 + 1;
            }
            else
            {
                helpLineCount = 0;
            }

            if(!drawInfo.MeasureSizeOnly && helpLineCount != 0)
            {
                var noteHeadTextWidth = noteStyle.MeasureText(noteHeadText);
                // Help lines extend 20% of the head width past each side of the head.
                var notePadding = HelpLinePaddingRatio * noteHeadTextWidth;
                var helpLineWidth = noteHeadTextWidth + 2 * notePadding;
                var notePaddingFormsDistance = -notePadding;
                var notePaddingX = drawInfo.TranslateX(notePaddingFormsDistance);
                var helpLineStartY = drawInfo.ScalingInfo.ScaleWithoutAdaption(0f);
                if(!isAboveTopLine)
                {
                    // Above-staff lines count upward from relative Y 0; below-staff lines count
                    // downward from eight half lines lower.
                    helpLineStartY += halfLineHeight * 8;
                }

                var helpLineStyle = StyleCache.GetStyle(StyleCacheKey.Line, drawInfo, () =>
                {
                    return new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        Color = Color.Black.ToSKColor(),
                        StrokeWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsLineThickness)
                    };
                });

                for(var i = 0; i < helpLineCount; i++)
                {
                    // Each help line sits two half lines beyond the previous one, moving up or
                    // down depending on isAboveTopLine.
                    var helpLineY = drawInfo.TranslateY(helpLineStartY + (i + 1) * halfLineHeight * (isAboveTopLine ? -1 : 1) * 2);
                    drawInfo.Canvas.DrawLine(notePaddingX, helpLineY, notePaddingX + helpLineWidth, helpLineY, helpLineStyle);
                }
            }

            // Runs before the dot offset is added, so the captured absoluteNoteWidth there is
            // still the head width alone.
            DrawNoteWithNotations();

            if(NumberOfDots > 0)
            {
                // The dot glyph starts at the head width plus a fixed gap and shares the head's
                // baseline.
                absoluteNoteWidth += drawInfo.ScalingInfo.ScaleWithoutAdaption(StaticOffsetBeforeDots);
                var dotChar = CharMapper.MapDotsToChar(NumberOfDots).ToString();
                if(!drawInfo.MeasureSizeOnly)
                {
                    drawInfo.Canvas.DrawText(dotChar, drawInfo.TranslateX(absoluteNoteWidth), noteY, noteStyle);
                }
            }

            // Draws the head and all notations, and sets BeamAnchor, slur, tie, tuplet and
            // top/bottom anchors from the stem geometry.
            void DrawNoteWithNotations()
            {
                if(!drawInfo.MeasureSizeOnly)
                {
                    drawInfo.Canvas.DrawText(noteHeadText, noteX, noteY, noteStyle);
                }

                // Without a stem or a stem DefaultY, the height and x stay 0, so BeamAnchor falls
                // on the head origin.
                var formsStemHeight = 0f;
                var stemX = 0f;
                if(Stem != null)
                {
                    if(Stem.DefaultY != null)
                    {
                        // Stem DefaultY is measured from the top line, so subtracting it from
                        // topLinePosition gives the stem length from the head in scaled units.
                        formsStemHeight = topLinePosition - drawInfo.ScalingInfo.ScaleMusicXmlValueWithoutHorizontalAdaption(Stem.DefaultY!.Value);

                        if(Stem == null || Stem.Type == StemType.Down)
                        {
                            // Stem-down stems sit near the head's left edge; up stems sit the same
                            // distance in from the right edge.
                            stemX = drawInfo.ScalingInfo.AdaptHorizontalScale(drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsStemXRelativeToLineThickness));
                        }
                        else
                        {
                            stemX = absoluteNoteWidth - drawInfo.ScalingInfo.AdaptHorizontalScale(drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsStemXRelativeToLineThickness));
                        }

                        var stemStyle = StyleCache.GetStyle(StyleCacheKey.Stem, drawInfo, () =>
                        {
                            return new SKPaint
                        {
                            IsAntialias = SKConstants.UseAntialiasing,
                            Color = Color.Black.ToSKColor(),
                            StrokeWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsStemThickness)
                        };
                        });
                        if( !drawInfo.MeasureSizeOnly)
                        {
                            drawInfo.Canvas.DrawLine(drawInfo.TranslateX(stemX), drawInfo.TranslateY(RelativeY), drawInfo.TranslateX(stemX), drawInfo.TranslateY(RelativeY + formsStemHeight),
                                stemStyle);
                        }
                    }
                }

                // End of the stem in relative coordinates; beams and the slur, tie and tuplet
                // anchors below are positioned from it.
                BeamAnchor = new SKPoint(stemX, RelativeY + formsStemHeight);

                // Flags appear only on non-chord notes with no beams that are shorter than a
                // quarter, and are drawn at the stem end.
                if(!isChordNote && HasFlag())
                {
                    var flagColor = Color.Black.ToSKColor();

                    var flagChar = CharMapper.MapNoteToFlagChar(Length, StemUpsideDown).ToString();

                    var flagStyle = StyleCache.GetStyle(StyleCacheKey.Flag, drawInfo, () =>
                    {
                        return new SKPaint
                        {
                            IsAntialias = SKConstants.UseAntialiasing,
                            Typeface = scoreSheet.SKResources.SKFontReader.GetBravura(),
                            Color = flagColor,
                            TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsEntryFontSize) // font size
                        };
                    });

                    var x = drawInfo.TranslateX(stemX);
                    var y = drawInfo.TranslateY(RelativeY + formsStemHeight);

                    if( !drawInfo.MeasureSizeOnly)
                    {
                        drawInfo.Canvas.DrawText(flagChar, x, y, flagStyle);
                    }
                }

                // When the parent chord note's stem points down, this note draws a line from its
                // own head up to the parent's head along the left stem edge. This joins the chord
                // to the parent's stem.
                if(isChordNote && parentNote != null && parentNote.StemUpsideDown && parentNote.Stem != null)
                {
                    var stemUpsideDownX = drawInfo.ScalingInfo.AdaptHorizontalScale(
                        drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsStemXRelativeToLineThickness));

                    var absoluteStemUpsideDownX = drawInfo.TranslateX(stemUpsideDownX);
                    var stemUpsideDownStart = drawInfo.TranslateY(RelativeY);
                    var stemUpsideDownEnd = drawInfo.TranslateY(parentNote.RelativeY);
                    var stemLowStyle = StyleCache.GetStyle(StyleCacheKey.Stem, drawInfo,
                        () =>
                        {
                            return new SKPaint
                            {
                                IsAntialias = SKConstants.UseAntialiasing,
                                Color = Color.Black.ToSKColor(),
                                StrokeWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsStemThickness)
                            };
                        });
                    if(!drawInfo.MeasureSizeOnly)
                    {
                        drawInfo.Canvas.DrawLine(
                            absoluteStemUpsideDownX,
                            stemUpsideDownStart,
                            absoluteStemUpsideDownX,
                            stemUpsideDownEnd,
                            stemLowStyle);
                    }
                }
                
                var slurHorizontalDistance = drawInfo.ScalingInfo.AdaptHorizontalScale(drawInfo.ScalingInfo.ScaleWithoutAdaption(SlurXOffset));
                var slurVerticalDistance = drawInfo.ScalingInfo.ScaleWithoutAdaption(SlurYOffset);
                // Slur anchors sit beside the stem, one slur offset outside whichever of head and
                // stem end is higher for above or lower for below. A null Number throws, and a
                // Number outside 1..8 is out of range.
                foreach(var slur in Notations.Slurs)
                {
                    AboveSlurAnchors[slur.Number!.Value - 1] = new SKPoint(
                        stemX + slurHorizontalDistance,
                        Math.Min(RelativeY, BeamAnchor.Y) - slurVerticalDistance);

                    BelowSlurAnchors[slur.Number!.Value - 1] = new SKPoint(
                        stemX - slurHorizontalDistance,
                        Math.Max(RelativeY, BeamAnchor.Y) + slurVerticalDistance);
                }

                // Ties use one shared pair of anchors, computed like the slur anchors.
                if(Notations.Ties.Count > 0)
                {
                    AboveTieAnchor = new SKPoint(
                        stemX + slurHorizontalDistance,
                        Math.Min(RelativeY, BeamAnchor.Y) - slurVerticalDistance);

                    BelowTieAnchor = new SKPoint(
                        stemX - slurHorizontalDistance,
                        Math.Max(RelativeY, BeamAnchor.Y) + slurVerticalDistance);
                }

                var tupletVerticalDistance = drawInfo.ScalingInfo.ScaleWithoutAdaption(TupletYOffset);
                // Tuplet anchors take the head width as x, and the higher (above) or lower (below)
                // of the offset head position and the stem end.
                foreach(var tuplet in Notations.Tuplets)
                {
                    AboveTupletAnchors[tuplet.Number - 1] = new SKPoint(
                        absoluteNoteWidth,
                        Math.Min(RelativeY - tupletVerticalDistance, BeamAnchor.Y));

                    BelowTupletAnchors[tuplet.Number - 1] = new SKPoint(
                        absoluteNoteWidth,
                        Math.Max(RelativeY + tupletVerticalDistance, BeamAnchor.Y));
                }

                // Top and bottom anchors are always set, using the same geometry as slurs.
                TopOfNoteAnchor = new SKPoint(
                    stemX + slurHorizontalDistance,
                    Math.Min(RelativeY, BeamAnchor.Y) - slurVerticalDistance);

                BottomOfNoteAnchor = new SKPoint(
                    stemX - slurHorizontalDistance,
                    Math.Max(RelativeY, BeamAnchor.Y) + slurVerticalDistance);

                // Articulations without DefaultY stack from these values; with the defaults the
                // offsets run 23, 15, 7 and so on as each is drawn.
                var estimatedYOffset = EstimatedYOffsetAbove;
                float estimatedYShift = 8;

                // Below placement applies only when there are at least two articulations and the
                // first is below. The offsets then run -37.5, -19.5, -1.5.
                if(Notations.Articulations.Count > 1 && Notations.Articulations[0].Placement == Placement.Below)
                {
                    estimatedYOffset = EstimatedYOffsetBelow;
                    estimatedYShift = EstimatedYShiftBelow;
                }

                if(Dynamics != null && Dynamics.Type != DynamicsType.Unknown)
                {
                    // Base dynamics position: eight half lines below relative 0 plus a fixed drop.
                    var dynamicsY = drawInfo.TranslateY(0f + halfLineHeight*8f) +
                                    drawInfo.ScalingInfo.ScaleWithoutAdaption(DefaultYCorrectionForDynamics);
                    
                    var dynamicsX = noteX + drawInfo.ScalingInfo.ScaleWithoutAdaption(DefaultXCorrectionForDynamics);
                    var beamAnchorWithCorrection = BeamAnchor.Y + drawInfo.ScalingInfo.ScaleWithoutAdaption(AdditionalYCorrectionForDynamicsWithBeams);
                    // Takes the lower of the base position and a position under the head or the
                    // raised stem end, so dynamics clear low notes and stems.
                    dynamicsY = Math.Max(drawInfo.TranslateY(Math.Max(RelativeY, beamAnchorWithCorrection)) + drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsHalflineHeight + DefaultYCorrectionForDynamics), dynamicsY);
                    
                    // Multi-letter marks shift left once per extra letter: ppp and fff twice, pp,
                    // mp, mf and ff once. Piano marks (ppp, pp, mp, p) also move up.
                    switch(Dynamics.Type)
                    {
                        case DynamicsType.Ppp:
                            dynamicsX += 2 * drawInfo.ScalingInfo.ScaleWithoutAdaption(XCorrectionForMultipleDynamicsChars);
                            dynamicsY += drawInfo.ScalingInfo.ScaleWithoutAdaption(YCorrectionForSmallDynamics);
                            break;
                        case DynamicsType.Pp:
                        case DynamicsType.Mp:
                            dynamicsX += drawInfo.ScalingInfo.ScaleWithoutAdaption(XCorrectionForMultipleDynamicsChars);
                            dynamicsY += drawInfo.ScalingInfo.ScaleWithoutAdaption(YCorrectionForSmallDynamics);
                            break;
                        case DynamicsType.P:
                            dynamicsY += drawInfo.ScalingInfo.ScaleWithoutAdaption(YCorrectionForSmallDynamics);
                            break;
                        case DynamicsType.Mf:
                        case DynamicsType.Ff:
                            dynamicsX += drawInfo.ScalingInfo.ScaleWithoutAdaption(XCorrectionForMultipleDynamicsChars);
                            break;
                        case DynamicsType.Fff:
                            dynamicsX += 2 * drawInfo.ScalingInfo.ScaleWithoutAdaption(XCorrectionForMultipleDynamicsChars);
                            break;
                    }

                    var dynamicChar = CharMapper.MapDynamicsToChar(Dynamics).ToString();
                    if(!drawInfo.MeasureSizeOnly)
                    {
                        drawInfo.Canvas.DrawText(dynamicChar, dynamicsX, dynamicsY, noteStyle);
                    }
                }

                foreach(var articulation in Notations.Articulations)
                {
                    float articulationX;
                    // An explicit DefaultX is scaled from the head origin plus a fixed correction;
                    // otherwise an accent is centred at half the head width and other signs sit at
                    // 5% of it.
                    if(articulation.DefaultX != null)
                    {
                        articulationX =
                            noteX + drawInfo.ScalingInfo.ScaleMusicXmlValueWithHorizontalAdaption(articulation.DefaultX!.Value) +
                            drawInfo.ScalingInfo.ScaleWithoutAdaption(AdditiveDefaultXCorrectionForWideArticulationSigns);
                    }
                    else if (articulation.Type == ArticlulationType.Accent)
                    {
                        articulationX = noteX + absoluteNoteWidth * 0.5f;
                    }
                    else
                    {
                        articulationX = noteX + absoluteNoteWidth * XCorrectionForWideArticulationSigns;
                    }

                    float articulationY;
                    if(articulation.DefaultY != null)
                    {
                        // DefaultY is measured from the top line. A breath mark adds
                        // YCorrectionForOppositeChar to DefaultY before scaling.
                        articulationY = noteY + topLinePosition - drawInfo.ScalingInfo.ScaleMusicXmlValueWithoutHorizontalAdaption(
                                            articulation.Type != ArticlulationType.BreathMark
                                                ? articulation.DefaultY!.Value
                                                : articulation.DefaultY!.Value + YCorrectionForOppositeChar);
                    }
                    else
                    {
                        // Without DefaultY the position is estimated relative to formsY from the
                        // current stacking offset.
                        articulationY = drawInfo.TranslateY(drawInfo.ScalingInfo.ScaleWithoutAdaption(formsY - estimatedYOffset));
                    }

                    var articulationChar = CharMapper.MapArticulationToChar(articulation).ToString();
                    if(!drawInfo.MeasureSizeOnly)
                    {
                        drawInfo.Canvas.DrawText(articulationChar, articulationX, articulationY, noteStyle);
                    }

                    // Shift the stack for the next articulation; this happens even when DefaultY
                    // was used.
                    estimatedYOffset -= estimatedYShift;
                }

                foreach(var technical in Notations.Technicals)
                {
                    // Technical marks are drawn only when both DefaultX and DefaultY are present.
                    // Finger numbers above 1 move 2 units left.
                    if(technical.DefaultX != null && technical.DefaultY != null)
                    {
                        var technicalX = noteX +
                                         drawInfo.ScalingInfo.ScaleMusicXmlValueWithHorizontalAdaption(technical.DefaultX!.Value) +
                                         drawInfo.ScalingInfo.ScaleWithoutAdaption(technical.FingerNumber > 1
                                             ? AdditiveDefaultXCorrectionForFingerNumbers
                                             : 0);

                        var technicalY = noteY + topLinePosition - drawInfo.ScalingInfo.ScaleMusicXmlValueWithoutHorizontalAdaption(technical.DefaultY!.Value);
                        var technicalChar = CharMapper.MapTechnicalToChar(technical).ToString();
                        if(!drawInfo.MeasureSizeOnly)
                        {
                            drawInfo.Canvas.DrawText(technicalChar, technicalX, technicalY, noteStyle);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Beams must be non-null here. Only unbeamed notes shorter than a quarter get a flag.
        /// </summary>
        private bool HasFlag()
        {
            return Beams.Count == 0 &&
                   Length != Entry.CanvasEntryLength.Full &&
                   Length != Entry.CanvasEntryLength.Half &&
                   Length != Entry.CanvasEntryLength.Quarter;
        }

        /// <summary>
        /// Returns the negative opposite-character correction for asymmetric notes, otherwise 0.
        /// </summary>
        private float GetXOffsetBeforeDots()
        {
            if(IsNoteAsymmetric())
            {
                return -YCorrectionForOppositeChar;
            }

            return 0;
        }

        /// <summary>
        /// Asymmetric means stem up with a flag-length duration from eighth to sixty-fourth.
        /// </summary>
        private bool IsNoteAsymmetric()
        {
            return !StemUpsideDown && (Length == Entry.CanvasEntryLength.Eighth ||
                                       Length == Entry.CanvasEntryLength.Sixteenth ||
                                       Length == Entry.CanvasEntryLength.ThirtySecond ||
                                       Length == Entry.CanvasEntryLength.SixtyFourth);
        }
    }
}
