/*
 * Hosts either a CPU SKCanvasView or a GPU SKGLView as its content and exposes one touch and paint
 * API over whichever was picked. The choice is fixed in the constructor, and exactly one of the
 * two views exists; every member branches on _useCpu to reach it. Paint events from either view
 * are converted into PaintSurfaceEventArgs and re-raised. Every paint also logs an error until
 * SkiaComponentRegistered has been called. RunDrawLoop drives regular redraws on the main thread
 * until its token is canceled, and Dispose detaches the wrapper from the inner view.
 */
using System;
using System.Threading;
using System.Text;
using Xamarin.Forms;
using SkiaSharp.Views.Forms;
using Welrito.Mobile.Views.Base;
using System.Diagnostics;
using Welrito.Mobile.CanvasComponents.Util;
using System.Threading.Tasks;

namespace Welrito.Mobile.CanvasComponents
{
    public class SKViewGpuCpuWrapper : ContentView, ISKViewWrapper, IDisposable, IHasSkia
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This delay gives roughly 30 redraws per second.
        /// </summary>
        private const int DrawCycleDelayMs = 33;

        private readonly bool _useCpu;

        private readonly SKCanvasView _cpuView;
        private readonly SKGLView _gpuView;

        private bool _skiaComponentRegistered;

        public bool UseEmulator { get; }
        public bool UseCpuFallback { get; }

        public event EventHandler<SKTouchEventArgs> Touch;
        public event EventHandler<PaintSurfaceEventArgs> PaintSurface;

        /// <summary>
        /// Passes true for the CPU fallback, so this constructor always picks the CPU view.
        /// </summary>
        public SKViewGpuCpuWrapper() : this(App.IsAndroidEmulator, true)
        {
        }

        public SKViewGpuCpuWrapper(bool useEmulator, bool useCpuFallback)
        {
            UseEmulator = useEmulator;
            UseCpuFallback = useCpuFallback;

            // The GPU view is used only when both flags are false.
            _useCpu = UseEmulator || UseCpuFallback;

            if (_useCpu)
            {
                Console.WriteLine("IMPORTANT: Using CPU canvas");

                _gpuView = null;

                _cpuView = new SKCanvasView();
                _cpuView.Touch += HandleTouch;
                _cpuView.PaintSurface += CpuView_PaintSurface;
            }
            else
            {
                _cpuView = null;

                _gpuView = new SKGLView();
                _gpuView.Touch += HandleTouch;
                _gpuView.PaintSurface += GpuView_PaintSurface;
            }

            // View reads _useCpu, so this line must run after the views are created. Setting
            // Content makes the chosen view a child of this wrapper.
            Content = View;
        }

        private void HandleTouch(object sender, SKTouchEventArgs e)
        {
            // The sender passed on is the inner Skia view, not this wrapper.
            Touch?.Invoke(sender, e);
        }

        private void CpuView_PaintSurface(object sender, SKPaintSurfaceEventArgs e) =>
            InternalPaintSurface(sender, new PaintSurfaceEventArgs(e.Surface.Canvas, _cpuView.CanvasSize));

        private void GpuView_PaintSurface(object sender, SKPaintGLSurfaceEventArgs e)
        {
            // Without a GPU context the frame is skipped and only an error is logged, so
            // subscribers receive no PaintSurface for that frame.
            if (_gpuView.GRContext != null)
            {
                InternalPaintSurface(sender, new PaintSurfaceEventArgs(e.Surface.Canvas, _gpuView.CanvasSize));
            }
            else
            {
                Logger.Error("GRContext was null");
            }
        }

        private void InternalPaintSurface(object sender, PaintSurfaceEventArgs args)
        {
            PaintSurface?.Invoke(sender, args);
            // The frame is still painted when the component is unregistered; the only effect is an
            // extra log entry per paint.
            if (!_skiaComponentRegistered)
            {
                var traceString = GetNamesOfParentViews(sender as View);

                Logger.Error("Skia component not registered. Trace: {0}", traceString);
            }
        }

        /// <summary>
        /// Returns comma-separated full type names from the sender up through its parents, for
        /// example the inner view type followed by this wrapper and its ancestors. A null sender
        /// throws inside the try block and yields an empty string.
        /// </summary>
        private string GetNamesOfParentViews(View sender)
        {
            try
            {
                var sb = new StringBuilder();

                var parent = sender.Parent;

                sb.Append(sender.GetType());

                while (parent != null)
                {
                    sb.Append(',');
                    sb.Append(parent.GetType());
                    parent = parent.Parent;
                }

                return sb.ToString();
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return string.Empty;
            }
        }

        [Conditional("DEBUG")]
        private void ColorItForDebug(SkiaSharp.SKCanvas canvas) => canvas.Clear(SkiaSharp.SKColors.Magenta);

        public View View
        {
            get
            {
                if (_useCpu)
                {
                    return _cpuView;
                }
                return _gpuView;
            }
        }

        public bool EnableTouchEvents
        {
            get => _useCpu ? _cpuView.EnableTouchEvents : _gpuView.EnableTouchEvents;
            set
            {
                if (_useCpu)
                {
                    _cpuView.EnableTouchEvents = value;
                }
                else
                {
                    _gpuView.EnableTouchEvents = value;
                }
            }
        }

        public void InvalidateSurface()
        {
            if (_useCpu)
            {
                _cpuView.InvalidateSurface();
            }
            else
            {
                _gpuView.InvalidateSurface();
            }
        }

        /// <summary>
        /// Stops the unregistered-paint logging and requests a repaint straight away.
        /// </summary>
        public void SkiaComponentRegistered()
        {
            _skiaComponentRegistered = true;
            InvalidateSurface();
        }

        /// <summary>
        /// Returns at once. The loop runs on the main thread and awaits between invalidations, so
        /// it does not block the UI.
        /// </summary>
        public void RunDrawLoop(CancellationToken cancellationToken)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        InvalidateSurface();
                        // A cancellation during the delay throws OperationCanceledException, which
                        // is swallowed. The while condition then ends the loop.
                        await Task.Delay(DrawCycleDelayMs, cancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                }
            });
		}

        #region IDisposable Support

        /// <summary>
        /// Only removes the wrapper's own handlers from the inner view; subscribers to Touch and
        /// PaintSurface on the wrapper are kept.
        /// </summary>
        public void Dispose()
        {
            if (_useCpu)
            {
                _cpuView.Touch -= HandleTouch;
                _cpuView.PaintSurface -= CpuView_PaintSurface;
            }
            else
            {
                _gpuView.Touch -= HandleTouch;
                _gpuView.PaintSurface -= GpuView_PaintSurface;
            }
        }

        #endregion
    }
}
