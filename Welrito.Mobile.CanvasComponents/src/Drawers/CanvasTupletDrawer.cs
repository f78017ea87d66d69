/*
 * Draws a tuplet marking between two note anchors: a text label in the middle of a bracket set a
 * fixed scaled distance above or below the anchors. DrawTuplet turns each anchor into canvas
 * coordinates using that anchor's own DrawInfo, then offsets both points at right angles to the
 * line that joins them. When lines are wanted, it hands the offset points and the anchors to
 * DrawCurvedLine, which draws the bracket with a gap for the text. Both paints come from
 * StyleCache, so the typeface and scale of the first call stay in use until the cache is cleared.
 */
using System;
using SkiaSharp;
using MusicXml.Lib.Domain;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.CanvasComponents.Cache;

namespace Welrito.Mobile.CanvasComponents.Drawers
{
    public class CanvasTupletDrawer
    {
        readonly Resources.ISKResources _skResources;
        /// <summary>
        /// Distance of the bracket from the anchors before scaling; each call picks the direction
        /// from the above flag.
        /// </summary>
        private const float _baseYUnitsAbove = 12f;
        /// <summary>
        /// Added to the text Y without scaling, unlike the other offsets, and only when no bracket
        /// lines are drawn.
        /// </summary>
        private const float _textOffsetForStraightLines = 5f;
        private const float _baseRenderYUnitsOffsetForText = 9.5f;
        /// <summary>
        /// Zero, so text below the notes gets no extra shift.
        /// </summary>
        private const float _baseRenderYUnitsOffsetForTextBelow = 0f;
        private const float _fontSize = 50f;
        private const float _horizontalTextOffset = -9f;

        public CanvasTupletDrawer(Resources.ISKResources skResources)
        {
            _skResources = skResources;
        }

        public void DrawTuplet(DrawInfo drawInfo,
            DrawInfo startDrawInfo,
            SKPoint startAnchor,
            DrawInfo endDrawInfo,
            SKPoint endAnchor,
            bool above,
            string tupletText,
            SKTypeface typeface,
            bool drawTupletLines)
        {
            if (drawInfo.MeasureSizeOnly)
            {
                return;
            }

            var baseYUnits = drawInfo.ScalingInfo.ScaleWithoutAdaption(_baseYUnitsAbove);
            SKPoint startPoint = new SKPoint(startDrawInfo.TranslateX(startAnchor.X), startDrawInfo.TranslateY(startAnchor.Y));
            SKPoint endPoint = new SKPoint(endDrawInfo.TranslateX(endAnchor.X), endDrawInfo.TranslateY(endAnchor.Y));

            // Default offset for a level bracket: straight up (negative Y) when above, straight
            // down otherwise.
            SKPoint startCurvePoint = new SKPoint(startPoint.X, startPoint.Y + baseYUnits * (above ? -1 : 1));
            SKPoint endCurvePoint = new SKPoint(endPoint.X, endPoint.Y + baseYUnits * (above ? -1 : 1));
            // For a level bracket the horizontal run is the length; a sloped bracket replaces it
            // with the true distance.
            float lineLength = Math.Abs(endPoint.X - startPoint.X);
            // Sloped case: the offset is split into horizontal and vertical parts so that it stays
            // at right angles to the line. Example: a rise of 30 and a run of 40 give a length of
            // 50 and a sine of 0.6, so an offset of 12 becomes 7.2 across and 9.6 up or down.
            if (Math.Abs(endPoint.Y - startPoint.Y) >= 0.1)
            {
                var lineRiseHeight = Math.Abs(endPoint.Y - startPoint.Y);
                var lineRunWidth = Math.Abs(endPoint.X - startPoint.X);
                lineLength = (float)Math.Sqrt(lineRiseHeight * lineRiseHeight + lineRunWidth * lineRunWidth);
                var lineAngle = (float)Math.Asin(lineRiseHeight / lineLength);
                var offsetLineAngle = (float)Math.PI / 2f - lineAngle;

                var offsetUnits = baseYUnits * (float)Math.Cos(offsetLineAngle);
                // From here on baseYUnits holds only the vertical part of the offset.
                baseYUnits = baseYUnits * (float)Math.Sin(offsetLineAngle);

                int offsetSign = above ? 1 : -1;
                // When the end is higher (smaller Y), the perpendicular leans the other way, so
                // the horizontal shift flips; above a rising line the points move up and to the
                // left.
                int horizontalSign = endPoint.Y < startPoint.Y ? -1 : 1;
                startCurvePoint = new SKPoint(startPoint.X + offsetUnits * offsetSign * horizontalSign, startPoint.Y - baseYUnits * offsetSign);
                endCurvePoint = new SKPoint(endPoint.X + offsetUnits * offsetSign * horizontalSign, endPoint.Y - baseYUnits * offsetSign);
            }

            // The text is anchored at the midpoint between the two offset points.
            var middleCurvePoint = new SKPoint(startCurvePoint.X + (endCurvePoint.X - startCurvePoint.X) / 2,
                startCurvePoint.Y + (endCurvePoint.Y - startCurvePoint.Y) / 2);

            if (drawTupletLines)
            {
                // draw adjacent curved line
                this.DrawCurvedLine(drawInfo,
                    lineLength,
                    startCurvePoint,
                    endCurvePoint,
                    startPoint,
                    endPoint);
            }

            float textXCoord = middleCurvePoint.X;
            float textYCoord = middleCurvePoint.Y;

            // Cached under one key, so later tuplets reuse the typeface and scaled size from the
            // first call.
            var textColor = StyleCache.GetStyle(
                StyleCacheKey.TupletText,
                drawInfo,
                () =>
                {
                    return new SKPaint()
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        Color = _skResources.SKColors.Black,
                        Typeface = typeface,
                        TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(_fontSize),
                    };
                });

