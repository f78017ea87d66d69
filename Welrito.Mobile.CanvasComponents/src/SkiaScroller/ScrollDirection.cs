/*
 * Vertical scroll direction. Unknown is the first member, so it is the default value.
 */
namespace Welrito.Mobile.CanvasComponents.SkiaScroller {
    public enum ScrollDirection {
        Unknown,
        Up,
        Down
    }
}
