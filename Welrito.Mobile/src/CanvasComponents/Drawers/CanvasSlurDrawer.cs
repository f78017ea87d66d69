/*
 * Draws a slur as a filled crescent. The two anchors, each relative to its own draw info, become
 * absolute points. One control point is computed off the chord between them, and the area between
 * two conic curves that share it is filled.
 */
using Welrito.Mobile.Resources;
using SkiaSharp;
using System;
using Welrito.Mobile.CanvasComponents.Util;

namespace Welrito.Mobile.CanvasComponents.Drawers
{

    public static class CanvasSlurDrawer
    {
        private static readonly SKPaint SlurStyle = new SKPaint
        {
            IsAntialias = true,
            Color = ColorLoader.Black.SKColor,
            Style = SKPaintStyle.Fill
        };

        public static void DrawSlur(this IDrawInfo drawInfo, SKPoint relativeStart, IDrawInfo startDrawInfo, SKPoint relativeEnd, IDrawInfo endDrawInfo, bool concave)
        {
            if (drawInfo.CalculateWidthOnly)
            {
                return;
            }
            var start = new SKPoint(startDrawInfo.TranslateX(relativeStart.X), startDrawInfo.TranslateY(relativeStart.Y));
            var end = new SKPoint(endDrawInfo.TranslateX(relativeEnd.X), endDrawInfo.TranslateY(relativeEnd.Y));

            // distX sets the bulge at about a third of the horizontal span. distY is half that
            // span, radius is half the chord, and fullAngle is the length from start to the
            // control point.
            double distX = (end.X - start.X) / 2.9f;
            var endAboveStart = end.Y > start.Y;
            double distY = (end.X - start.X) / 2;
            double radius = Math.Sqrt(Math.Pow(distY, 2) + Math.Pow((Math.Abs(start.Y - end.Y) / 2), 2));
            double fullAngle = Math.Sqrt(Math.Pow(radius, 2) + Math.Pow(distX, 2));
            var smallAngle = Math.Asin(distX / fullAngle);

            double radian;
            if (endAboveStart)
            {
                var rad = Math.Asin(distY / radius);
                radian = Math.PI / 2 - rad - smallAngle;
            }
            else
            {
                var rad = Math.Acos(distY / radius);
                radian = rad - smallAngle;
            }
            // Worked example: start (0,0) and end (290,0) give distX 100, radius 145, fullAngle ≈
            // 176 and smallAngle ≈ 0.60, so the control lands at (145, 100).
            double normalDistY = Math.Sin(radian) * fullAngle * (endAboveStart ? 1 : -1);
            double normalDistX = Math.Sqrt(Math.Pow(fullAngle, 2) - Math.Pow(normalDistY, 2));

            double cx = start.X + normalDistX;
            double cy = start.Y + normalDistY;

            // This mirrors the control through the chord midpoint. In the example, concave false
            // gives (145, -100) and concave true keeps (145, 100).
            if (endAboveStart == concave)
            {
                var mx = start.X + (end.X - start.X) / 2;
                var my = start.Y + Math.Abs(start.Y - end.Y) / 2 * (endAboveStart ? 1 : -1);
                cx = mx + mx - cx;
                cy = my + my - cy;
            }

            var control = new SKPoint((float)cx, (float)cy);

            using (var path = new SKPath())
            {
                path.MoveTo(start);
                path.ConicTo(control, end, 1);
                // The return curve uses a weight below 1, about 0.92 for a 290-unit span at unit
                // scale. It bows less than the first curve, leaving a thickness that is filled.
                path.ConicTo(control, start, 1 - drawInfo.ScaleWithoutAdaption(22f) / (end.X - start.X));
                path.Close();

                drawInfo.Canvas.DrawPath(path, SlurStyle);
            }
        }
    }
}
