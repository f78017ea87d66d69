/*
 * Draws a tuplet marker: text placed above or below a pair of anchors and, on request, a bracket
 * with a gap for that text. DrawTuplet converts both anchors to absolute points through their own
 * draw infos. It shifts them by a fixed scaled height at right angles to the line joining them,
 * passes the resulting corners to DrawTupletLines and places the text near the corners' midpoint.
 * Nothing is drawn when the draw info only measures width.
 */
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.Resources;
using SkiaSharp;
using System;

namespace Welrito.Mobile.CanvasComponents.Drawers
{
    public static class CanvasTupletDrawer
    {
        private const float FormsTupletHeight = 15f;
        private const float FormsMiddleWholeWidth = 25f;
        private const float FormsBottomPadding = 0f;
        private const float BottomPaddingFactor = 1.0f;
        private const float TextSize = 55f;
        private const float TextXOffset = -9f;
        private const float TextYOffset = 9.5f;
        private const float BelowYOffset = 0f;

        public static void DrawTuplet(this IDrawInfo drawInfo, IDrawInfo startDrawInfo, SKPoint startAnchor, IDrawInfo endDrawInfo, SKPoint endAnchor, bool above, string tupletText, SKTypeface typeface, bool drawTupletLines)
        {
            if (drawInfo.CalculateWidthOnly)
            {
                return;
            }

            var translatedStart = new SKPoint(startDrawInfo.TranslateX(startAnchor.X), startDrawInfo.TranslateY(startAnchor.Y));
            var translatedEnd = new SKPoint(endDrawInfo.TranslateX(endAnchor.X), endDrawInfo.TranslateY(endAnchor.Y));

            var height = drawInfo.ScaleWithoutAdaption(FormsTupletHeight);
            SKPoint cornerLeft, cornerRight;
            float distance;
            // Anchors within 0.1 of each other in Y count as level. The corners then move straight
            // up for above or straight down for below, and distance is just the horizontal span.
            if (Math.Abs(translatedStart.Y - translatedEnd.Y) < 0.1)
            {
                cornerLeft = new SKPoint(translatedStart.X, translatedStart.Y + height * (above ? -1 : 1));
                cornerRight = new SKPoint(translatedEnd.X, translatedEnd.Y + height * (above ? -1 : 1));
                distance = Math.Abs(translatedEnd.X - translatedStart.X);
            }
            else
            {
                var yDistance = Math.Abs(translatedEnd.Y - translatedStart.Y);
                var xDistance = Math.Abs(translatedEnd.X - translatedStart.X);
                // For sloped anchors, (unitX, unitY) is a vector of length height at right angles
                // to the anchor line: unitX = height·sin(slope) and unitY = height·cos(slope). For
                // example, a 30° slope with height 15 gives about (7.5, 13).
                distance = (float)Math.Sqrt(yDistance * yDistance + xDistance * xDistance);
                var smallAngle = (float)Math.Asin(yDistance / distance);
                var bigAngle = (float)(Math.PI / 2 - smallAngle);
                var biggerAngle = bigAngle;
                var unitX = (float)(height * Math.Cos(biggerAngle));
                var unitY = (float)(height * Math.Sin(biggerAngle));

                float sameDirection = above ? 1 : -1;
                // The sign of unitX depends on which anchor has the smaller Y, so the shift stays
                // perpendicular for both rising and falling lines. sameDirection moves it to the
                // other side when the tuplet is below.
                if (translatedEnd.Y < translatedStart.Y)
                {
                    cornerLeft = new SKPoint(translatedStart.X - unitX * sameDirection, translatedStart.Y - unitY * sameDirection);
                    cornerRight = new SKPoint(translatedEnd.X - unitX * sameDirection, translatedEnd.Y - unitY * sameDirection);
                }
                else
                {
                    cornerLeft = new SKPoint(translatedStart.X + unitX * sameDirection, translatedStart.Y - unitY * sameDirection);
                    cornerRight = new SKPoint(translatedEnd.X + unitX * sameDirection, translatedEnd.Y - unitY * sameDirection);
                }
            }

            // This is the midpoint between the two corners, which is also the centre of the
            // bracket gap.
            var textPoint = new SKPoint(cornerLeft.X + (cornerRight.X - cornerLeft.X) / 2, cornerLeft.Y + (cornerRight.Y - cornerLeft.Y) / 2);

            if (drawTupletLines)
            {
                DrawTupletLines(drawInfo, distance, cornerLeft, cornerRight, translatedStart, translatedEnd);
            }

            var textX = textPoint.X;
            textX += drawInfo.ScaleWithHorizontalAdaption(TextXOffset);

            var textY = textPoint.Y;
            textY += drawInfo.ScaleWithoutAdaption(TextYOffset);
            if (!above)
            {
                textY += drawInfo.ScaleWithoutAdaption(BelowYOffset);
            }

            // The paint comes from StyleCache under the TupletText key. The lambda describes how
            // to build it with the given typeface and scaled text size.
            var textStyle = StyleCache.GetStyle(StyleCacheKey.TupletText, drawInfo, () => new SKPaint
            {
                IsAntialias = true,
                Color = ColorLoader.Black.SKColor,
                Typeface = typeface,
                TextSize = drawInfo.ScaleWithoutAdaption(TextSize)
            });
            drawInfo.Canvas.DrawText(tupletText, textX, textY, textStyle);
        }

