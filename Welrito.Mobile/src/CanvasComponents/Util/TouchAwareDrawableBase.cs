/*
 * Adds touch hit-testing to a drawable. The subclass builds the event rectangle lazily and it is
 * cached. The cache is dropped whenever the scale factors change or a subclass invalidates it.
 */
using System;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace Welrito.Mobile.CanvasComponents.Util
{
	public abstract class TouchAwareDrawableBase : DrawableBase, ITouchAware
	{
		private SKRect? cachedEventBounds;

		protected abstract SKRect CalculateEventBounds();

		/// <summary>
		/// Both factors are 0 until the first UpdateScaleFactor call, so bounds computed before any
		/// draw are built from zero scales.
		/// </summary>
		protected float DisplayScaleFactor { get; private set; }
		protected float CustomScaleFactor { get; private set; }

		public event TouchEventHandler HandleTouch;

		protected SKRect CachedEventBounds
		{
			get
			{
				if (!cachedEventBounds.HasValue)
				{
					cachedEventBounds = CalculateEventBounds();
				}

				return cachedEventBounds.Value;
			}
		}

		protected void InvalidateCachedEventBounds()
		{
			cachedEventBounds = null;
		}

		protected void UpdateScaleFactor(float displayScaleFactor, float customScaleFactor)
		{
			// A change in either factor drops the cached bounds; unchanged factors keep them.
			if (DisplayScaleFactor != displayScaleFactor || !(CustomScaleFactor == customScaleFactor))
            {
				cachedEventBounds = null;
            }

			DisplayScaleFactor = displayScaleFactor;
			CustomScaleFactor = customScaleFactor;
		}

		/// <summary>
		/// When a handler is attached, a touch inside the bounds is claimed (returns true) for
		/// every action type, but HandleTouch fires only on release. Outside the bounds, or with no
		/// handler attached, it returns false.
		/// </summary>
		public bool HandleEvent(object sender, SKTouchEventArgs e)
		{
			if (HandleTouch != null && CachedEventBounds.Contains(e.Location))
			{
				if (e.ActionType == SKTouchAction.Released)
				{
					HandleTouch(sender, e);
				}

				return true;
			}

			return false;
		}
	}
}