            // Moves the text left of the midpoint, scaled with the horizontal adaption.
            textXCoord += drawInfo.ScalingInfo.ScaleWithHorizontalAdaption(_horizontalTextOffset);

            // DrawText takes the baseline Y, so this moves the baseline below the midpoint.
            textYCoord += drawInfo.ScalingInfo.ScaleWithoutAdaption(_baseRenderYUnitsOffsetForText);

            if (!above)
            {
                textYCoord += drawInfo.ScalingInfo.ScaleWithoutAdaption(_baseRenderYUnitsOffsetForTextBelow);
            }

            if (!drawTupletLines)
            {
                // Without a bracket the text moves 5 units further from the notes: up when above,
                // down otherwise.
                textYCoord += _textOffsetForStraightLines * (above ? -1 : 1);
            }

            drawInfo.Canvas.DrawText(tupletText,
                textXCoord,
                textYCoord,
                textColor);
        }

        /// <summary>
        /// Draws the bracket as four straight lines: two halves along the offset line with a gap in
        /// the centre, and two end hooks back to the anchors. The caller passes the offset points
        /// as startPoint and endPoint, and the anchors as the control points.
        /// </summary>
        private void DrawCurvedLine(DrawInfo drawInfo,
            float lineLength,
            SKPoint startPoint,
            SKPoint endPoint,
            SKPoint startControlPoint,
            SKPoint endControlPoint)
        {
            var outerOffsetUnits = 1f;
            // The gap as a fraction of the line. With 25 scaling to 25 and a length of 200, the
            // fraction is 0.125, so the halves stop at 43.75% of the way and restart at 56.25%.
            var innerOffsetUnits = drawInfo.ScalingInfo.ScaleWithoutAdaption(25) / lineLength;

            SKPoint outerLineStart = new SKPoint(startPoint.X + (endPoint.X - startPoint.X) * 0.5f * (1f - innerOffsetUnits),
                startPoint.Y + (endPoint.Y - startPoint.Y) * 0.5f * (1f - innerOffsetUnits));
            SKPoint outerLineEnd = new SKPoint(endPoint.X - (endPoint.X - startPoint.X) * 0.5f * (1f - innerOffsetUnits),
                    endPoint.Y - (endPoint.Y - startPoint.Y) * 0.5f * (1f - innerOffsetUnits));
            // With outerOffsetUnits at 1, these points equal the control points, so the hooks
            // reach exactly to the anchors.
            SKPoint offsetOuterLineStart = new SKPoint(startPoint.X - (startPoint.X - startControlPoint.X) * outerOffsetUnits,
                startPoint.Y - (startPoint.Y - startControlPoint.Y) * outerOffsetUnits);
            SKPoint offsetOuterLineEnd = new SKPoint(endPoint.X - (endPoint.X - endControlPoint.X) * outerOffsetUnits,
                endPoint.Y - (endPoint.Y - endControlPoint.Y) * outerOffsetUnits);

            // Also cached once, so the stroke width keeps the scaling of the first call.
            var lineStyle = StyleCache.GetStyle(StyleCacheKey.TupletLine, drawInfo, () =>
            {
                return new SKPaint()
                {
                    Color = _skResources.SKColors.Black,
                    StrokeWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsLineThickness),
                };
            });
            drawInfo.Canvas.DrawLine(startPoint.X, startPoint.Y, outerLineStart.X, outerLineStart.Y, lineStyle);
            drawInfo.Canvas.DrawLine(outerLineEnd.X, outerLineEnd.Y, endPoint.X, endPoint.Y, lineStyle);
            drawInfo.Canvas.DrawLine(startPoint.X, startPoint.Y, offsetOuterLineStart.X, offsetOuterLineStart.Y, lineStyle);
            drawInfo.Canvas.DrawLine(endPoint.X, endPoint.Y, offsetOuterLineEnd.X, offsetOuterLineEnd.Y, lineStyle);
        }
    }
}