        private static void DrawTupletLines(IDrawInfo drawInfo, float distance, SKPoint cornerLeft, SKPoint cornerRight, SKPoint translatedStart, SKPoint translatedEnd)
        {
            // width is the share of the corner-to-corner length covered by the two bracket halves
            // together; the remaining scaled 25 units form the gap. Example: distance 200 at unit
            // scale gives 0.875, so each half covers 43.75% and the gap is 25 units.
            float width = 1 - drawInfo.ScaleWithoutAdaption(FormsMiddleWholeWidth) / distance;
            var cornerMid1 = new SKPoint(cornerLeft.X + (cornerRight.X - cornerLeft.X) * 0.5f * width, cornerLeft.Y + (cornerRight.Y - cornerLeft.Y) * 0.5f * width);
            var cornerMid2 = new SKPoint(cornerRight.X - (cornerRight.X - cornerLeft.X) * 0.5f * width, cornerRight.Y - (cornerRight.Y - cornerLeft.Y) * 0.5f * width);

            // Multiplying by 1.0 makes these points equal the translated anchors, so each end hook
            // runs from a corner back to its anchor.
            var cornerBottomLeft = new SKPoint(cornerLeft.X - (cornerLeft.X - translatedStart.X) * 1.0f, cornerLeft.Y - (cornerLeft.Y - translatedStart.Y) * 1.0f);
            var cornerBottomRight = new SKPoint(cornerRight.X - (cornerRight.X - translatedEnd.X) * 1.0f, cornerRight.Y - (cornerRight.Y - translatedEnd.Y) * 1.0f);

            var paint = StyleCache.GetStyle(StyleCacheKey.TupletLine, drawInfo, () => new SKPaint
            {
                Color = ColorLoader.Black.SKColor,
                StrokeWidth = drawInfo.ScaleWithoutAdaption(1f)
            });
            // The two bracket halves come first, then the two hooks.
            drawInfo.Canvas.DrawLine(cornerLeft.X, cornerLeft.Y, cornerMid1.X, cornerMid1.Y, paint);
            drawInfo.Canvas.DrawLine(cornerMid2.X, cornerMid2.Y, cornerRight.X, cornerRight.Y, paint);
            drawInfo.Canvas.DrawLine(cornerLeft.X, cornerLeft.Y, cornerBottomLeft.X, cornerBottomLeft.Y, paint);
            drawInfo.Canvas.DrawLine(cornerRight.X, cornerRight.Y, cornerBottomRight.X, cornerBottomRight.Y, paint);
        }
    }
}
