/*
 * Measures text width scaled by the adaptive horizontal scale: a 40 px string at 0.9 measures 36.
 */
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.Util
{
	public static class MeasurementUtil
	{
		public static float AdaptiveMeasureText(this SKPaint style, string text, IDrawInfo drawInfo)
		{
			return style.MeasureText(text) * drawInfo.AdaptiveHorizontalScale;
		}
	}
}
