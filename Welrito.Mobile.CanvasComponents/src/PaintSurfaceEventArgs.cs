/*
 * Holds a SkiaSharp canvas and its size; both properties are get-only and set by the constructor.
 */
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents
{
    public class PaintSurfaceEventArgs
    {
        public SKCanvas Canvas { get; }
        public SKSize CanvasSize { get; }

        public PaintSurfaceEventArgs(SKCanvas canvas, SKSize canvasSize)
        {
            Canvas = canvas;
            CanvasSize = canvasSize;
        }
    }
}
