/*
 * Lets Skia components request a redraw and report that they have been registered.
 */
namespace Welrito.Mobile.Views.Base
{
	public interface IHasSkia
	{
		void InvalidateSurface();
		void SkiaComponentRegistered();
	}
}
