/*
 * Replaces the ContentView's content with a Grid whose first child is an SKCanvasView and whose
 * optional second child is the caller's Content, so the content overlays the painted background.
 * Each look property invalidates the canvas. On PaintSurface the canvas is cleared and the virtual
 * Paint is called with the surface size. CreateLinearGradient turns GradientDirection into start
 * and end points so that subclasses can reuse it when they paint other shapes.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Welrito.Mobile.Common;
using Welrito.Mobile.CustomControls.CustomContentView.Enums;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.CustomContentView
{
    /// <summary>
    /// A content view drawn on a Skia canvas behind its content: a linear gradient from StartColor
    /// to EndColor in GradientDirection, with rounded corners of CornerRadius. Subclasses draw
    /// other shapes by overriding Paint.
    /// </summary>
    public class GradientContentView : ContentView, IHasSkia
    {
        public static readonly BindableProperty StartColorProperty =
            BindableProperty.Create(nameof(StartColor), typeof(Color), typeof(GradientContentView), Color.Transparent, propertyChanged: OnLookChanged);

        public static readonly BindableProperty EndColorProperty =
            BindableProperty.Create(nameof(EndColor), typeof(Color), typeof(GradientContentView), Color.Transparent, propertyChanged: OnLookChanged);

        public static readonly BindableProperty GradientDirectionProperty =
            BindableProperty.Create(nameof(GradientDirection), typeof(GradientDirection), typeof(GradientContentView), GradientDirection.LeftToRight, propertyChanged: OnLookChanged);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(GradientContentView), 0f, propertyChanged: OnLookChanged);

        private readonly SKCanvasView _canvasView;
        private readonly Grid _layout;

        public GradientContentView()
        {
            // InputTransparent lets taps pass through the canvas to the content above it.
            _canvasView = new SKCanvasView { InputTransparent = true };
            _canvasView.PaintSurface += OnPaintSurface;
            _layout = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            _layout.Children.Add(_canvasView);
            // base.Content is set here because this class hides Content with its own property,
            // which manages only the Grid's second child.
            base.Content = _layout;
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

        public GradientDirection GradientDirection
        {
            get => (GradientDirection)GetValue(GradientDirectionProperty);
            set => SetValue(GradientDirectionProperty, value);
        }

        /// <summary>
        /// Rounds the ends into half circles (corner radius of half the height).
        /// </summary>
        public bool DrawSemiCircleCorner { get; set; }

        public float CornerRadius
        {
            get => (float)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// The view's own content sits above the gradient.
        /// </summary>
        public new View Content
        {
            // The canvas always stays at index 0, so the caller's content is whatever sits at
            // index 1.
            get => _layout.Children.Count > 1 ? _layout.Children[1] : null;
            set
            {
                // Every child after the canvas is removed before the new content is added, so
                // setting Content replaces the content rather than stacking it.
                while (_layout.Children.Count > 1)
                {
                    _layout.Children.RemoveAt(1);
                }

                if (value != null)
                {
                    _layout.Children.Add(value);
                }
            }
        }

        public void InvalidateSurface() => _canvasView.InvalidateSurface();

        public void SkiaComponentRegistered()
        {
        }

        protected virtual void Paint(float width, float height, SKCanvas canvas)
        {
            var rect = new SKRect(0, 0, width, height);
            // The paint and shader are disposed after each draw, because Paint runs on every
            // surface invalidation.
            using var paint = new SKPaint { IsAntialias = true };
            using var gradient = CreateLinearGradient(rect, false);
            paint.Shader = gradient;
            // For example, a height of 48 gives a radius of 24 and fully round ends, whatever
            // CornerRadius is set to.
            var radius = DrawSemiCircleCorner ? height / 2 : CornerRadius;
            canvas.DrawRoundRect(rect, radius, radius, paint);
        }

        /// <summary>
        /// The gradient over rect in GradientDirection; reversed runs it from EndColor to StartColor.
        /// </summary>
        protected SKShader CreateLinearGradient(SKRect rect, bool reversed)
        {
            SKPoint start;
            SKPoint end;
            // LeftToRight is the default and runs along the top edge. TopToBot runs down the left
            // edge, and the diagonals run corner to corner; for example, LeftTopToRightBot over a
            // 100×50 rect goes from (0,0) to (100,50).
            switch (GradientDirection)
            {
                case GradientDirection.TopToBot:
                    start = new SKPoint(rect.Left, rect.Top);
                    end = new SKPoint(rect.Left, rect.Bottom);
                    break;
                case GradientDirection.LeftTopToRightBot:
                    start = new SKPoint(rect.Left, rect.Top);
                    end = new SKPoint(rect.Right, rect.Bottom);
                    break;
                case GradientDirection.RightTopToLeftBot:
                    start = new SKPoint(rect.Right, rect.Top);
                    end = new SKPoint(rect.Left, rect.Bottom);
                    break;
                default:
                    start = new SKPoint(rect.Left, rect.Top);
                    end = new SKPoint(rect.Right, rect.Top);
                    break;
            }

            var colors = reversed
                ? new[] { EndColor.ToSKColor(), StartColor.ToSKColor() }
                : new[] { StartColor.ToSKColor(), EndColor.ToSKColor() };
            // Passing null positions spreads the two colors evenly, and Clamp extends the end
            // colors past the start and end points.
            return SKShader.CreateLinearGradient(start, end, colors, null, SKShaderTileMode.Clamp);
        }

        private void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var canvas = e.Surface.Canvas;
            // DeviceClipBounds is in device pixels, so the size passed to Paint, and any radius
            // drawn with it, are in pixels rather than Forms units.
            var bounds = canvas.DeviceClipBounds;
            // The surface is cleared to transparent first, so that the rounded corners do not show
            // the previous frame.
            canvas.Clear();
            Paint(bounds.Width, bounds.Height, canvas);
        }

        /// <summary>
        /// All four look properties share this callback, and a change to any of them triggers a
        /// repaint.
        /// </summary>
        private static void OnLookChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((GradientContentView)bindable).InvalidateSurface();
        }
    }
}
