/*
 * Draws a slur as a filled shape. Its start, end and anchor points are placed on the canvas with
 * each point's own DrawInfo. A quadratic Bezier curve is fitted between start and end. If any
 * anchors lie under the slur, the control point distance is widened step by step until the curve
 * clears the outermost anchor. The shape runs out along ControlPoint and back along
 * ControlPointForFill. Its paint comes from StyleCache under SlurStyle, with GeneratePaint
 * supplying it. Passes that only measure size draw nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.Util;

namespace Welrito.Mobile.CanvasComponents.Drawers
{
    /// <summary>
    /// This is the CanvasSlurDrawer implementation, which is responsible for drawing the slur.
    /// </summary>
    public class CanvasSlurDrawer
    {
        /// <summary>
        /// Caps the widening loop, so a slur over very high anchors may still come closer to them
        /// than MinimumDistanceFromAnchorToCurve.
        /// </summary>
        private const float MaxIntermediateControlPointDistance = 200;
        private const float DefaultMaxDistanceFromNodeToCurve = 6.5f;
        private const float MinimumDistanceFromAnchorToCurve = 10;
        private const float DefaultIntermediateControlPointDistanceIteration = 15;

        private readonly ISKResources _skResources;

        /// <summary>
        /// Constructs the <see cref="CanvasSlurDrawer"/>.
        /// </summary>
        /// <param name="skResources"></param>
        public CanvasSlurDrawer(ISKResources skResources)
        {
            _skResources = skResources;
        }

        /// <inheritdoc/>
        public void DrawSlur(
            DrawInfo drawInfo,
            SKPoint relativeStart,
            DrawInfo startDrawInfo,
            SKPoint relativeEnd,
            DrawInfo endDrawInfo,
            SKPoint[] relativeAnchorsInsideSlur,
            DrawInfo[] anchorsInsideSlurDrawInfos,
            bool concave)
        {
            // Slurs add no size, so a measuring pass ends here before any geometry is built.
            if (drawInfo.MeasureSizeOnly)
            {
                return;
            }

            var startPoint = new SKPoint(startDrawInfo.TranslateX(relativeStart.X), startDrawInfo.TranslateY(relativeStart.Y));
            var endPoint = new SKPoint(endDrawInfo.TranslateX(relativeEnd.X), endDrawInfo.TranslateY(relativeEnd.Y));

            var anchorsInsideSlur = new List<SKPoint>();

            // Anchors and their DrawInfos are paired by index, so the DrawInfo array must be at
            // least as long as the anchor array.
            for (var i = 0; i < relativeAnchorsInsideSlur.Length; i++)
            {
                anchorsInsideSlur.Add(
                    new SKPoint(
                        anchorsInsideSlurDrawInfos[i].TranslateX(relativeAnchorsInsideSlur[i].X),
                        anchorsInsideSlurDrawInfos[i].TranslateY(relativeAnchorsInsideSlur[i].Y)));
            }

            var bezierCurve = new QuadraticBezierCurve(startPoint, endPoint);
            // Make the shorter controlpoint distance of short slurs larger -> should look nicer
            var intermediateControlPointDistance = MathF.Max((endPoint.X - startPoint.X) / 5, 10);
            // For a slur 100 units wide the first distance is 20, and for one 30 wide it is Max(6,
            // 10) = 10.
            bezierCurve.CalculateControlPoints(
                intermediateControlPointDistance,
                DefaultMaxDistanceFromNodeToCurve,
                concave);

            if (anchorsInsideSlur.Any())
            {
                // Canvas Y grows downward, so a concave slur must clear the anchor with the
                // largest Y and a convex one the anchor with the smallest Y.
                var topPoint = concave
                    ? anchorsInsideSlur.OrderBy(p => p.Y).Last()
                    : anchorsInsideSlur.OrderBy(p => p.Y).First();

                // The curve is widened step by step until it keeps the minimum distance to the outermost anchor
                while (intermediateControlPointDistance < MaxIntermediateControlPointDistance)
                {
                    var yFromBezier = bezierCurve.CalculateYCoordinateForXCoordinate(topPoint.X);

                    // A NaN result counts as not yet clear, so the curve keeps widening.
                    if (!float.IsNaN(yFromBezier))
                    {
                        var hasMinimumDistance = concave
                            ? yFromBezier >= topPoint.Y + MinimumDistanceFromAnchorToCurve
                            : yFromBezier <= topPoint.Y - MinimumDistanceFromAnchorToCurve;

                        if (hasMinimumDistance)
                        {
                            break;
                        }
                    }

                    // Starting from 20, the distance goes 35, 50, … up to 200. The curve is
                    // recalculated at 200, but the loop then exits without checking the clearance
                    // again.
                    intermediateControlPointDistance += DefaultIntermediateControlPointDistanceIteration;
                    bezierCurve.CalculateControlPoints(intermediateControlPointDistance, DefaultMaxDistanceFromNodeToCurve, concave);
                }
            }

            var path = new SKPath();

            try
            {
                path.MoveTo(startPoint);
                // Going out on one control point and back on the other encloses a thin crescent,
                // which the fill style turns into a slur with thickness.
                path.QuadTo(bezierCurve.ControlPoint, endPoint);
                path.QuadTo(bezierCurve.ControlPointForFill, startPoint);
                path.Close();

                drawInfo.Canvas.DrawPath(
                    path,
                    StyleCache.GetStyle(
                        StyleCacheKey.SlurStyle,
                        drawInfo,
                        GeneratePaint));
            }
            finally
            {
                // The native path is released even if drawing throws.
                path?.Dispose();
            }
        }
        
        /// <summary>
        /// Generates the SKPaint of the <see cref="CanvasSlurDrawer"/>.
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
