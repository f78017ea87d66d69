/*
 * Draws one rounded bar on a Skia canvas view. The bar is filled from the left edge to Percentage
 * of the canvas width with a left-to-right gradient from StartColor to EndColor. Changing any of
 * the three bindable properties invalidates the canvas, which then repaints through the paint
 * handler. InvalidateSurface and SkiaComponentRegistered pass straight through to
 * BackgroundCanvasView, so a container such as GradientBarChart can drive each bar through
 * IHasSkia.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Common;
using Welrito.Mobile.SkiaFormsIntegration;

namespace Welrito.Mobile.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GradientBar : ContentView, IHasSkia
    {
        #region BindableProperties
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create(
            nameof(StartColor),
            typeof(Xamarin.Forms.Color),
            typeof(GradientBar),
            Xamarin.Forms.Color.Default,
            BindingMode.OneWay,
            propertyChanged: InvalidateSurfaceOnPropertyChanged);

        public static readonly BindableProperty EndColorProperty = BindableProperty.Create(
            nameof(EndColor),
            typeof(Xamarin.Forms.Color),
            typeof(GradientBar),
            Xamarin.Forms.Color.Default,
            BindingMode.OneWay,
            propertyChanged: InvalidateSurfaceOnPropertyChanged);

        /// <summary>
        /// Multiplies the canvas width, so 0.5 fills half the bar; 0.7 is drawn until a value is
        /// set.
        /// </summary>
        public static readonly BindableProperty PercentageProperty = BindableProperty.Create(
            nameof(Percentage),
            typeof(float),
            typeof(GradientBar),
            0.7f, 
            BindingMode.OneWay,
            propertyChanged: InvalidateSurfaceOnPropertyChanged);
        #endregion
        public Xamarin.Forms.Color StartColor
        {
            get => (Xamarin.Forms.Color) GetValue(StartColorProperty);
            set => SetValue(StartColorProperty, value);
        }
        public Xamarin.Forms.Color EndColor
        {
            get => (Xamarin.Forms.Color)GetValue(EndColorProperty);
            set => SetValue(EndColorProperty, value);
        }

        public float Percentage
        {
            get => (float) GetValue(PercentageProperty);
            set => SetValue(PercentageProperty, value);
        }

        public GradientBar()
        {
            InitializeComponent();
        }

        private void SKViewGpuCpuWrapper_OnPaintSurface(object sender,
            PaintSurfaceEventArgs paintSurfaceEventArgs)
        {
            var canvasSize = paintSurfaceEventArgs.CanvasSize;
            var canvas = paintSurfaceEventArgs.Canvas;

            // Clearing first keeps a shorter new fill from leaving part of an older, longer one
            // visible.
            canvas.Clear();

            // Example: a 300×10 canvas with Percentage 0.5 gives a 150×10 rect and a corner radius
            // of 5, so both ends are fully rounded.
            var rect = new SKRect(
                0f,
                0f,
                canvasSize.Width * Percentage,
                canvasSize.Height);

            var cornerRadius = canvasSize.Height / 2;

            using (var paint = new SKPaint())
            using (var gradient = CreateLinearGradient(rect.Width, rect.Height))
            {
                paint.IsAntialias = SKConstants.UseAntialiasing;

                paint.Shader = gradient;

                canvas.DrawRoundRect(rect, cornerRadius, cornerRadius, paint);
            }
        }

        private static void InvalidateSurfaceOnPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is GradientBar self)
            { 
                self.InvalidateSurface();
            }   
        }

        public void InvalidateSurface()
        {
            BackgroundCanvasView.InvalidateSurface();
        }

        public void SkiaComponentRegistered()
        {
            BackgroundCanvasView.SkiaComponentRegistered();
        }

        private SKShader CreateLinearGradient(float width, float height)
        {
            var startPoint = new SKPoint(0, height / 2);
            var endPoint = new SKPoint(width, height / 2);

            var startColor = StartColor.ToSKColor();
            var endColor = EndColor.ToSKColor();

            // Stops at 0 and 1 put the two colours exactly at the start and end points.
            var gradientStops = new float[] { 0, 1 };

            return SKShader.CreateLinearGradient(
                startPoint,
                endPoint,
                new[] {startColor, endColor},
                gradientStops,
                SKShaderTileMode.Repeat);
        }
    }
}
