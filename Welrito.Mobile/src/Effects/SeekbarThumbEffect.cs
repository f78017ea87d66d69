/*
 * Attached LargeThumb property that attaches or detaches a RoutingEffect resolved by the name
 * passed to its base constructor. Setting it to true on a View appends a SeekbarThumbEffect, and
 * setting it to false removes such an effect if one is present.
 */
using System.Linq;
using Xamarin.Forms;

namespace Welrito.Mobile.Effects
{
    public class SeekbarThumbEffect : RoutingEffect
    {
        public SeekbarThumbEffect() : base("WelritoApp.SeekbarThumbEffect")
        {
        }

        public static readonly BindableProperty LargeThumbProperty = BindableProperty.CreateAttached(
            "LargeThumb",
            typeof(bool),
            typeof(SeekbarThumbEffect),
            false,
            propertyChanged: OnLargeThumbChanged);

        public static bool GetLargeThumb(BindableObject bindableView)
        {
            return (bool) bindableView.GetValue(LargeThumbProperty);
        }

        public static void SetLargeThumb(BindableObject bindableView, bool value)
        {
            bindableView.SetValue(LargeThumbProperty, value);
        }

        private static void OnLargeThumbChanged(BindableObject bindableView, object oldValue, object newValue)
        {
            // A non-View object keeps the value but gets no effect.
            if (!(bindableView is View view))
            {
                return;
            }

            var addEffect = (bool) newValue;

            if (addEffect)
            {
                // A new instance is added on each switch to true. Repeated true settings do not
                // stack, because the callback runs only when the value changes.
                view.Effects.Add(new SeekbarThumbEffect());
            }
            else
            {
                // Only the first matching effect is removed.
                var existingEffect = view.Effects.FirstOrDefault(e => e is SeekbarThumbEffect);
                if (existingEffect != null)
                {
                    view.Effects.Remove(existingEffect);
                }
            }
        }
    }
}
