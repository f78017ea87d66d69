using System;
using SkiaSharp;
using Welrito.Common.SharedDomain;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.Util;

namespace Welrito.Mobile.CanvasComponents.Drawers
{
    /// <summary>
    /// This is the positionIndicator <see cref="Welrito.Mobile.CanvasComponents.Drawers.CanvasPositionIndicatorLine"/> implementation.
    /// </summary>
    public class CanvasPositionIndicatorLine
    {
        public const float LineWidth = 7;
        public const float LineHeightAddedToStaffHeight = 40;

        private const float LineHeightAnimationAmplitude = 4;
        private const float WidthExtensionAnimationAmplitude = 1.5f;
        private const float MaximumTransparency = 0.6f;
        private const float OffsetForTargetScoreVoice = 4;

        private readonly float _playTypeOffset;
        private readonly ISKResources _skResources;

        public float RelativeXDrawPoint { get; private set; }

        public float WidthExtension { get; private set; }

        /// <summary>
        /// The constructor for the <see cref="CanvasPositionIndicatorLine"/>.
        /// </summary>
        /// <param name="skResources"></param>
        /// <param name="playType"></param>
        public CanvasPositionIndicatorLine(ISKResources skResources, PlayType playType)
        {
            _skResources = skResources;
            // Only the Visual play type draws at the position itself. Every other play type shifts
            // the line a further 4 unscaled units to the left.
            _playTypeOffset = playType == PlayType.Visual ? 0 : OffsetForTargetScoreVoice;
        }

        /// <summary>
        /// Draws the <see cref="CanvasPositionIndicatorLine"/> at the given <code>relativeXPosition</code>.
        /// </summary>
        /// <param name="drawInfo"></param>
        /// <param name="relativeXPosition"></param>
        /// <param name="lineAnimationProgress"></param>
        /// <param name="lineAnimationTime"></param>
        /// <param name="totalDuration"></param>
        public void Draw(DrawInfo drawInfo, float relativeXPosition,
            float lineAnimationProgress, float? lineAnimationTime, float totalDuration)
        {
            // Fixed 7-unit shift to the left of the given position, scaled like the other sizes.
            var relativeSidebarOffset = drawInfo.ScalingInfo.ScaleWithoutAdaption(7);

            // The height and width grow while the animation runs and are 0 outside it. With no
            // animation time, both stay 0.
            var relativeLineHeight = drawInfo.ScalingInfo.ScaleWithoutAdaption(GetEasingAnimationValue(
                lineAnimationProgress, LineHeightAnimationAmplitude, lineAnimationTime, totalDuration));
            WidthExtension = drawInfo.ScalingInfo.ScaleWithoutAdaption(GetEasingAnimationValue(
                lineAnimationProgress, WidthExtensionAnimationAmplitude, lineAnimationTime, totalDuration));
            
            // The extension is added on both sides, so the line widens around its centre.
            var actualWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(LineWidth) + (2 * WidthExtension);
            var addedHeight = drawInfo.ScalingInfo.ScaleWithoutAdaption(LineHeightAddedToStaffHeight);

            // The line covers eight half lines of the staff, the added height
            // and the animated line height above and below the staff.
            var actualHeight = drawInfo.ScalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsHalflineHeight * 8) + 2 * relativeLineHeight + addedHeight;

            // Subtracting WidthExtension keeps the widened line centred on the same x as the
            // unwidened one.
            RelativeXDrawPoint = relativeXPosition - relativeSidebarOffset -
                                 drawInfo.ScalingInfo.ScaleWithoutAdaption(_playTypeOffset) - WidthExtension;
            // Moves up by the animated height and half the fixed added height, so both extras are
            // shared evenly above and below.
            var relativeYDrawPoint = -relativeLineHeight - addedHeight / 2;

            var drawPoint = drawInfo.Translate(RelativeXDrawPoint, relativeYDrawPoint);

            // A radius of half the width gives fully rounded ends.
            var roundnessValue = actualWidth / 2;

