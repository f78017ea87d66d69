/*
 * Draws a horizontal progress bar on a Skia canvas. It first paints a pill-shaped background
 * track, then a filled pill whose width is the Percentage fraction of the canvas width. Every
 * bindable property shares one change callback, which asks the canvas view from the XAML to
 * repaint. The paint handler reads the current property values each time it runs. The background
 * is either one color or a top-to-bottom two-color gradient, chosen by comparing properties with
 * their defaults; the fill is a left-to-right gradient from StartColor to EndColor.
 */
using SkiaSharp;
using Welrito.Mobile.Common;
using Welrito.Mobile.CanvasComponents;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp.Views.Forms;

namespace Welrito.Mobile.CustomControls.GradientBarCharts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GradientBar : ContentView, IHasSkia
    {
        /// <summary>
        /// Shares the #CACACA default with the two background gradient colors. The paint handler
        /// compares all three against these defaults to choose between a single-color and a
        /// vertical-gradient background.
        /// </summary>
        public static readonly BindableProperty BackgroundColorProperty =
           BindableProperty.Create(
               propertyName: nameof(BackgroundColor),
               returnType: typeof(Color),
               declaringType: typeof(GradientBar),
               Color.FromHex("#CACACA"),
               BindingMode.TwoWay,
               propertyChanged: InvalidateSurfaceOnPropertyChanged);

        public static readonly BindableProperty StartBackgroundColorProperty =
            BindableProperty.Create(
                propertyName: nameof(StartBackgroundColor),
                returnType: typeof(Color),
                declaringType: typeof(GradientBar),
                Color.FromHex("#CACACA"),
                BindingMode.TwoWay,
                propertyChanged: InvalidateSurfaceOnPropertyChanged);

        public static readonly BindableProperty EndBackgroundColorProperty =
            BindableProperty.Create(
                propertyName: nameof(EndBackgroundColor),
                returnType: typeof(Color),
                declaringType: typeof(GradientBar),
                Color.FromHex("#CACACA"),
                BindingMode.TwoWay,
                propertyChanged: InvalidateSurfaceOnPropertyChanged);

        /// <summary>
        /// StartColor and EndColor default to Color.Default and give the left and right ends of the
        /// fill gradient.
        /// </summary>
        public static readonly BindableProperty StartColorProperty =
            BindableProperty.Create(
                propertyName: nameof(StartColor),
                returnType: typeof(Color),
                declaringType: typeof(GradientBar),
                defaultValue: Color.Default,
                BindingMode.TwoWay,
                propertyChanged: InvalidateSurfaceOnPropertyChanged);

        public static readonly BindableProperty EndColorProperty =
            BindableProperty.Create(
                propertyName: nameof(EndColor),
                returnType: typeof(Color),
                declaringType: typeof(GradientBar),
                defaultValue: Color.Default,
                BindingMode.TwoWay,
                propertyChanged: InvalidateSurfaceOnPropertyChanged);

        /// <summary>
        /// A fraction of the full width, not a percent: the fill width is the canvas width times
        /// this value, and nothing here clamps it. For example, 0.4 on a 300-pixel canvas gives a
        /// 120-pixel fill.
        /// </summary>
        public static readonly BindableProperty PercentageProperty =
            BindableProperty.Create(
                propertyName: nameof(Percentage),
                returnType: typeof(float),
                declaringType: typeof(GradientBar),
                defaultValue: (float)0,
                BindingMode.TwoWay,
                propertyChanged: InvalidateSurfaceOnPropertyChanged);

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        public Color StartBackgroundColor
        {
            get => (Color)GetValue(StartBackgroundColorProperty);
            set => SetValue(StartBackgroundColorProperty, value);
        }

        public Color EndBackgroundColor
        {
            get => (Color)GetValue(EndBackgroundColorProperty);
            set => SetValue(EndBackgroundColorProperty, value);
        }

        public Color StartColor
        {
            get => (Color)GetValue(StartColorProperty);
            set => SetValue(StartColorProperty, value);
        }

        public Color EndColor
        {
            get => (Color)GetValue(EndColorProperty);
            set => SetValue(EndColorProperty, value);
        }

        public float Percentage
        {
            get => (float)GetValue(PercentageProperty);
            set => SetValue(PercentageProperty, value);
        }

        public GradientBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on each repaint and redraws everything from scratch in canvas pixels, so all sizes
        /// here follow the canvas size rather than the view's layout units.
        /// </summary>
        private void SKViewGpuCpuWrapper_OnPaintSurface(object sender, PaintSurfaceEventArgs paintSurfaceEventArgs)
        {
            SKSize canvasSize = paintSurfaceEventArgs.CanvasSize;
            SKCanvas canvas = paintSurfaceEventArgs.Canvas;

            canvas.Clear();
            // A corner radius of half the height turns both rectangles into pills with fully round
            // ends; for a 20-pixel-high canvas the radius is 10.
            var roundCorner = canvasSize.Height / 2;

            var backgroundRect = new SKRect(0, 0, canvasSize.Width, canvasSize.Height);
            // The fill starts at the left edge and shares the track's height and corner radius, so
            // it lines up inside the track.
            var percentageRect = new SKRect(0, 0, canvasSize.Width * Percentage, canvasSize.Height);

            using (var paint = new SKPaint())
            {
                // background
                if (BackgroundColor != (Color)BackgroundColorProperty.DefaultValue &&
                    StartBackgroundColor == (Color)StartBackgroundColorProperty.DefaultValue &&
                    EndBackgroundColor == (Color)EndBackgroundColorProperty.DefaultValue)
                {
                    // This branch is taken only when BackgroundColor was changed and both gradient
                    // colors are still #CACACA, and it fills the track with BackgroundColor alone.
                    // If either gradient color was set, or BackgroundColor is still the default,
                    // the else branch draws the vertical gradient instead. With every default in
                    // place, that gradient is a uniform #CACACA track.
                    using (var backgroundGradient = CreateLinearGradient(backgroundRect.Width, backgroundRect.Height, BackgroundColor))
                    {
                        paint.IsAntialias = SKConstants.UseAntialiasing;
                        // The same paint is reused for the fill below, so its shader is replaced
                        // there before drawing. Each shader is disposed when its using block ends,
                        // after it has been drawn.
                        paint.Shader = backgroundGradient;
                        canvas.DrawRoundRect(backgroundRect, roundCorner, roundCorner, paint);
                    }
                }
                else
                {
                    using (var backgroundGradient = CreateLinearVerticalGradient(backgroundRect.Width, backgroundRect.Height,
                                                                                  StartBackgroundColor, EndBackgroundColor))
                    {
                        paint.IsAntialias = SKConstants.UseAntialiasing;
                        paint.Shader = backgroundGradient;
                        canvas.DrawRoundRect(backgroundRect, roundCorner, roundCorner, paint);
                    }
                }

                // percentage
                using (var gradient = CreateLinearGradient(percentageRect.Width, percentageRect.Height, StartColor, EndColor))
                {
                    paint.IsAntialias = SKConstants.UseAntialiasing;
                    paint.Shader = gradient;
                    // Drawn after the background so the fill lies on top of the track; with
                    // Percentage 0 this rectangle has zero width.
                    canvas.DrawRoundRect(percentageRect, roundCorner, roundCorner, paint);
                }
            }
        }

        /// <summary>
        /// The single change callback for all six properties; the type check makes it do nothing
        /// for any other bindable object.
        /// </summary>
        private static void InvalidateSurfaceOnPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is GradientBar skiaValueView)
            {
                skiaValueView.InvalidateSurface();
            }
        }

        public void InvalidateSurface()
        {
            // Repainting is delegated to the canvas view declared in the XAML.
            BackgroundCanvasView.InvalidateSurface();
        }

        public void SkiaComponentRegistered()
        {
            // Forwards the registration notice to the inner canvas view, so the control itself
            // keeps no Skia state.
            BackgroundCanvasView.SkiaComponentRegistered();
        }

        private SKShader CreateLinearGradient(float width, float height, Color startColor, Color endColor)
        {
            // Both points sit on the vertical center line, from the left edge to the right edge,
            // so colors change left to right only. Clamp extends the end colors past the span.
            var startPoint = new SKPoint(0, height / 2);
            var endPoint = new SKPoint(width, height / 2);

            var gradient = SKShader.CreateLinearGradient(startPoint, endPoint, new SKColor[] { startColor.ToSKColor(), endColor.ToSKColor() },
                                                       new float[] { 0, 1 }, SKShaderTileMode.Clamp);
            return gradient;
        }

        private SKShader CreateLinearVerticalGradient(float width, float height, Color startColor, Color endColor)
        {
            // Runs from top center to bottom center, so startColor at the top blends into endColor
            // at the bottom.
            var startPoint = new SKPoint(width / 2, 0);
            var endPoint = new SKPoint(width / 2, height);

            var gradient = SKShader.CreateLinearGradient(startPoint, endPoint, new SKColor[] { startColor.ToSKColor(), endColor.ToSKColor() },
                                                       new float[] { 0, 1 }, SKShaderTileMode.Clamp);
            return gradient;
        }

        private SKShader CreateLinearGradient(float width, float height, Color color)
        {
            var startPoint = new SKPoint(0, height / 2);
            var endPoint = new SKPoint(width, height / 2);

            // Passes one color with a single stop at position 0 (the new float[1] holds a zero)
            // and clamp tiling.
            var gradient = SKShader.CreateLinearGradient(startPoint, endPoint, new SKColor[] { color.ToSKColor() }, new float[1], SKShaderTileMode.Clamp);
            return gradient;
        }
    }
}
