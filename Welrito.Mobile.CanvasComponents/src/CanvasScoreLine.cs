/*
 * Lays out one score line: PlaceMeasureOnLine receives measures in order and accepts each while
 * the running horizontal offset stays within the line width, shrinking only the first measure to
 * make it fit. InternalDraw then draws the five staff lines, an optional feedback legend below
 * them and every accepted measure from left to right, with vertical separators between them.
 * Regular measures are kept in a second list, which backs the entry queries and the legend
 * visibility check. The legend Y positions are written to public fields during drawing, so they
 * hold values only after a non-measuring draw has run.
 */
using System.Collections.Generic;
using System.Linq;
using Welrito.Common.SharedDomain;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.FontMapping.Types;
using Welrito.Mobile.CanvasComponents.Measure;
using Welrito.Mobile.CanvasComponents.Util;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents
{
    /// <summary>
    /// Drawn into a CanvasScoreSheet container, which supplies scaling, resources, session info and
    /// the feedback legend switches.
    /// </summary>
    public class CanvasScoreLine : DrawableBase
    {
        public static readonly float FormsAdditionalPaddingAfterPrebeatMeasure = 10f;

        public static readonly float FormsHalflineHeight = 8f;
        public static readonly float FormsInitialY = 60f;
        public static readonly float FormsLineThickness = 1f;
        public static readonly float FormsMinSpacing = 10f;

        private static readonly float FormsPadding = 10f;
        private static readonly float FormsHorizontalAdaptionPadding = 5f;
        private static readonly float FormsLineHeight = 95f;

        private readonly float _formsWidth;
        private readonly IList<CanvasMeasure> _measures = new List<CanvasMeasure>();
        private readonly IList<RegularCanvasMeasure> _regularMeasures = new List<RegularCanvasMeasure>();


        /// <summary>
        /// Negative offset (-16) that makes the lower margin smaller than the upper one.
        /// </summary>
        private static float FormsLowerAsymmetryOffset => -2 * FormsHalflineHeight;

        /// <summary>
        /// 60 + 8 * 8 + 60 - 16 = 168 unscaled units for a line without legend.
        /// </summary>
        private static float FormsSingleLineHeight => FormsInitialY + FormsHalflineHeight * 8 + FormsInitialY + FormsLowerAsymmetryOffset;


        /// <summary>
        /// Running unscaled width of the measures placed so far, including prebeat padding; only
        /// ever grows.
        /// </summary>
        private float _measureOffsetX;
        /// <summary>
        /// Clef of the first descriptive measure placed on this line; later descriptive measures
        /// are compared against it.
        /// </summary>
        private Clef? _clef;

        /// <summary>
        /// Written by DrawLegend during a real draw; each keeps its previous value when the legend
        /// or its timing part is skipped.
        /// </summary>
        public float FeedbackLegendMiddleLineY;
        public float FeedbackLegendTimingY;
        public float FeedbackLegendPitchY;

        public IEnumerable<RegularCanvasMeasure> RegularMeasures => _regularMeasures;

        /// <summary>
        /// Only regular measures contribute entries; descriptive measures are left out.
        /// </summary>
        public IEnumerable<CanvasEntry> Entries => _regularMeasures.SelectMany(m => m.Entries);

        public IEnumerable<DrawInfo> EntryDrawInfos => _regularMeasures.SelectMany(m => m.DrawInfos);


        /// <summary>
        /// Cached count that stays stale until CalculateEntriesCount is called after measures are
        /// added.
        /// </summary>
        public int EntriesCount
        {
            get;
            private set;
        }

        public bool ShowFeedbackLegend
        {
            // the legend is only shown if it is enabled, requested by the score sheet
            // and at least one entry of this line carries feedback
            get
            {
                if (!Container.FeedbackLegendEnabled)
                {
                    return false;
                }
                if (!Container.ShowFeedbackLegend)
                {
                    return false;
                }
                return Entries.Any(v => v.IsAnnotated);
            }
        }

        public float Height
        {
            get
            {
                // Adds the legend band when it is shown, e.g. 168 + 95 = 263 unscaled units, then
                // scales without horizontal adaption.
                var adaptionValue = Container.ScalingInfo.ScaleWithoutAdaption(FormsSingleLineHeight + (ShowFeedbackLegend ? FormsLineHeight : 0));
                return adaptionValue;
            }
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        public CanvasScoreLine(float formsWidth, CanvasScoreSheet container) : base(container)
        {
            _formsWidth = formsWidth;
        }

        public void CalculateEntriesCount()
        {
            EntriesCount = Entries.Count();
        }

        /// <summary>
        ///     Try to place a measure on the line. Measures that are too large to fit in this line are rejected.
        /// </summary>
        /// <returns><c>True</c> if measure was placed. <c>False</c> if not enough space was available.</returns>
        public bool PlaceMeasureOnLine(CanvasMeasure measure, float customScaleFactor)
        {
            // Drawing info at the origin, used here only to read the measure's width.
            var measureSize = new DrawInfo(0f, 0f, 1f, customScaleFactor, null, true);
            var descriptionMeasure = measure as DescriptiveCanvasMeasure;
            if (descriptionMeasure != null)
            {
                // The first descriptive measure fixes the clef; a later one with an equal clef is
                // replaced by a new measure built from it, one with a different clef is placed as
                // is.
                if (!_clef.HasValue)
                {
                    _clef = descriptionMeasure.Clef;
                }
                else if (_clef.Value.Equals(descriptionMeasure.Clef))
                {
                    measure = new DescriptiveCanvasMeasure(descriptionMeasure, Container);
                }
            }

            var width = measure.Draw(measureSize).Width;
            // Usable width leaves the padding on both sides, e.g. 400 - 2 * 10 = 380.
            var max = _formsWidth - FormsPadding * 2;
            while (_measureOffsetX + width > max)
            {
                // Once a regular measure is on the line, an overflowing measure is rejected so it
                // can start the next line.
                if (_regularMeasures.Count > 0)
                {
                    return false;
                }
                // With no regular measure yet, the measure is shrunk step by step; if it cannot
                // shrink further, it is placed anyway and overflows, so a line is never left
                // without its first measure.
                if (!measure.HorizontalShrinkAllowed())
                {
                    break;
                }
                measure.HorizontallyShrink();
                width = measure.Draw(measureSize).Width;
            }

            if (_measures.Count > 0)
            {
                // A measure following a prebeat measure gets 10 extra units of offset; this is
                // added after the fit check above.
                var lastMeasure = _measures.Last() as RegularCanvasMeasure;
                if (lastMeasure != null && lastMeasure.IsPrebeatMeasure)
                {
                    _measureOffsetX += FormsAdditionalPaddingAfterPrebeatMeasure;
                }
            }

            var standardMeasure = measure as RegularCanvasMeasure;
            if (standardMeasure != null)
            {
                _regularMeasures.Add(standardMeasure);
            }
            _measureOffsetX += width;
            _measures.Add(measure);
            // Back reference lets the measure reach the line it was placed on.
            measure.Line = this;
            return true;
        }

        private static void DrawLineSymbol(SKCanvas canvas, float x, float width, float lineHeight, float top, SKPaint paint)
        {
            // Each staff line is two half line heights below the previous one, e.g. 8 gives
            // offsets 0, 16, 32, 48, 64 from top.
            var lineY = top; // the lines of the 5 straight lines
            for (var i = 0; i < 5; i++)
            {
                // draw the 5 straight lines
                canvas.DrawLine(x, lineY, width + x, lineY, paint);
                lineY += lineHeight * 2;
            }

            // draw the 2 vertical lines to finish the measure
            canvas.DrawLine(x, top, x, top + lineHeight * 8, paint);
            canvas.DrawLine(x + width, top, x + width, top + lineHeight * 8, paint);
        }

        protected override Dimension InternalDraw(DrawInfo drawInfo)
        {
            // Padding and width are in unscaled units; e.g. scale 2 and width 400 give x 20 and
            // width 800 - 40 = 760.
            var realX = FormsPadding * drawInfo.ScalingInfo.DisplayScaleFactor;
            var realWidth = _formsWidth * drawInfo.ScalingInfo.DisplayScaleFactor - 2 * realX;

            var lineHeight = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsHalflineHeight);
            // The line paint is fetched from StyleCache by key, with the lambda supplying it.
            var paint = StyleCache.GetStyle(StyleCacheKey.SystemLine, drawInfo, () => new SKPaint
            {
                IsAntialias = SKConstants.UseAntialiasing,
                Color = Container.SKResources.SKColors.Black,
                StrokeWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsLineThickness)
            });

            // Staff and legend are skipped when only measuring, but the measure loop below still
            // runs to sum widths.
            if (!drawInfo.MeasureSizeOnly)
            {
                DrawLineSymbol(drawInfo.Canvas, realX, realWidth, lineHeight, drawInfo.TranslateY(0), paint);
                DrawLegend(drawInfo, realX, realWidth);
            }

            var measureX = realX;
            var isFirstMeasure = true;
            CanvasMeasure previousMeasure = null;
            // Measures are drawn in placement order, each starting where the previous one's drawn
            // width ended.
            foreach (var measure in _measures)
            {
                var newCoordinates = drawInfo.GetWithNewCoordinates(measureX, null);

                // separate measures by a vertical line, except at the line start and after a descriptive measure
                if (!isFirstMeasure && !(previousMeasure is DescriptiveCanvasMeasure))
                {
                    drawInfo.Canvas.DrawLine(measureX, drawInfo.TranslateY(0), measureX, drawInfo.TranslateY(0) + lineHeight * 8, paint);
                }
                if (measure is RegularCanvasMeasure)
                {
                    isFirstMeasure = false;
                }
                // Descriptive measures are shifted right by an extra scaled padding before
                // drawing.
                if (measure is DescriptiveCanvasMeasure)
                {
                    measureX += drawInfo.ScalingInfo.ScaleWithHorizontalAdaption(FormsHorizontalAdaptionPadding);
                    newCoordinates = newCoordinates.GetWithNewCoordinates(measureX, null);
                }

                measureX += measure.Draw(newCoordinates).Width;
                previousMeasure = measure;
            }
            // Width is the full line width with horizontal adaption, not the summed measure
            // widths.
            return new Dimension(drawInfo.ScalingInfo.ScaleWithHorizontalAdaption(_formsWidth), Height);
        }

        private void DrawLegend(DrawInfo drawInfo, float x, float width)
        {
            // Same visibility rule as Height, so the legend is drawn only when the height includes
            // its band.
            if (!ShowFeedbackLegend)
            {
                return;
            }

            // Legend starts 145 scaled units below the line top, within the extra band Height
            // adds.
            var newCoordinates = drawInfo.GetWithNewCoordinates(null, drawInfo.Y + drawInfo.ScalingInfo.ScaleWithoutAdaption(145f));
            var paint = StyleCache.GetStyle(StyleCacheKey.FeedbackLegendText, newCoordinates, () => new SKPaint
            {
                IsAntialias = SKConstants.UseAntialiasing,
                Color = Container.SKResources.SKColors.Gray,
                TextSize = newCoordinates.ScalingInfo.ScaleWithoutAdaption(14),
                Typeface = Container.SKResources.SKFontReader.GetLatoRegular()
            });

            // Text is drawn 4 scaled units below its stored Y, so the fields mark the band
            // positions rather than baselines.
            var paddingTextY = newCoordinates.ScalingInfo.ScaleWithoutAdaption(4);

            var sumString = Container.SKResources.Texts.FeedbackLegendTiming;
            var pitchString = Container.SKResources.Texts.FeedbackLegendPitch;

            FeedbackLegendPitchY = newCoordinates.TranslateY(0);
            newCoordinates.Canvas.DrawText(pitchString, x, FeedbackLegendPitchY + paddingTextY, paint);

            // In wait mode only the pitch label is drawn; the middle line and timing label are
            // skipped and their Y fields are not updated.
            if (Container.SessionInfo.PlayType == PlayType.WaitMode)
            {
                return;
            }

            // Middle line lies 20 scaled units below the pitch label, the timing label 40.
            FeedbackLegendMiddleLineY = newCoordinates.TranslateY(newCoordinates.ScalingInfo.ScaleWithoutAdaption(20));
            var middleLinePaint = StyleCache.GetStyle(StyleCacheKey.FeedbackLegendLine, newCoordinates, () => new SKPaint
            {
                IsAntialias = SKConstants.UseAntialiasing,
                Color = Container.SKResources.SKColors.Gray,
                StrokeWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsLineThickness)
            });
            newCoordinates.Canvas.DrawLine(x, FeedbackLegendMiddleLineY, width + x, FeedbackLegendMiddleLineY, middleLinePaint);

            FeedbackLegendTimingY = newCoordinates.TranslateY(newCoordinates.ScalingInfo.ScaleWithoutAdaption(40));
            newCoordinates.Canvas.DrawText(sumString, x, FeedbackLegendTimingY + paddingTextY, paint);
        }
    }
}