            SKPaint paint;
            // While anything is animating, the alpha changes every frame, so a fresh paint is
            // built instead of the shared cached one. At rest the alpha is 255 * (1 - 0.6) = 102;
            // at the animation peak it is 255.
            if (WidthExtension != 0 || relativeLineHeight != 0)
            {
                paint = new SKPaint()
                {
                    IsAntialias = SKConstants.UseAntialiasing,
                    Color = _skResources.SKColors.ColorViolet.WithAlpha((byte) (255 * (1 - GetTransparencyAnimationValue(
                        lineAnimationProgress, lineAnimationTime, totalDuration)))),
                    Style = SKPaintStyle.Fill
                };
            }
            else
            {
                // The cached paint is shared across draws and must not be changed here.
                paint = StyleCache.GetStyle(StyleCacheKey.PositionIndicatorLine, drawInfo, GeneratePaint);
            }

            drawInfo.Canvas.DrawRoundRect(
                rect: SKRect.Create(drawPoint, new SKSize(actualWidth, actualHeight)),
                rx: roundnessValue,
                ry: roundnessValue,
                paint: paint);
        }
        
        /// <summary>
        /// Generates and returns the <see cref="SKPaint"/> of the <see cref="CanvasPositionIndicatorLine"/>.
        /// </summary>
        /// <returns></returns>
        private SKPaint GeneratePaint()
        {
            return new SKPaint
            {
                IsAntialias = SKConstants.UseAntialiasing,
                Color = _skResources.SKColors.ColorVioletWithOpacity,
                Style = SKPaintStyle.Fill
            };
        }
        
        /// <summary>
        /// Returns the value for a easing animation.
        /// It will increase from zero up to <code>maximumValue</code> and then decrease back to zero
        /// to simulate a easing animation.
        /// </summary>
        /// <param name="totalProgress"></param>
        /// <param name="maximumValue"></param>
        /// <param name="lineAnimationTime"></param>
        /// <param name="totalDuration"></param>
        /// <returns></returns>
        private static float GetEasingAnimationValue(float totalProgress, float maximumValue, float? lineAnimationTime, float totalDuration)
        {
            if (!lineAnimationTime.HasValue)
            {
                return 0;
            }

            // This is the share of the total duration that the animation takes, capped at 1. For
            // example, time 0.5 and total 2 give 0.25.
            var easingAnimationDuration = MathF.Min(lineAnimationTime.Value / totalDuration, 1);

            // Progress past that share counts as finished.
            if (totalProgress > easingAnimationDuration)
            {
                return 0;
            }
            else
            {
                // A raised cosine over the animation share. It gives 0 at progress 0, the maximum
                // at half the share, and 0 again at the end. With a share of 0.25, progress 0.125
                // gives the maximum.
                return maximumValue + maximumValue / 2 *
                    (-1 - MathF.Cos(totalProgress * (2 / easingAnimationDuration) * MathF.PI));
            }
        }
        
        /// <summary>
        /// Returns the transparency for the easing animation.
        /// It will decrease from <see cref="MaximumTransparency"/> to zero and then increase back again.
        /// </summary>
        /// <param name="totalProgress"></param>
        /// <param name="lineAnimationTime"></param>
        /// <param name="totalDuration"></param>
        /// <returns></returns>
        private static float GetTransparencyAnimationValue(float totalProgress, float? lineAnimationTime, float totalDuration)
        {
            if (!lineAnimationTime.HasValue)
            {
                return MaximumTransparency;
            }

            // Uses the same share as GetEasingAnimationValue, so the opacity peak lines up with
            // the size peak.
            var easingAnimationDuration = MathF.Min(lineAnimationTime.Value / totalDuration, 1);

            if (totalProgress > easingAnimationDuration)
            {
                return MaximumTransparency;
            }
            else
            {
                // Mirrors the easing curve. It gives 0.6 at both ends of the animation and 0 at
                // its midpoint, where the line is fully opaque.
                var additionalTransparency = MaximumTransparency / 2 *
                                             (-1 + MathF.Cos(totalProgress * (2 / easingAnimationDuration) * MathF.PI));
                
                return MaximumTransparency + additionalTransparency;
            }
        }
    }
}
