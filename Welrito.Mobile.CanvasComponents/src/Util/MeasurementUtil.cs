/*
 * Measures text with Skia and multiplies the result by the adaptive horizontal scale: a width of
 * 40 at 0.5 gives 20.
 */
namespace Welrito.Mobile.CanvasComponents.Util;

#region Usings

using SkiaSharp;

#endregion

public static class MeasurementUtil
{
    public static float AdaptiveMeasureText(this SKPaint style, string text, ScalingInfo scalingInfo)
    {
        return style.MeasureText(text) * scalingInfo.AdaptiveHorizontalScale;
    }
}
