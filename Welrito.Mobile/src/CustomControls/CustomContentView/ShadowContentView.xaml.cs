/*
 * Paints a rounded, shadowed background on a Skia canvas found inside its own layout. Any bindable
 * property change calls InvalidateSurface, which looks up the BackgroundCanvasView wrapper and
 * asks it to redraw. The canvas paint event then calls Paint with the canvas size in pixels. Paint
 * converts the unit-based corner radius and shadow size to pixels, using a scale factor captured
 * on the first paint after layout.
 */
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CustomControls.Util;
using Welrito.Mobile.Common;
using SkiaSharp;
using SkiaSharp.Extended;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;
using Extensions = SkiaSharp.Views.Forms.Extensions;

namespace Welrito.Mobile.CustomControls.CustomContentView
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShadowContentView : ContentView, IHasSkia
	{
		public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(ShadowContentView), 0f, BindingMode.TwoWay, null, InvalidateSurfaceOnPropertyChanged);

		public static readonly BindableProperty ShadowSizeProperty = BindableProperty.Create(nameof(ShadowSize), typeof(float), typeof(ShadowContentView), 20f, BindingMode.TwoWay, null, InvalidateSurfaceOnPropertyChanged);

		public static readonly BindableProperty ShadowColorProperty = BindableProperty.Create(nameof(ShadowColor), typeof(Color), typeof(ShadowContentView), Color.FromRgba(0.1, 0.1, 0.1, 0.1), BindingMode.TwoWay, null, InvalidateSurfaceOnPropertyChanged);

		public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(ShadowContentView), Color.White, BindingMode.TwoWay, null, InvalidateSurfaceOnPropertyChanged);

		private ISKViewWrapper _skViewWrapper;
		/// <summary>
		/// Pixels per layout unit. It is set once, on the first paint after Width becomes positive,
		/// and never recomputed.
		/// </summary>
		private float? _scaleFactor;

		public float CornerRadius
		{
			get => (float)GetValue(CornerRadiusProperty);
			set => SetValue(CornerRadiusProperty, value);
		}

		public float ShadowSize
		{
			get => (float)GetValue(ShadowSizeProperty);
			set => SetValue(ShadowSizeProperty, value);
		}

		public Color ShadowColor
		{
			get => (Color)GetValue(ShadowColorProperty);
			set => SetValue(ShadowColorProperty, value);
		}

		/// <summary>
		/// Hides the inherited property, so a value set through it fills the painted rectangle and
		/// triggers a repaint.
		/// </summary>
		public new Color BackgroundColor
		{
			get => (Color)GetValue(BackgroundColorProperty);
			set => SetValue(BackgroundColorProperty, value);
		}

		public ShadowContentView()
		{
			InitializeComponent();
			
			Padding = 0;
		}

		private void SetScaleFactor(float width)
		{
			// Skipped until layout gives the view a width, which avoids dividing by zero. For
			// example, a 600-pixel canvas on a 200-wide view gives a scale of 3.
			if (!_scaleFactor.HasValue && Width > 0.0)
			{
				_scaleFactor = (float)(width / Width);
			}
		}

		private void Paint(float width, float height, SKCanvas canvas)
		{
			SetScaleFactor(width);
			if (!_scaleFactor.HasValue)
			{
				// Nothing is drawn until the scale can be computed.
				return;
			}
			canvas.Clear();
			// The shadow size also insets the rectangle, which leaves room for the blur. For
			// example, a ShadowSize of 20 at scale 3 insets each side by 60 pixels.
			var shadowSize = ShadowSize * _scaleFactor.Value;
			var cornerRadius = CornerRadius * _scaleFactor.Value;

			// A zero offset centres the shadow, and DrawShadowAndForeground paints both the blur
			// and the fill in one draw call.
			using (var shadow = SKImageFilter.CreateDropShadow(0.0f,
				0.0f,
				shadowSize,
				shadowSize, SkiaSharp.Views.Forms.Extensions.ToSKColor(ShadowColor),
				SKDropShadowImageFilterShadowMode.DrawShadowAndForeground))
			using (var paint = new SKPaint{ Style = SKPaintStyle.Fill, Color = SkiaSharp.Views.Forms.Extensions.ToSKColor(BackgroundColor), BlendMode = SKBlendMode.SrcOver, IsAntialias = SKConstants.UseAntialiasing, ImageFilter = shadow })
			{
				canvas.DrawRoundRect(new SKRect(shadowSize, shadowSize, width - shadowSize, height - shadowSize), cornerRadius,
					cornerRadius, paint);
			}
		}

		/// <summary>
		/// One static callback is shared by all four bindable properties; it redraws the instance
		/// whose value changed.
		/// </summary>
		private static void InvalidateSurfaceOnPropertyChanged(BindableObject bindable, object oldvalue, object newValue)
		{
			if (bindable is ShadowContentView view)
			{
				view.InvalidateSurface();
			}
		}

		public void InvalidateSurface()
		{
			GetSkViewWrapper()?.InvalidateSurface();
		}

		public void SkiaComponentRegistered()
		{
			GetSkViewWrapper()?.SkiaComponentRegistered();
		}

		private ISKViewWrapper GetSkViewWrapper()
		{
			// Caches the wrapper once it is found. While the search finds nothing, the result
			// stays null, callers do nothing, and the next call searches again.
			return _skViewWrapper ??= LayoutSearchUtil.FindElementRecursively<ISKViewWrapper>(this, "BackgroundCanvasView");
		}

        private void BackgroundCanvasView_OnPaintSurface(object sender, PaintSurfaceEventArgs e)
        {
	        // CanvasSize is in pixels, which is why SetScaleFactor divides its width by the view's
	        // Width.
	        Paint(e.CanvasSize.Width, e.CanvasSize.Height, e.Canvas);
        }
    }
}
