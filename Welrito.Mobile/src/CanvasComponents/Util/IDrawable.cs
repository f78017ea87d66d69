/*
 * Draw returns a float; when CalculateWidthOnly is set, only the width is computed.
 */
namespace Welrito.Mobile.CanvasComponents.Util
{
	public interface IDrawable
	{
		float Draw(IDrawInfo drawInfo);
	}
}
