/*
 * Contract for redrawing a surface and signalling a registered Skia component.
 */
namespace Welrito.Mobile.Common
{
    public interface IHasSkia
    {
        void InvalidateSurface();

        void SkiaComponentRegistered();
    }
}
