/*
 * Contract for components that take SkiaSharp touch events through HandleEvent and expose a
 * HandleTouch event.
 */
using SkiaSharp.Views.Forms;

namespace Welrito.Mobile.CanvasComponents.Util
{
	public delegate void TouchEventHandler(object sender, SKTouchEventArgs e);

	public interface ITouchAware
	{
		event TouchEventHandler HandleTouch;
		bool HandleEvent(object sender, SKTouchEventArgs e);
	}
}
