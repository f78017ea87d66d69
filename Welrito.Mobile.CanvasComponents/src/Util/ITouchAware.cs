/*
 * Defines touch handling: a HandleTouch event, and HandleEvent, which takes the delegate's sender
 * and SkiaSharp touch arguments and returns a bool.
 */
using SkiaSharp.Views.Forms;

namespace Welrito.Mobile.CanvasComponents.Util {
    public delegate void TouchEventHandler(object sender, SKTouchEventArgs e);

    public interface ITouchAware {
        event TouchEventHandler HandleTouch;

        bool HandleEvent(object sender, SKTouchEventArgs e);
    }
}
