/*
 * Picks a CPU-backed or a GPU-backed Skia view once, in the constructor, and shows it as its own
 * content. Touch and paint events from that view are passed on through the wrapper's own events.
 * Paint events become PaintSurfaceEventArgs that carry the canvas and its size, and they are
 * dropped while the canvas or the view has no positive size. After each paint, an error is logged
 * with the sender's parent type chain until SkiaComponentRegistered is called or
 * RegistrationDisabled is set. Redraws go through InvalidateSurface, which RunDrawLoop repeats at
 * a fixed rate until it is cancelled.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Welrito.Mobile.Common;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Welrito.Mobile.CanvasComponents
{
    /// <summary>
    /// This <see cref="ContentView"/> holds either a GPU or a CPU backed Skia canvas. If the device supports both options, the user can toggle this option in the settings.
    /// Once the user changes this setting, the App needs to be started again since this wrapper is selected at startup and can not be exchanged during runtime.
    /// </summary>
    public class SKViewGpuCpuWrapper : ContentView, ISKViewWrapper, IDisposable, IHasSkia
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IMainThreadService mainThreadService;

        /// <summary>
        /// This is used after booting up, the first time <see cref="IHasSkia.RegisterSkia"/> is called.
        /// </summary>
        public bool RegistrationDisabled { get; set; }

        /// <summary>
        /// Only read in the constructor, and only when ForceCpu is false, because the || stops
        /// early; a Lazy that is never needed is never evaluated.
        /// </summary>
        public Lazy<bool> UseEmulator { get; }

        /// <summary>
        /// Should the app draw on the cpu?
        /// </summary>
        public bool ForceCpu { get; }

        /// <summary>
        /// Chooses the mode for the wrapper's whole lifetime; every member branches on it to reach
        /// the one view that is not null.
        /// </summary>
        private readonly bool useCpu;
        private readonly SKCanvasView cpuCanvasView;
        private readonly SKGLViewWithObjectDisposeFix gpuCanvasView;
        /// <summary>
        /// Set only in the GPU branch, so it stays false in CPU mode and RunDrawLoop never touches
        /// the null gpuCanvasView there.
        /// </summary>
        private readonly bool gpuHasRenderLoop;
        /// <summary>
        /// Set by SkiaComponentRegistered; once true, OnPaintSurface no longer logs the
        /// registration error.
        /// </summary>
        private bool initDisabled;

        public View View
        {
            get
            {
                if (useCpu)
                    return cpuCanvasView;
                return gpuCanvasView;
            }
        }

        /// <summary>
        /// Gets or sets whether the Touch events should be triggered for this <see cref="SKViewGpuCpuWrapper"/>
        /// </summary>
        public bool EnableTouchEvents
        {
            get
            {
                if (useCpu)
                    return cpuCanvasView.EnableTouchEvents;
                return gpuCanvasView.EnableTouchEvents;
            }

            set
            {
                if (useCpu)
                    cpuCanvasView.EnableTouchEvents = value;
                else
                    gpuCanvasView.EnableTouchEvents = value;
            }
        }

        /// <summary>
        /// Private backing delegates let callers subscribe to the wrapper without knowing which
        /// inner view was created.
        /// </summary>
        private event EventHandler<SKTouchEventArgs> TouchEventHandler;
        public event EventHandler<SKTouchEventArgs> Touch
        {
            add => TouchEventHandler += value;
            remove => TouchEventHandler -= value;
        }


        private event EventHandler<PaintSurfaceEventArgs> PaintSurfaceEventHandler;
        public event EventHandler<PaintSurfaceEventArgs> PaintSurface
        {
            add => PaintSurfaceEventHandler += value;
            remove => PaintSurfaceEventHandler -= value;
        }

        public SKViewGpuCpuWrapper(Lazy<bool> useEmulator, bool forceCpu, IMainThreadService mainThreadService,
            bool hasRenderLoop)
        {
            this.mainThreadService = mainThreadService;
            ForceCpu = forceCpu;
            UseEmulator = useEmulator;
            // If ForceCpu is true, UseEmulator.Value is never evaluated.
            useCpu = ForceCpu || useEmulator.Value;
            if (useCpu)
            {
                Console.WriteLine("IMPORTANT: Using CPU canvas");
                gpuCanvasView = null;
                cpuCanvasView = new SKCanvasView();
                cpuCanvasView.Touch += OnTouch;
                cpuCanvasView.PaintSurface += OnPaintSurface;
            }
            else
            {
                cpuCanvasView = null;
                gpuCanvasView = new SKGLViewWithObjectDisposeFix();
                gpuHasRenderLoop = hasRenderLoop;
                gpuCanvasView.Touch += OnTouch;
                gpuCanvasView.PaintSurface += OnPaintSurface;
            }

            // Runs after the branch so that View returns whichever view was just created.
            Content = View;
        }

        private void OnTouch(object sender, SKTouchEventArgs e)
        {
            TouchEventHandler?.Invoke(sender, e);
        }

        /// <summary>
        /// Handles the CPU view's event. It can read cpuCanvasView safely because it is subscribed
        /// only in CPU mode.
        /// </summary>
        private void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            OnPaintSurface(sender, new PaintSurfaceEventArgs(e.Surface.Canvas, cpuCanvasView.CanvasSize));
        }

        private void OnPaintSurface(object sender, SKPaintGLSurfaceEventArgs e)
        {
            // A null GRContext skips the frame, and subscribers are not called.
            if (gpuCanvasView.GRContext != null) // Can be null if disposed of
            {
                OnPaintSurface(sender, new PaintSurfaceEventArgs(e.Surface.Canvas, gpuCanvasView.CanvasSize));
            }
            else
                Logger.Error("GRContext was null");
        }

        /// <summary>
        /// Shared path for both modes. Each guard drops the frame before subscribers run; for
        /// example, before layout, View.Width is still not positive, so nothing is drawn.
        /// </summary>
        private void OnPaintSurface(object sender, PaintSurfaceEventArgs e)
        {
            if (e.CanvasSize.Width <= 0)
                return;
            if (View.Width <= 0) // the width of the view is not yet determined
                return;

            if (e.CanvasSize.Height <= 0)
                return;
            if (View.Height <= 0) // the height of the view is not yet determined
                return;

            PaintSurfaceEventHandler?.Invoke(sender, e);

            // Checked after subscribers have drawn, so the frame still appears while the error is
            // logged.
            if (!initDisabled && !RegistrationDisabled)
            {
                var type = getType(sender as View);
                Logger.Error("Skia component not registered. Trace: {0}", type);
            }
        }

        /// <summary>
        /// Walks Parent links upward and joins the type names with commas, starting with the inner
        /// view, whose parent is this wrapper. If sender is not a View, the null dereference is
        /// caught and an empty string is returned.
        /// </summary>
        private string getType(View senderView)
        {
            try
            {
                var sb = new System.Text.StringBuilder();
                var parent = senderView.Parent;
                sb.Append(senderView.GetType());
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

        /// <summary>
        /// Calls to this method are removed by the compiler unless DEBUG is defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void debugClearCanvas(SKCanvas canvas)
        {
            canvas.Clear(SKColors.Magenta);
        }

        /// <summary>
        /// The CPU path is posted to the main thread and runs later. The GPU path runs right away
        /// on the calling thread, and any exception is logged rather than thrown.
        /// </summary>
        public void InvalidateSurface()
        {
            if (useCpu)
            {
                // InvalidateSurface() can only be called from the UI thread (https://github.com/mono/SkiaSharp/issues/591#issuecomment-485629539)
                mainThreadService.BeginInvokeOnMainThread(cpucanvasInvalidateSurface);
            }
            else
            {
                try
                {
                    gpuCanvasView.InvalidateSurface();
                }
                catch (Exception e)
                {
                    Logger.Error(e, "Something went wrong InvalidateSurface (GPU)");
                }
            }
        }

        /// <summary>
        /// Marks the Skia component as registered and redraws it.
        /// </summary>
        public void SkiaComponentRegistered()
        {
            // The flag is set before the redraw, so that redraw already skips the registration
            // error.
            initDisabled = true;
            InvalidateSurface();
        }

        /// <summary>
        /// Launches an endless loop that calls InvalidateSurface() to redraw the given component.
        /// </summary>
        public void RunDrawLoop(CancellationToken cancellationToken)
        {
            // The loop is an async lambda on the main thread, and each await gives control back to
            // the UI between frames. With a FramesPerSecond of 30, integer division gives a 33 ms
            // delay. Cancellation makes Task.Delay throw, which ends the loop, and the finally
            // block turns the GPU render loop off again.
            mainThreadService.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (gpuHasRenderLoop)
                    {
                        gpuCanvasView.HasRenderLoop = true;
                    }

                    while (!cancellationToken.IsCancellationRequested)
                    {
                        InvalidateSurface();

                        try
                        {
                            await Task.Delay(1000 / CanvasScoreSheet.FramesPerSecond, cancellationToken);
                        }
                        catch (OperationCanceledException)
                        {
                            break;
                        }
                        catch (Exception e)
                        {
                            Logger.Error(e, "Something went wrong in drawloop");
                            break;
                        }
                    }
                }
                finally
                {
                    if (gpuHasRenderLoop)
                        gpuCanvasView.HasRenderLoop = false;
                }
            });
        }

        /// <summary>
        /// Only detaches the wrapper from the inner view. The inner view is not disposed, and the
        /// wrapper's own subscribers stay attached.
        /// </summary>
        public void Dispose()
        {
            if (useCpu)
            {
                cpuCanvasView.Touch -= OnTouch;
                cpuCanvasView.PaintSurface -= OnPaintSurface;
            }
            else
            {
                gpuCanvasView.Touch -= OnTouch;
                gpuCanvasView.PaintSurface -= OnPaintSurface;
            }
        }

        /// <summary>
        /// Passed as a method group to BeginInvokeOnMainThread so that the CPU view is always
        /// invalidated on the UI thread.
        /// </summary>
        private void cpucanvasInvalidateSurface()
        {
            try
            {
                cpuCanvasView.InvalidateSurface();
            }
            catch (Exception e)
            {
                Logger.Error(e, "Something went wrong InvalidateSurface (CPU)");
            }
        }
    }
}
