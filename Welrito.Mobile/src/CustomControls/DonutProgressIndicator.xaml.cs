/*
 * Draws a ring-shaped progress indicator with SkiaSharp: a full background circle in
 * CircleBackgroundColor, with an arc over it that starts at the top and sweeps in proportion to
 * Percentage. The arc is stroked with a sweep gradient from StartColor to EndColor and back. Every
 * bindable property change and every size change schedules a repaint on the main thread, which
 * invalidates the canvas found by name in the XAML, and the paint handler then redraws from
 * scratch. The canvas wrapper is looked up on first use and cached, and the IHasSkia members
 * forward to it.
 */
using System;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Common;
using Welrito.Mobile.CustomControls.Util;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public partial class DonutProgressIndicator : ContentView, IHasSkia
    {
        public DonutProgressIndicator()
        {
            // The paint scale depends on the view's Width, so any size change requires a redraw.
            SizeChanged += (sender, args) => Repaint();
            InitializeComponent();
        }

        public static readonly BindableProperty StartColorProperty = BindableProperty.Create(
            nameof(StartColor), typeof(Color), typeof(DonutProgressIndicator),
            Color.Transparent, propertyChanged: InvalidateSurfaceOnPropertyChanged);

        public Color StartColor
        {
            get => (Color) GetValue(StartColorProperty);
            set => SetValue(StartColorProperty, value);
        }

        public static readonly BindableProperty EndColorProperty = BindableProperty.Create(
            nameof(EndColor), typeof(Color), typeof(DonutProgressIndicator),
            Color.Transparent, propertyChanged: InvalidateSurfaceOnPropertyChanged);

        public Color EndColor
        {
            get => (Color) GetValue(EndColorProperty);
            set => SetValue(EndColorProperty, value);
        }

        public static readonly BindableProperty CircleBackgroundColorProperty = BindableProperty.Create(
            nameof(CircleBackgroundColor), typeof(Color), typeof(DonutProgressIndicator),
            Color.Transparent, propertyChanged: InvalidateSurfaceOnPropertyChanged);

        public Color CircleBackgroundColor
        {
            get => (Color)GetValue(CircleBackgroundColorProperty);
            set => SetValue(CircleBackgroundColorProperty, value);
        }

        /// <summary>
        /// Thickness is in layout units and is scaled to canvas pixels when painting.
        /// </summary>
        public static readonly BindableProperty DonutThicknessProperty = BindableProperty.Create(
            nameof(DonutThickness), typeof(float), typeof(DonutProgressIndicator),
            default(float) + 30, propertyChanged: InvalidateSurfaceOnPropertyChanged);

        public float DonutThickness
        {
            get => (float)GetValue(DonutThicknessProperty);
            set => SetValue(DonutThicknessProperty, value);
        }

        /// <summary>
        /// Used as a fraction: the arc sweeps Percentage * 360 degrees, so 0.25 draws a quarter
        /// ring.
        /// </summary>
        public static readonly BindableProperty PercentageProperty = BindableProperty.Create(
            nameof(Percentage), typeof(float), typeof(DonutProgressIndicator),
            default(float) + 70, propertyChanged: InvalidateSurfaceOnPropertyChanged);

        public float Percentage
        {
            get => (float)GetValue(PercentageProperty);
            set => SetValue(PercentageProperty, value);
        }

        private static void InvalidateSurfaceOnPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((DonutProgressIndicator)bindable).Repaint();
        }

        /// <summary>
        /// Filled by GetCanvasView after the first successful lookup.
        /// </summary>
        private ISKViewWrapper _skViewWrapper;

        public void DisableSkiaRegistration()
        {
            var canvasView = GetCanvasView();
            canvasView.RegistrationDisabled = true;
        }

        private void Repaint()
        {
            // Invalidation is posted to the main thread so a property change on any thread can
            // trigger the redraw.
            Device.BeginInvokeOnMainThread(() => { GetCanvasView().InvalidateSurface(); });
        }

        private void SKViewGpuCpuWrapper_OnPaintSurface(object sender, PaintSurfaceEventArgs paintSurfaceEventArgs)
        {
            var skCanvas = paintSurfaceEventArgs.Canvas;
            // Cleared first because each paint redraws the whole ring, not just the part that
            // changed.
            skCanvas.Clear();

            var info = paintSurfaceEventArgs.CanvasSize;
            var width = info.Width;
            var height = info.Height;

            var minDimension = Math.Min(width, height);
            // Ratio of canvas pixels to layout units. A 300-pixel canvas on a view 100 units wide
            // gives 3, so a thickness of 30 becomes a 90-pixel stroke.
            var circleWidth = width / (float)Width;
            var scaledCircleThickness = DonutThickness * circleWidth;
            var scaledCircleRadius = scaledCircleThickness / 2;
            // Radius is pulled in by half the stroke so the stroke's outer edge stays within the
            // smaller canvas side; 300 pixels and a 90-pixel stroke give 150 - 45 = 105.
            var radius = minDimension / 2f - scaledCircleRadius;
            var midPoint = new SKPoint(width / 2f, height / 2f);

            using (var paint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = CircleBackgroundColor.ToSKColor(),
                StrokeWidth = scaledCircleThickness,
                IsAntialias = SKConstants.UseAntialiasing
            })
            {
                skCanvas.DrawCircle(midPoint, radius, paint);
            }

            using (var path = new SKPath())
            {
                var arc = new SKRect(midPoint.X - radius, midPoint.Y - radius, midPoint.X + radius, midPoint.Y + radius);
                // An angle of -90 degrees starts the arc at twelve o'clock, and the sweep runs
                // clockwise by Percentage * 360.
                path.AddArc(arc, -90, Percentage * 360);

                var startColorSk = StartColor.ToSKColor();
                var endColorSk = EndColor.ToSKColor();
                // Repeating the start color at the end makes the sweep gradient return to
                // StartColor, so there is no hard color jump where it wraps around.
                var colors = new[] { startColorSk, endColorSk, startColorSk };

                using (var paint = new SKPaint())
                using (var gradient = SKShader.CreateSweepGradient(midPoint, colors, null))
                {
                    paint.Style = SKPaintStyle.Stroke;
                    paint.Shader = gradient;
                    paint.StrokeWidth = scaledCircleThickness;
                    // Round caps give both ends of the arc a rounded edge.
                    paint.StrokeCap = SKStrokeCap.Round;
                    paint.IsAntialias = SKConstants.UseAntialiasing;

                    skCanvas.DrawPath(path, paint);
                }
            }
        }

        private ISKViewWrapper GetCanvasView()
        {
            // A null search result leaves the field null, so the next call searches again.
            return
                _skViewWrapper
                ?? (_skViewWrapper = LayoutSearchUtil.FindElementRecursively<ISKViewWrapper>(this, "BackgroundCanvasView"));
        }

        public void InvalidateSurface()
        {
            // Does nothing if the canvas has not been found.
            GetCanvasView()?.InvalidateSurface();
        }

        public void SkiaComponentRegistered()
        {
            GetCanvasView()?.SkiaComponentRegistered();
        }
    }
}
