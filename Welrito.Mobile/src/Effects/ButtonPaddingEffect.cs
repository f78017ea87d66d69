/*
 * Defines an attached bool property, HasPadding, that adds or removes a routing effect on a view;
 * the platform resolves that effect under "WelritoApp.ButtonPaddingEffect". Setting the property
 * to true, through SetHasPadding or XAML, runs OnHasPaddingChanged, which attaches a new effect
 * instance. Setting it to false removes the first ButtonPaddingEffect found in the view's Effects.
 */
using System.Linq;
using Xamarin.Forms;

namespace Welrito.Mobile.Effects
{
    /// <summary>
    /// Allows Button to have padding on Win Store
    /// http://forums.xamarin.com/discussion/20886/android-ios-wp8-wpul-just-forget-about-wp8
    /// </summary>
    public class ButtonPaddingEffect : RoutingEffect
    {
        /// <summary>
        /// The default is false and the change callback only runs when the value actually changes,
        /// so setting false on a fresh view does nothing.
        /// </summary>
        public static readonly BindableProperty HasPaddingProperty =
            BindableProperty.CreateAttached(
                "HasPadding",
                typeof(bool),
                typeof(ButtonPaddingEffect),
                false, BindingMode.OneWay,
                propertyChanged: OnHasPaddingChanged);

        public ButtonPaddingEffect() : base("WelritoApp.ButtonPaddingEffect") { }

        public static bool GetHasPadding(BindableObject bindableView) => (bool)bindableView.GetValue(HasPaddingProperty);

        public static void SetHasPadding(BindableObject bindableView, bool value) => bindableView.SetValue(HasPaddingProperty, value);

        private static void OnHasPaddingChanged(BindableObject bindableView, object oldValue, object newValue)
        {
            // Only a View has an Effects collection, so on any other bindable the property is
            // stored but has no effect.
            if (!(bindableView is View view))
            {
                return;
            }

            var hasPadding = (bool)newValue;

            if (hasPadding)
            {
                // Repeating the same true value does not fire the callback, so instances do not
                // stack; a false-then-true cycle removes one instance before adding another.
                view.Effects.Add(new ButtonPaddingEffect());
            }
            else
            {
                var effect = view.Effects.FirstOrDefault(e => e is ButtonPaddingEffect);
                if (effect != null)
                {
                    view.Effects.Remove(effect);
                }
            }
        }
    }
}
