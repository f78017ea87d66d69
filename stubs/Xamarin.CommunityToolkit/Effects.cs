// Stand-in for Xamarin.CommunityToolkit.Effects (not served): TouchEffect, CornerRadiusEffect and
// IconTintColorEffect. Their looks (ripple, rounded corners, tint) need a screen, so the attached
// values are only kept. A TouchEffect raises Completed when the platform reports a completed touch on
// its element through ITouchEffectController (Xamarin.Forms attaches no routing effect without a
// platform, so the effect cannot hook the element itself).
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>What the platform calls on a touch effect: a touch on its element completed.</summary>
    public interface ITouchEffectController
    {
        void OnTouchCompleted(VisualElement element);
    }

    public class TouchEffect : RoutingEffect, ITouchEffectController
    {
        public static readonly BindableProperty NativeAnimationProperty =
            BindableProperty.CreateAttached("NativeAnimation", typeof(bool), typeof(TouchEffect), false);

        public static readonly BindableProperty NativeAnimationColorProperty =
            BindableProperty.CreateAttached("NativeAnimationColor", typeof(Color), typeof(TouchEffect), Color.Default);

        public static readonly BindableProperty NativeAnimationRadiusProperty =
            BindableProperty.CreateAttached("NativeAnimationRadius", typeof(int), typeof(TouchEffect), -1);

        public static readonly BindableProperty NativeAnimationShadowRadiusProperty =
            BindableProperty.CreateAttached("NativeAnimationShadowRadius", typeof(int), typeof(TouchEffect), -1);

        public TouchEffect() : base("Xamarin.CommunityToolkit." + nameof(TouchEffect))
        {
        }

        public event EventHandler<TouchCompletedEventArgs> Completed;

        public static bool GetNativeAnimation(BindableObject bindable) => (bool)bindable.GetValue(NativeAnimationProperty);

        public static void SetNativeAnimation(BindableObject bindable, bool value) => bindable.SetValue(NativeAnimationProperty, value);

        public static Color GetNativeAnimationColor(BindableObject bindable) => (Color)bindable.GetValue(NativeAnimationColorProperty);

        public static void SetNativeAnimationColor(BindableObject bindable, Color value) => bindable.SetValue(NativeAnimationColorProperty, value);

        public static int GetNativeAnimationRadius(BindableObject bindable) => (int)bindable.GetValue(NativeAnimationRadiusProperty);

        public static void SetNativeAnimationRadius(BindableObject bindable, int value) => bindable.SetValue(NativeAnimationRadiusProperty, value);

        public static int GetNativeAnimationShadowRadius(BindableObject bindable) => (int)bindable.GetValue(NativeAnimationShadowRadiusProperty);

        public static void SetNativeAnimationShadowRadius(BindableObject bindable, int value) => bindable.SetValue(NativeAnimationShadowRadiusProperty, value);

        void ITouchEffectController.OnTouchCompleted(VisualElement element)
        {
            if (element.IsEnabled)
            {
                Completed?.Invoke(element, new TouchCompletedEventArgs());
            }
        }
    }

    /// <summary>
    /// These args carry no Parameter here, unlike the toolkit's, which hold the effect's
    /// CommandParameter.
    /// </summary>
    public class TouchCompletedEventArgs : EventArgs
    {
        internal TouchCompletedEventArgs()
        {
        }
    }

    public static class CornerRadiusEffect
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(CornerRadius), typeof(CornerRadiusEffect), default(CornerRadius));

        public static CornerRadius GetCornerRadius(BindableObject bindable) => (CornerRadius)bindable.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(BindableObject bindable, CornerRadius value) => bindable.SetValue(CornerRadiusProperty, value);
    }

    public static class IconTintColorEffect
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(IconTintColorEffect), Color.Default);

        public static Color GetTintColor(BindableObject bindable) => (Color)bindable.GetValue(TintColorProperty);

        public static void SetTintColor(BindableObject bindable, Color value) => bindable.SetValue(TintColorProperty, value);
    }
}
