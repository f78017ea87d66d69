/*
 * Base type for the notes and rests a measure lays out. It carries the MusicXML x-position,
 * length, dot count, notations and time modifications, all fixed at construction, plus display
 * state that changes afterwards. The Annotate methods pick an intonation color, and
 * ClearAnnotation resets it to null. SetPositionMark and RemovePositionMark toggle a protected
 * flag for derived types. DrawPositionMark paints a filled rectangle at the entry's translated
 * origin, but only when the pass actually draws.
 */
using MusicXml.Lib.Domain;
using Welrito.Mobile.Api;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.FontMapping;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Util;
using SkiaSharp;
using Xamarin.Forms;

namespace Welrito.Mobile.CanvasComponents.Entry
{
	public abstract class CanvasEntry : DrawableBase
	{
		public float MusicXmlXPosition { get; }
		public CanvasEntryLength Length { get; }
		public int NumberOfDots { get; }

		/// <summary>
		/// Set by derived types; the measure clamps this value when placing tuplet brackets.
		/// </summary>
		public float RelativeY { get; protected set; }

		public Notations Notations { get; }
		public TimeModifications TimeModifications { get; }

		public const int FormsEntryFontSize = 55;
		public const float FormsEntryYOffset = 39.65f;
		protected const float FormsDistanceBetweenEntryAndDots = 2f;

		/// <summary>
		/// Each instance resolves these through the Xamarin.Forms dependency service when the entry
		/// is constructed.
		/// </summary>
		protected readonly ICharMapper CharMapper = DependencyService.Get<ICharMapper>();
		protected readonly ISKFontReader SkFontReader = DependencyService.Get<ISKFontReader>();

		/// <summary>
		/// The measure uses this as the x offset of a tuplet's closing anchor.
		/// </summary>
		public float AbsoluteEntryWidth = 0f;

		/// <summary>
		/// Null means no intonation annotation is set.
		/// </summary>
		protected SKColor? AnnotationColor = null;
		private bool _showAnnotations = false;
		public bool ShowAnnotations
		{
			get => _showAnnotations;
			set
			{
				_showAnnotations = value;
			}
		}

		protected bool HasPositionMark = false;

		private readonly SKPaint _positionMarkStyle = new SKPaint
		{
			IsAntialias = true,
			Color = ColorLoader.YellowMediumOpacity.SKColor,
			Style = SKPaintStyle.Fill
		};

		protected CanvasEntry(float musicXmlXPosition, CanvasEntryLength length, int numberOfDots, Notations notations, TimeModifications timeModifications)
		{
			MusicXmlXPosition = musicXmlXPosition;
			Length = length;
			NumberOfDots = numberOfDots;
			Notations = notations;
			TimeModifications = timeModifications;
		}

		public virtual void ClearAnnotation()
		{
			AnnotationColor = null;
		}

		public void AnnotateIntonationCorrect()
		{
			AnnotationColor = ColorLoader.DarkerGreen.SKColor;
		}

		public void AnnotateIntonationFailed()
		{
			AnnotationColor = ColorLoader.Red.SKColor;
		}

		public void AnnotateIntonationSlightlyFailed()
		{
			AnnotationColor = ColorLoader.Orange.SKColor;
		}

		public void RemovePositionMark()
		{
			HasPositionMark = false;
		}

		public void SetPositionMark()
		{
			HasPositionMark = true;
		}
		
		protected void DrawPositionMark(IDrawInfo drawInfo, float width)
		{
			// Width-only passes must not paint anything.
			if (drawInfo.CalculateWidthOnly)
			{
				return;
			}

			var x0 = drawInfo.TranslateX(0);
			var y0 = drawInfo.TranslateY(0);

			// The height is a fixed 64 units passed through ScaleWithoutAdaption, while width is
			// added directly to a translated x, so callers must pass it in canvas units.
			var height = drawInfo.ScaleWithoutAdaption(64);

			var y1 = y0 + height;
			var x1 = x0 + width;

			drawInfo.Canvas.DrawRect(new SKRect(x0, y0, x1, y1), _positionMarkStyle);
		}
	}
}
