/*
 * Draw is the public entry point and forwards to InternalDraw. Subclasses implement InternalDraw
 * and return a float, which the drawables here use as their width.
 */
using Welrito.Mobile.FontMapping;
using Welrito.Mobile.Api;
using Welrito.Mobile.FontMapping.Types;
using Xamarin.Forms;

namespace Welrito.Mobile.CanvasComponents.Util
{
    public abstract class DrawableBase : IDrawable
    {
        public float Draw(IDrawInfo drawInfo)
        {
            return InternalDraw(drawInfo);
        }

        protected abstract float InternalDraw(IDrawInfo drawInfo);
    }
}
