/*
 * Base for drawables that react to touches inside a rectangle the subclass computes. The rectangle
 * is cached lazily and discarded when the scale factors or subclass state change. Subclasses
 * therefore call UpdateScaleFactor before reading CachedEventBounds. HandleEvent claims touches
 * inside the bounds and raises HandleTouch only on release.
 */
using SkiaSharp;
using Xamarin.Forms;
using SkiaSharp.Views.Forms;

namespace Welrito.Mobile.CanvasComponents.Util
{
	public abstract class TouchAwareDrawableBase : DrawableBase, ITouchAware
	{
		private float _DisplayScaleFactor;
		protected float DisplayScaleFactor
		{
			get { return _DisplayScaleFactor; }
			private set { _DisplayScaleFactor = value; }
		}

		private float _CustomScaleFactor;
		protected float CustomScaleFactor
		{
			get { return _CustomScaleFactor; }
			private set { _CustomScaleFactor = value; }
		}

		public event TouchEventHandler HandleTouch;
		private SKRect? _CachedEventBounds;
		protected SKRect CachedEventBounds
		{
			get
			{
				// Computed on the first read after construction or invalidation.
				if (_CachedEventBounds == null) _CachedEventBounds = CalculateEventBounds();
				return _CachedEventBounds.Value;
			}
		}

		protected abstract SKRect CalculateEventBounds();

		protected TouchAwareDrawableBase(CanvasScoreSheet container) :
		    base(container)
		{
		}

		protected void InvalidateCachedEventBounds()
		{
			_CachedEventBounds = null;
		}

		protected void UpdateScaleFactor(float displayScaleFactor, float customScaleFactor)
		{
			// Exact comparison, so repeated draws at an unchanged scale reuse the cached
			// rectangle. Both factors start at 0, so the first call with non-zero factors always
			// invalidates.
			if (
			    (DisplayScaleFactor != displayScaleFactor) ||
			    (CustomScaleFactor != customScaleFactor))
			{
				InvalidateCachedEventBounds();
				DisplayScaleFactor = displayScaleFactor;
				CustomScaleFactor = customScaleFactor;
			}
		}

		public bool HandleEvent(object sender, SKTouchEventArgs e)
		{
			// Without subscribers the touch is never claimed.
			if (HandleTouch != null)
			{
				var rect = CachedEventBounds;
				if (rect.Contains(e.Location) == false)
					return false;

				if (e.ActionType == SKTouchAction.Released)
				{
					HandleTouch(sender, e);
				}
				// Any action inside the bounds, such as a press or move, is claimed, so the whole
				// gesture belongs here, but only a release fires the event.
				return true;
			}

			return false; // we can not handle what we do not understand
		}
	}

}
