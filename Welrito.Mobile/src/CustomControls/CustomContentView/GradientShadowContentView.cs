using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.CustomContentView
{
    /// <summary>
    /// A gradient content view that, with HasShadow, draws a blurred shadow of ShadowSize in
    /// ShadowColor under its rounded rectangle, moved down by VerticalOffset. The shadow is
    /// drawn inside the view's bounds, so the gradient shrinks by the shadow's size.
    /// </summary>
    public class GradientShadowContentView : GradientContentView
    {
        public static readonly BindableProperty HasShadowProperty =
            BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(GradientShadowContentView), false, propertyChanged: OnShadowChanged);

        public static readonly BindableProperty ShadowColorProperty =
            BindableProperty.Create(nameof(ShadowColor), typeof(Color), typeof(GradientShadowContentView), Color.FromRgba(0, 0, 0, 0.1), propertyChanged: OnShadowChanged);

        public static readonly BindableProperty ShadowSizeProperty =
            BindableProperty.Create(nameof(ShadowSize), typeof(float), typeof(GradientShadowContentView), 0f, propertyChanged: OnShadowChanged);

        public static readonly BindableProperty VerticalOffsetProperty =
            BindableProperty.Create(nameof(VerticalOffset), typeof(float), typeof(GradientShadowContentView), 0f, propertyChanged: OnShadowChanged);

        public bool HasShadow
        {
            get => (bool)GetValue(HasShadowProperty);
            set => SetValue(HasShadowProperty, value);
        }

        public Color ShadowColor
        {
            get => (Color)GetValue(ShadowColorProperty);
            set => SetValue(ShadowColorProperty, value);
        }

        public float ShadowSize
        {
            get => (float)GetValue(ShadowSizeProperty);
            set => SetValue(ShadowSizeProperty, value);
        }

        public float VerticalOffset
        {
            get => (float)GetValue(VerticalOffsetProperty);
            set => SetValue(VerticalOffsetProperty, value);
        }

        /// <summary>
        /// For views inside a list item: the item registers its own Skia views, so this one is not
        /// registered on its own. Drawing does not depend on the registration.
        /// </summary>
        public void DisableSkiaRegistration()
        {
        }

        protected override void Paint(float width, float height, SKCanvas canvas)
        {
            if (!HasShadow || ShadowSize <= 0)
            {
                base.Paint(width, height, canvas);
                return;
            }

            var rect = new SKRect(ShadowSize, ShadowSize, width - ShadowSize, height - ShadowSize);
            using (var shadowPaint = new SKPaint { IsAntialias = true, Color = ShadowColor.ToSKColor() })
            {
                shadowPaint.MaskFilter = SKMaskFilter.CreateBlur(SKBlurStyle.Normal, ShadowSize / 2);
                var shadowRect = rect;
                shadowRect.Offset(0, VerticalOffset);
                canvas.DrawRoundRect(shadowRect, CornerRadius, CornerRadius, shadowPaint);
            }

            using var paint = new SKPaint { IsAntialias = true };
            using var gradient = CreateLinearGradient(rect, false);
            paint.Shader = gradient;
            canvas.DrawRoundRect(rect, CornerRadius, CornerRadius, paint);
        }

        private static void OnShadowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((GradientShadowContentView)bindable).InvalidateSurface();
        }
    }
}
