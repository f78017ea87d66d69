/*
 * Draws a square button pinned to the bottom-left corner of the drawing surface. The button is a
 * white fill with a black outline and a start or stop font icon, and each pass returns its width.
 * Every draw first refreshes the scale factors in the base class and then reads the cached bounds.
 * That way the rectangle used for painting is the same one the base class uses to hit-test
 * touches. Setting the surface height also drops the cached rectangle.
 */
using SkiaSharp;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Util;
using Xamarin.Forms;

namespace Welrito.Mobile.CanvasComponents
{
	public class CanvasStartStopButton: TouchAwareDrawableBase
	{
		private float _DrawingSurfaceFormsHeight;
		public float DrawingSurfaceFormsHeight // given in the Forms' unit system
		{
			get { return _DrawingSurfaceFormsHeight; }

			set
			{
				_DrawingSurfaceFormsHeight = value;
				// The bottom edge of the bounds is derived from this height, so the cached
				// rectangle must be recomputed.
				InvalidateCachedEventBounds();
			}
		}
		private bool _IsVisible;
		public bool IsVisible
		{
			get { return _IsVisible; }
			set { _IsVisible = value; }
		}
		private bool _IsStart;
		public bool IsStart
		{
			get { return _IsStart; }
			set { _IsStart = value; }
		}

		public CanvasStartStopButton(CanvasScoreSheet container) : base(container)
		{
		}

		protected override Dimension InternalDraw(DrawInfo drawInfo)
		{
			// When hidden, nothing is drawn or measured and -1 is returned as the width.
			if (IsVisible == false) return new Dimension(-1);

			// the scaling has to be updated before calculating the CachedEventBounds
			UpdateScaleFactor(drawInfo.ScalingInfo.DisplayScaleFactor,
				drawInfo.ScalingInfo.CustomScaleFactor);

			var rect = CachedEventBounds;

			// A measure pass reports the same width as a real draw but never touches the canvas.
			if (drawInfo.MeasureSizeOnly)
			{
				return new Dimension(rect.Width);
			}

			var paint = StyleCache.GetStyle(StyleCacheKey.ButtonDefaultBackgroundStyle, drawInfo, () => new SKPaint()
			{
				IsAntialias = SKConstants.UseAntialiasing,
				Color = Container.SKResources.SKColors.White,
				Style = SKPaintStyle.Fill
			});

			drawInfo.Canvas.DrawRect(rect, paint);

			var strokePaint = StyleCache.GetStyle(StyleCacheKey.ButtonStroke, drawInfo, () => new SKPaint()
			{
				IsAntialias = SKConstants.UseAntialiasing,
				Color = Container.SKResources.SKColors.Black,
				Style = SKPaintStyle.Stroke,
				StrokeWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(3),
			});
			drawInfo.Canvas.DrawRect(rect, strokePaint);

			// With both scale factors at 1 the rect is 60 by 60. That gives x = left + 6 * 2.05 =
			// left + 12.3 and y = top + 20 * 2.25 = top + 45, which is the text baseline.
			var xCoordinate = rect.Left + (rect.Width / 10f) * 2.05f;
			var yCoordinate = rect.Top + (rect.Height / 3f) * 2.25f;
			var startStopText = Container.SKResources.FontIcons.StartText;
			var stropText = Container.SKResources.FontIcons.StopText;

			// IsStart true shows the start icon, otherwise the stop icon.
			string text = IsStart ? startStopText : stropText;

			var fontPaint = StyleCache.GetStyle(StyleCacheKey.StartStopButtonText, drawInfo, () => new SKPaint()
			{
				IsAntialias = SKConstants.UseAntialiasing,
				Typeface = Container.SKResources.SKFontReader.GetFontAwesome(),
				TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(40),
				Color = Container.SKResources.SKColors.Black
			});

			drawInfo.Canvas.DrawText(text, xCoordinate, yCoordinate, fontPaint);

			return new Dimension(rect.Width);
		}

		protected override SKRect CalculateEventBounds()
		{
			// Both sides use the same scaled 60, so the bounds are always square. With
			// DisplayScaleFactor 2 and CustomScaleFactor 1.5 each side is 180.
			float size = 60f* DisplayScaleFactor * CustomScaleFactor;
			float width = 60f * DisplayScaleFactor * CustomScaleFactor;

			var left = 0;
			var right = size;
			// Converts the Forms height to pixels with the display factor only. For example, a
			// height of 500 at factor 2 gives bottom 1000, and with a 120 side the top is 880.
			var bottom = DrawingSurfaceFormsHeight * DisplayScaleFactor;
			var top = bottom - width;
			return new SKRect(left, top, right, bottom);
		}
	}


}
