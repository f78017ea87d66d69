using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents.Util
{
	/// <summary>
	/// Carries the drawing position, scale and canvas; the With methods return new instances.
	/// </summary>
	public interface IDrawInfo
	{
		float X { get; }
		float Y { get; }
		float DisplayScaleFactor { get; }
		float CustomScaleFactor { get; }

		/// <summary>
		/// scaling factor for horizontal positioned playable objects, mainly used to fit many eight notes into one line.
		/// </summary>
		float AdaptiveHorizontalScale { get; }

		SKCanvas Canvas { get; }

		/// <summary>
		/// when true an implementer is not actually asked to draw its content onto canvas but only to calculate its width (sometimes called ghostDrawing).
		/// </summary>
		bool CalculateWidthOnly { get; }

		float TranslateX(float relativeX);
		float TranslateY(float relativeY);
		SKPoint Translate(SKPoint relativePoint);
		float ScaleWithHorizontalAdaption(float formsValue);
		float ScaleWithoutAdaption(float formsValue);
		float ScaleMusicXmlValueWithHorizontalAdaption(float musicXmlValue);
		float ScaleMusicXmlValueWithoutHorizontalAdaption(float musicXmlValue);
		float AdaptHorizontalScale(float unadaptedValue);
		IDrawInfo HorizontallyShrink();
		IDrawInfo GetWithNewCoordinates(float newX, float? newY = null);
		IDrawInfo GetWithNewAdaptiveHorizontalScale(float adaptiveHorizontalScale);
	}
}
