using System;
using SkiaSharp;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.Util;

namespace Welrito.Mobile.CanvasComponents.Drawers
{
    /// <summary>
    /// This is the CanvasTieDrawer implementation, which is responsible for drawing a tie
    /// (a tie is a half-slur, which connects two notes of the same pitch, which are played one after an other).
    /// </summary>
    public class CanvasTieDrawer
    {
        private const float DefaultMaxDistanceFromNodeToCurve = 6.5f;

        private readonly ISKResources _skResources;

        /// <summary>
        /// Construct the tie drawer.
        /// </summary>
        /// <param name="skResources"></param>
        public CanvasTieDrawer(ISKResources skResources)
        {
            _skResources = skResources;
        }

        /// <inheritdoc/>
        public void DrawTie(
            DrawInfo drawInfo,
            SKPoint relativeStart,
            DrawInfo startDrawInfo,
            SKPoint relativeEnd,
            DrawInfo endDrawInfo,
            bool concave)
        {
            // A measuring pass only needs sizes, so nothing is drawn.
            if (drawInfo.MeasureSizeOnly)
            {
                return;
            }

            var startPoint = startDrawInfo.Translate(relativeStart);
            var endPoint = endDrawInfo.Translate(relativeEnd);
            var bezierCurve = new QuadraticBezierCurve(startPoint, endPoint);
            // One fifth of the horizontal span, but at least 10. A span of 30 gives 10, and a span
            // of 100 gives 20. Unlike a slur, a tie is never widened to clear notes.
            var intermediateControlPointDistance = MathF.Max((endPoint.X - startPoint.X) / 5, 10);
            bezierCurve.CalculateControlPoints(
                intermediateControlPointDistance,
                DefaultMaxDistanceFromNodeToCurve,
                concave);

            var path = new SKPath();

            try
            {
                path.MoveTo(startPoint);
                // Two quadratic arcs, out along ControlPoint and back along ControlPointForFill.
                // Filled, they form the tie's crescent shape.
                path.QuadTo(bezierCurve.ControlPoint, endPoint);
                path.QuadTo(bezierCurve.ControlPointForFill, startPoint);
                path.Close();

                drawInfo.Canvas.DrawPath(
                    path,
                    StyleCache.GetStyle(
                        StyleCacheKey.TieStyle,
                        drawInfo,
                        GeneratePaint));
            }
            finally
            {
                // Runs even if drawing throws, so the native path is always released.
                path?.Dispose();
            }
        }

        /// <summary>
        /// Generates the paint of the <see cref="CanvasTieDrawer"/>.
        /// </summary>
        /// <returns></returns>
        private SKPaint GeneratePaint()
        {
            return new SKPaint()
            {
                IsAntialias = SKConstants.UseAntialiasing,
                Color = _skResources.SKColors.Black,
                Style = SKPaintStyle.Fill
            };
        }
    }
}
