/*
 * Carries the canvas and its pixel size to PaintSurface subscribers, in the same shape for CPU and
 * GPU views.
 */
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents
{
    public struct PaintSurfaceEventArgs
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
