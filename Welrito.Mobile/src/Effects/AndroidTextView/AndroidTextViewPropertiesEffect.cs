/*
 * Pairs a routing effect with two attached properties, so a label can hold the break strategy and
 * hyphenation frequency as values of its own. Adding the effect to a label's Effects and setting
 * the properties are separate steps. The static Get and Set pairs read and write the values on any
 * bindable object, which lets XAML set them as attached properties.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Effects.AndroidTextView
{
    /// <summary>
    /// Carries the Android TextView break strategy and hyphenation frequency of a label (attached
    /// properties); the Android effect applies them to the native view.
    /// </summary>
    public class AndroidTextViewPropertiesEffect : RoutingEffect
    {
        /// <summary>
        /// Defaults to HighQuality on a label that never sets it; the name string must match the
        /// Get and Set method names for XAML to find the attached property.
        /// </summary>
        public static readonly BindableProperty BreakStrategyProperty =
            BindableProperty.CreateAttached("BreakStrategy", typeof(AndroidTextViewBreakStrategy), typeof(AndroidTextViewPropertiesEffect), AndroidTextViewBreakStrategy.HighQuality);

        /// <summary>
        /// Defaults to the None value when unset; the same naming rule ties HyphenationFrequency to
        /// its accessor pair.
        /// </summary>
        public static readonly BindableProperty HyphenationFrequencyProperty =
            BindableProperty.CreateAttached("HyphenationFrequency", typeof(AndroidTextViewHyphenationFrequency), typeof(AndroidTextViewPropertiesEffect), AndroidTextViewHyphenationFrequency.None);

        /// <summary>
        /// The string is the resolution group and the effect name joined by a dot; it must match
        /// the group and export name on the platform side, or no platform effect is attached.
        /// </summary>
        public AndroidTextViewPropertiesEffect() : base("WelritoApp.AndroidTextViewPropertiesEffect")
        {
        }

        public static AndroidTextViewBreakStrategy GetBreakStrategy(BindableObject view) => (AndroidTextViewBreakStrategy)view.GetValue(BreakStrategyProperty);

        public static void SetBreakStrategy(BindableObject view, AndroidTextViewBreakStrategy value) => view.SetValue(BreakStrategyProperty, value);

        public static AndroidTextViewHyphenationFrequency GetHyphenationFrequency(BindableObject view) => (AndroidTextViewHyphenationFrequency)view.GetValue(HyphenationFrequencyProperty);

        public static void SetHyphenationFrequency(BindableObject view, AndroidTextViewHyphenationFrequency value) => view.SetValue(HyphenationFrequencyProperty, value);
    }
}
