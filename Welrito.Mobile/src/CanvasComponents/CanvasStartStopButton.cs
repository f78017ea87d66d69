/*
 * Draws a square start/stop button pinned to the bottom-left of the drawing surface and reports
 * its width to the layout. A metronome tick turns the background red for a fixed number of drawn
 * frames. While pre-beats remain, the icon is replaced by a countdown such as "2/4". Touch
 * hit-testing comes from the base class, which caches the rectangle built by CalculateEventBounds.
 * Changing the surface height or the scale factors discards that cached rectangle.
 */
using SkiaSharp;
using Xamarin.Forms;
using Welrito.Mobile.Api;
using Welrito.Mobile.Resources;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.CanvasComponents.Measure;
using Welrito.Mobile.FontMapping.Types;
using Welrito.Mobile.CustomControls.IconFontControls;

namespace Welrito.Mobile.CanvasComponents
{
	public class CanvasStartStopButton : TouchAwareDrawableBase
	{
		/// <summary>
		/// Font sizes are in forms units and are scaled per draw by ScaleWithoutAdaption, so
		/// horizontal shrinking never narrows the button text.
		/// </summary>
		private const float ButtonTextSize = 40;
		private const float PreBeatTextSize = 30;
		/// <summary>
		/// Number of drawn frames the red background stays after each MetronomeTick.
		/// </summary>
		private const int MetronomeTickCycles = 2;

		private const float FormsWidth = 60f;
		private const float FormsHeight = 60f;

		private readonly ISKFontReader _skFontReader = DependencyService.Get<ISKFontReader>();

		private static readonly SKPaint ButtonTickBackgroundStyle = new SKPaint
		{
			IsAntialias = true,
			Color = ColorLoader.Red.SKColor,
			Style = SKPaintStyle.Fill
		};
		private static readonly SKPaint ButtonDefaultBackgroundStyle = new SKPaint
		{
			IsAntialias = true,
			Color = ColorLoader.White.SKColor,
			Style = SKPaintStyle.Fill
		};
		private static readonly string StartText = Iconize.FindIconForKey("fa-play").Character.ToString();
		private static readonly string StopText = Iconize.FindIconForKey("fa-stop").Character.ToString();

		private float _drawingSurfaceFormsHeight;
		private int _remainingTickCycles;
		private int _preBeatsLeft;
		private int _totalPreBeats;

		public float DrawingSurfaceFormsHeight
		{
			get => _drawingSurfaceFormsHeight;
			set
			{
				_drawingSurfaceFormsHeight = value;
				InvalidateCachedEventBounds();
			}
		}

		public bool IsVisible { get; set; }
		public bool IsStart { get; set; }

		/// <summary>
		/// Restarts the red flash and stores the countdown. Calling it again during a flash resets
		/// the count to the full two frames rather than adding to it.
		/// </summary>
		public void MetronomeTick(int preBeatsLeft, int totalPreBeats)
		{
			_preBeatsLeft = preBeatsLeft;
			_totalPreBeats = totalPreBeats;
			_remainingTickCycles = MetronomeTickCycles;
		}

		protected override float InternalDraw(IDrawInfo drawInfo)
		{
			if (IsVisible)
			{
				// The scale must be updated before CachedEventBounds is read, so that a changed
				// factor forces the bounds to be rebuilt.
				UpdateScaleFactor(drawInfo.DisplayScaleFactor, drawInfo.CustomScaleFactor);

				var bounds = CachedEventBounds;

				if (!drawInfo.CalculateWidthOnly)
				{
					var backgroundPaint = _remainingTickCycles > 0
							? ButtonTickBackgroundStyle
							: ButtonDefaultBackgroundStyle;

					// Each non-width-only draw uses up one frame of the flash, so how long the
					// flash lasts depends on how often the surface is redrawn.
					if (_remainingTickCycles > 0)
					{
						_remainingTickCycles--;
					}

					drawInfo.Canvas.DrawRect(bounds, backgroundPaint);

					var strokePaint = StyleCache.GetStyle(StyleCacheKey.ButtonStroke, drawInfo, () => new SKPaint
					{
						IsAntialias = true,
						Color = ColorLoader.Black.SKColor,
						Style = SKPaintStyle.Stroke,
						StrokeWidth = drawInfo.ScaleWithoutAdaption(3)
					});

					drawInfo.Canvas.DrawRect(bounds, strokePaint);

					// The text baseline origin sits at 20.5% of the width and 75% of the height.
					// For a 120 px button that is 24.6 px in from the left and 90 px down from the
					// top.
					var textX = bounds.Left + (bounds.Width / 10) * 2.05f;
					var textY = bounds.Top + (bounds.Height / 3) * 2.25f;

					string text;
					SKPaint textStyle;

					if (_preBeatsLeft > 0)
					{
						// Counts the current pre-beat upward: with 4 in total and 4 left it reads
						// "1/4", and with 1 left it reads "4/4".
						text = $"{_totalPreBeats - _preBeatsLeft + 1}/{_totalPreBeats}";
						textStyle = StyleCache.GetStyle(StyleCacheKey.StartStopButtonCountdownText, drawInfo, () => new SKPaint
						{
							IsAntialias = true,
							Color = ColorLoader.Black.SKColor,
							TextSize = drawInfo.ScaleWithoutAdaption(PreBeatTextSize)
						});
					}
					else
					{
						text = IsStart ? StartText : StopText;
						textStyle = StyleCache.GetStyle(StyleCacheKey.StartStopButtonText, drawInfo, () => new SKPaint
						{
							IsAntialias = true,
							Typeface = _skFontReader.GetFontAwesome(),
							Color = ColorLoader.Black.SKColor,
							TextSize = drawInfo.ScaleWithoutAdaption(ButtonTextSize)
						});
					}

					drawInfo.Canvas.DrawText(text, textX, textY, textStyle);
				}

				// The width is returned even in width-only mode. When the button is hidden,
				// nothing is drawn, the scale is not updated, and -1 is returned instead of a
				// width.
				return bounds.Width;
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Builds an absolute rectangle: 60x60 forms units scaled by both factors, with the left
		/// edge at 0 and the bottom edge at the surface height scaled by the display factor only.
		/// Example: display 2, custom 1.5 and surface height 400 give a 180 px square spanning y
		/// 620 to 800.
		/// </summary>
		protected override SKRect CalculateEventBounds()
		{
			var width = FormsWidth * DisplayScaleFactor * CustomScaleFactor;
			var height = FormsHeight * DisplayScaleFactor * CustomScaleFactor;

			var left = 0F;
			var right = width;

			var bottomRelative = DrawingSurfaceFormsHeight * DisplayScaleFactor;
			var topRelative = bottomRelative - height;

			var topAbsolute = topRelative;
			var bottomAbsolute = bottomRelative;

			return new SKRect(left, topAbsolute, right, bottomAbsolute);
		}
	}
}
