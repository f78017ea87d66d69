/*
 * Draws the ball that hops along beside the position indicator line, bouncing from one entry's
 * ball anchor to the next. The caller passes a progress value from 0 to 1 within the current
 * entry. Progress turns it into a height above the current anchor, and Draw places a stroked
 * circle and a gradient-filled circle there. Together the two circles form the ball.
 */
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.Util;
using SkiaSharp;
using System;
using System.Numerics;

namespace Welrito.Mobile.CanvasComponents.Drawers
{
    public class CanvasPositionIndicatorBall
    {
        private readonly ISKResources skResources;

        public CanvasPositionIndicatorBall(ISKResources skResources)
        {
            this.skResources = skResources;
        }

        public void Draw(DrawInfo drawInfo, float ballProgress, CanvasEntry[] entries, int currentEntryIndex, float ballAnchorsYDelta, float relativeMaxBallHeightFromLowestNote, CanvasPositionIndicatorLine indicatorLine)
        {
            var indicatorLineXRelativeOffset = indicatorLine.RelativeXDrawPoint + indicatorLine.WidthExtension;
            // The ball's x follows the indicator line's right edge (draw point plus width
            // extension), shifted right by half of a scaled 7.
            var relativeBallAnchorX = indicatorLineXRelativeOffset + drawInfo.ScalingInfo.ScaleWithoutAdaption(7) / 2;
            // Screen y grows downward, so subtracting the jump height lifts the ball. Subtracting
            // the radius (scaled 8) makes the ball's bottom, not its centre, rest on the anchor.
            var relativeBallAnchorY = entries[currentEntryIndex].RelativeBallYAnchor - Progress(ballProgress, relativeMaxBallHeightFromLowestNote, ballAnchorsYDelta) - drawInfo.ScalingInfo.ScaleWithoutAdaption(8);
            var canvasHandle = drawInfo.Translate(relativeBallAnchorX, relativeBallAnchorY);
            drawInfo.Canvas.DrawCircle(canvasHandle, drawInfo.ScalingInfo.ScaleWithoutAdaption(8), StyleCache.GetStyle(StyleCacheKey.PositionIndicatorBallStroke, drawInfo, () => new SKPaint
            {
                IsAntialias = SKConstants.UseAntialiasing,
                Color = skResources.SKColors.ColorPigeonPostGray,
                Style = SKPaintStyle.Stroke,
                StrokeWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(8f / 3)
            }));

            // The fill is a vertical gradient from white at the top of the circle to light gray at
            // its bottom. It is drawn over the stroked outline at the same radius.
            drawInfo.Canvas.DrawCircle(canvasHandle, drawInfo.ScalingInfo.ScaleWithoutAdaption(8), new SKPaint
            {
                IsAntialias = SKConstants.UseAntialiasing,
                Shader = SKShader.CreateLinearGradient(new SKPoint(canvasHandle.X, canvasHandle.Y - drawInfo.ScalingInfo.ScaleWithoutAdaption(8)), new SKPoint(canvasHandle.X, canvasHandle.Y + drawInfo.ScalingInfo.ScaleWithoutAdaption(8)), new SKColor[2] { skResources.SKColors.White, skResources.SKColors.ColorLightGray }, null, SKShaderTileMode.Repeat)
            });
        }

        /// <summary>
        /// Maps progress to a jump height that starts at 0 and ends at deltaHeight, the next
        /// anchor's height above the current one. The peak is at the given height above the lower
        /// of the two anchors. The caller must supply height &gt;= |deltaHeight|, or the square
        /// roots turn negative.
        /// </summary>
        private static float Progress(float progress, float height, float deltaHeight)
        {
            // we also have a delta height from last entry to this one.
            // so we extend the calc by a determination how much in the progress of the "load up"-phase of the ball and then use this for the deltaheight calculation.
            var center = 0f;
            if (deltaHeight > 0)
            {
                // This equals (1 - sqrt(1 - d/h)) / 2, the parabola point whose height is d. For
                // example, h = 10 and d = 6 give about 0.184, so progress ends at 0.816, where
                // 4·10·0.816·0.184 ≈ 6.
                var startQuotient = (1 - MathF.Sqrt((deltaHeight - height) / -height)) / 2;
                progress *= 1 - startQuotient;
            }

            if (deltaHeight < 0)
            {
                var normalizationQuotient = (float)((1 - Math.Sqrt(1 - Math.Abs(deltaHeight) / height)) / 2);
                // Moves progress into [q, 1]. At q the parabola is |d| high, and adding center = d
                // brings the start back to 0, so the ball ends d below its start.
                progress = progress * (1 - normalizationQuotient) + normalizationQuotient;
                center = deltaHeight;
            }

            // this is a parabola which simulates the jump
            return progress <= .5 ? EaseOut(progress * 2, height) + center : EaseInOut((progress - .5f) * 2, height) + center;
        }

        /// <summary>
        /// Rises from 0 at t = 0 to c at t = 1. Together with EaseInOut this gives the arc
        /// 4·c·p·(1-p) over the whole entry.
        /// </summary>
        static float EaseOut(float t, float c)
        {
            return (1f - (float)Math.Pow((1f - t), 2f)) * c;
        }

        /// <summary>
        /// Falls from c at t = 0 to 0 at t = 1, mirroring EaseOut.
        /// </summary>
        static float EaseInOut(float t, float c)
        {
            return c + (float)Math.Pow(t, 2f) * (-c);
        }
    }
}
