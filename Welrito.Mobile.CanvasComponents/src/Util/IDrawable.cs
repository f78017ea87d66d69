/*
 * Draws itself from a DrawInfo and returns a Dimension.
 */
namespace Welrito.Mobile.CanvasComponents.Util {
    public interface IDrawable {
        Dimension Draw(DrawInfo drawInfo);
    }
}
