/*
 * Subclasses the SkiaSharp Forms SKGLView without adding or overriding any members.
 */
using SkiaSharp.Views.Forms;

namespace Welrito.Mobile.CanvasComponents
{
    public class SKGLViewWithObjectDisposeFix : SKGLView
    {
    }
}
