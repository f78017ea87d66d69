// Stand-in for SkiaSharp.Views.Forms' SKCanvasView and SKGLView (not served). InvalidateSurface (and
// a new size) raises PaintSurface at once with a fresh SkiaSharp raster surface of the view's size;
// there is no screen, so one unit of the view is one pixel. There is no GPU here either: SKGLView
// draws on a raster surface too and has no GRContext. Touches come in through ISKViewController,
// the entry the platform (here the host) uses.
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    /// <summary>What the platform calls on a canvas view: a touch on it.</summary>
    public interface ISKViewController
    {
        void OnTouch(SKTouchEventArgs e);
    }

    public class SKCanvasView : View, ISKViewController
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public event EventHandler<SKTouchEventArgs> Touch;

        public bool EnableTouchEvents { get; set; }

        /// <summary>The pixel size of the last surface drawn.</summary>
        public SKSize CanvasSize { get; private set; }

        public void InvalidateSurface()
        {
            CanvasSize = Surfaces.Paint(this, surface => PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface)), CanvasSize);
        }

        void ISKViewController.OnTouch(SKTouchEventArgs e)
        {
            if (EnableTouchEvents)
            {
                Touch?.Invoke(this, e);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }

    public class SKGLView : View, ISKViewController
    {
        private bool _hasRenderLoop;

        public event EventHandler<SKPaintGLSurfaceEventArgs> PaintSurface;

        public event EventHandler<SKTouchEventArgs> Touch;

        public bool EnableTouchEvents { get; set; }

        public SKSize CanvasSize { get; private set; }

        /// <summary>Always null: this machine draws without a GPU.</summary>
        public GRContext GRContext => null;

        /// <summary>While true the view redraws about 60 times a second.</summary>
        public bool HasRenderLoop
        {
            get => _hasRenderLoop;
            set
            {
                if (_hasRenderLoop == value)
                {
                    return;
                }

                _hasRenderLoop = value;
                if (value)
                {
                    Device.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                    {
                        if (_hasRenderLoop)
                        {
                            InvalidateSurface();
                        }

                        return _hasRenderLoop;
                    });
                }
            }
        }

        public void InvalidateSurface()
        {
            CanvasSize = Surfaces.Paint(this, surface => PaintSurface?.Invoke(this, new SKPaintGLSurfaceEventArgs(surface)), CanvasSize);
        }

        void ISKViewController.OnTouch(SKTouchEventArgs e)
        {
            if (EnableTouchEvents)
            {
                Touch?.Invoke(this, e);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }

    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface)
        {
            Surface = surface;
        }

        public SKSurface Surface { get; }

        /// <summary>The size of the surface being painted.</summary>
        public SKImageInfo Info => new SKImageInfo(Surface.Canvas.DeviceClipBounds.Width, Surface.Canvas.DeviceClipBounds.Height);
    }

    public class SKPaintGLSurfaceEventArgs : EventArgs
    {
        public SKPaintGLSurfaceEventArgs(SKSurface surface)
        {
            Surface = surface;
        }

        public SKSurface Surface { get; }
    }

    internal static class Surfaces
    {
        /// <summary>
        /// Draws once on a new surface of the view's size and returns that size; a view not yet laid
        /// out is not drawn and keeps its last size.
        /// </summary>
        public static SKSize Paint(View view, Action<SKSurface> raise, SKSize lastSize)
        {
            var width = (int)Math.Ceiling(view.Width);
            var height = (int)Math.Ceiling(view.Height);
            if (width <= 0 || height <= 0)
            {
                return lastSize;
            }

            var info = new SKImageInfo(width, height);
            using (var surface = SKSurface.Create(info))
            {
                raise(surface);
            }

            return new SKSize(width, height);
        }
    }
}
