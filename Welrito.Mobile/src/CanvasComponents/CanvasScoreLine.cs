/*
 * Lays out measures on one staff line of fixed width, then draws that line: five staff lines with
 * end barlines, the measures left to right, and barlines between them. Each candidate measure is
 * first passed to PlaceMeasureOnLine, which measures it, keeps a running x position in unscaled
 * units and turns it away if it would overflow. InternalDraw then redraws the accepted measures at
 * display scale, using the same spacing rules as placement. The first descriptive measure sets the
 * line's clef.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.Measure;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.FontMapping.Types;
using Welrito.Mobile.Resources;
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents
{
    public class CanvasScoreLine : DrawableBase
    {
        public const float FormsLineThickness = 1.0f;
        public const float FormsMinSpacing = 10f;

        private readonly float _formsWidth;
        private readonly IList<CanvasMeasure> _measures = new List<CanvasMeasure>();
        private readonly IList<RegularCanvasMeasure> _regularMeasures = new List<RegularCanvasMeasure>();

        private const float FormsPadding = 10.0f;

        private const float FormsOffsetBeforeDescriptiveMeasure = 5f;

        /// <summary>
        /// Running x position in unscaled units: the sum of placed widths and gaps, not counting
        /// padding.
        /// </summary>
        private float _formsCurrentXPos;
        /// <summary>
        /// Clef of the first descriptive measure placed on this line; stays null until one is
        /// placed.
        /// </summary>
        private Clef? _lineClef;

        public CanvasScoreLine(float formsWidth)
        {
            _formsWidth = formsWidth;
        }

        [PublicAPI]
        public IEnumerable<RegularCanvasMeasure> RegularMeasures => _regularMeasures;

        [PublicAPI]
        public IEnumerable<CanvasEntry> Entries => _regularMeasures.SelectMany(m => m.Entries);

        public bool PlaceMeasureOnLine(CanvasMeasure measure, float customScaleFactor)
        {
            var d = new DrawInfo(0f, 0f, 1f, customScaleFactor, null, true);

            if (measure is DescriptiveCanvasMeasure descMeasure)
            {
                if (_lineClef == null)
                {
                    _lineClef = descMeasure.Clef;
                }
                else if (_lineClef.Value.Equals(descMeasure.Clef))
                {
                    // A descriptive measure whose clef equals the line's clef is replaced by a
                    // copy built with a null second argument. A different clef keeps the measure
                    // as it is and does not change _lineClef.
                    measure = new DescriptiveCanvasMeasure(descMeasure, null);
                }
            }

            var measureWidth = measure.Draw(d);

            // Padding is taken off both sides, so a width of 360 gives a limit of 340.
            var maxFormsXPos = _formsWidth - FormsPadding * 2f;

            // Once the line holds a regular measure, an overflowing measure is rejected so the
            // caller can start a new line. On a line without one, the measure shrinks until it
            // fits or cannot shrink further, and is then placed even if it still overflows.
            while (_formsCurrentXPos + measureWidth > maxFormsXPos)
            {
                if (_regularMeasures.Count > 0)
                {
                    return false;
                }

                if (measure.HorizontalShrinkAllowed())
                {
                    measure.HorizontallyShrink();
                }
                else
                {
                    break;
                }

                measureWidth = measure.Draw(d);
            }

            // A gap is added only after a measure that is not descriptive, which matches where
            // InternalDraw puts its barlines.
            if (_measures.Count > 0 && !(_measures.Last() is DescriptiveCanvasMeasure))
            {
                _formsCurrentXPos += FormsPaddingBetweenMeasures;
            }

            if (measure is RegularCanvasMeasure regularMeasure)
            {
                _regularMeasures.Add(regularMeasure);
            }

            _formsCurrentXPos += measureWidth;
            _measures.Add(measure);

            return true;
        }

        /// <summary>
        /// Draws five lines spaced two half-heights apart from initialY down, then vertical lines
        /// at both ends spanning eight half-heights, from the top line to the bottom line.
        /// </summary>
        private static void DrawSystem(SKCanvas canvas, float padding, float maxContentWidth, float halfLineHeight,
            float initialY, [NotNull] SKPaint lineStyle)
        {
            var currentLineY = initialY;

            for (var i = 0; i < 5; i++)
            {
                canvas.DrawLine(
                    padding,
                    currentLineY,
                    maxContentWidth + padding,
                    currentLineY,
                    lineStyle);

                currentLineY += halfLineHeight * 2;
            }

            canvas.DrawLine(padding, initialY, padding, initialY + halfLineHeight * 8, lineStyle);
            canvas.DrawLine(
                padding + maxContentWidth,
                initialY,
                padding + maxContentWidth,
                initialY + halfLineHeight * 8,
                lineStyle);
        }

        protected override float InternalDraw(IDrawInfo drawInfo)
        {
            // Unscaled units are multiplied by DisplayScaleFactor: a width of 360 at scale 2 gives
            // padding 20 and content width 680.
            var padding = FormsPadding * drawInfo.DisplayScaleFactor;
            var maxContentWidth = _formsWidth * drawInfo.DisplayScaleFactor - 2 * padding;
            var halfLineHeight = drawInfo.ScaleWithoutAdaption(8);
            var trebleLineStyle = StyleCache.GetStyle(StyleCacheKey.SystemLine, drawInfo, () => new SKPaint
            {
                IsAntialias = true,
                Color = ColorLoader.Black.SKColor,
                StrokeWidth = drawInfo.ScaleWithoutAdaption(FormsLineThickness)
            });

            if (!drawInfo.CalculateWidthOnly)
            {
                DrawSystem(drawInfo.Canvas, padding, maxContentWidth, halfLineHeight, drawInfo.TranslateY(0f),
                    trebleLineStyle);
            }

            var currentXPos = padding;

            var first = true;
            CanvasMeasure previous = null;

            IDrawInfo measureDrawInfo;

            foreach (var measure in _measures)
            {
                measureDrawInfo = drawInfo.GetWithNewCoordinates(currentXPos);

                // Once a regular measure has been drawn, a gap and a barline come before each
                // later measure, except directly after a descriptive one.
                if (!first && !(previous is DescriptiveCanvasMeasure))
                {
                    currentXPos += drawInfo.ScaleWithHorizontalAdaption(FormsPaddingBetweenMeasures);
                    drawInfo.Canvas.DrawLine(currentXPos, drawInfo.TranslateY(0f), currentXPos,
                        drawInfo.TranslateY(0f) + halfLineHeight * 8,
                        trebleLineStyle);
                }

                if (measure is RegularCanvasMeasure)
                {
                    first = false;
                }

                if (measure is DescriptiveCanvasMeasure)
                {
                    // Descriptive measures get an extra left offset, and their draw info is
                    // rebuilt at the shifted position.
                    currentXPos += drawInfo.ScaleWithHorizontalAdaption(FormsOffsetBeforeDescriptiveMeasure);
                    measureDrawInfo = measureDrawInfo.GetWithNewCoordinates(currentXPos);
                }

                currentXPos += measure.Draw(measureDrawInfo);
                previous = measure;
            }

            // Returns the full scaled line width, padding included, not the width of the drawn
            // content.
            return drawInfo.ScaleWithHorizontalAdaption(_formsWidth);
        }

        /// <summary>
        /// Mutable static shared by every line; changing it affects both placement and drawing.
        /// </summary>
        public static float FormsPaddingBetweenMeasures = 5.5f;
    }
}
