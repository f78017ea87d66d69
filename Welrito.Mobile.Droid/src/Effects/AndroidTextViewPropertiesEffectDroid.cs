/*
 * Copies the break-strategy and hyphenation attached properties from a Xamarin.Forms element onto
 * its native Android TextView. Both are applied when the effect attaches, and each is applied
 * again when its own property changes. A value with no mapping leaves the TextView's current
 * setting as it was.
 */
using System.ComponentModel;
using Android.Text;
using Android.Widget;
using Welrito.Mobile.Effects.AndroidTextView;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Welrito.Mobile.Droid.Effects
{
    public class AndroidTextViewPropertiesEffectDroid : PlatformEffect
    {
        protected override void OnAttached()
        {
            UpdateBreakStrategy();
            UpdateHyphenationFrequency();
        }

        /// <summary>
        /// Nothing is undone on detach, so the TextView keeps the last values it was given.
        /// </summary>
        protected override void OnDetached()
        {
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            // These are two separate checks, so each property change updates only its own setting.
            if (args.PropertyName == AndroidTextViewPropertiesEffect.BreakStrategyProperty.PropertyName)
            {
                UpdateBreakStrategy();
            }

            if (args.PropertyName == AndroidTextViewPropertiesEffect.HyphenationFrequencyProperty.PropertyName)
            {
                UpdateHyphenationFrequency();
            }
        }

        private void UpdateBreakStrategy()
        {
            // The shared enum is mapped to the nullable Android enum, so Balanced becomes
            // BreakStrategy.Balanced. Any value that is not listed becomes null, and null means
            // nothing is written.
            var androidBreakStrategy = AndroidTextViewPropertiesEffect.GetBreakStrategy(Element) switch
            {
                AndroidTextViewBreakStrategy.HighQuality => BreakStrategy.HighQuality,
                AndroidTextViewBreakStrategy.Balanced => BreakStrategy.Balanced,
                AndroidTextViewBreakStrategy.Simple => BreakStrategy.Simple,
                _ => (BreakStrategy?)null
            };

            // A control that is not a TextView, or a value with no mapping, is skipped with no
            // error.
            if (Control is TextView textView && androidBreakStrategy is not null)
            {
                textView.BreakStrategy = androidBreakStrategy.Value;
            }
        }

        private void UpdateHyphenationFrequency()
        {
            // NormalFast and FullFast map to the platform's fast variants, and unknown values
            // map to null.
            var androidHyphenationFrequency = AndroidTextViewPropertiesEffect.GetHyphenationFrequency(Element) switch
            {
                AndroidTextViewHyphenationFrequency.Full => HyphenationFrequency.Full,
                AndroidTextViewHyphenationFrequency.Normal => HyphenationFrequency.Normal,
                AndroidTextViewHyphenationFrequency.None => HyphenationFrequency.None,
                AndroidTextViewHyphenationFrequency.NormalFast => HyphenationFrequency.NormalFast,
                AndroidTextViewHyphenationFrequency.FullFast => HyphenationFrequency.FullFast,
                _ => (HyphenationFrequency?)null
            };

            // This follows the same rule as break strategy: with a null mapping or a non-TextView
            // control, nothing changes.
            if (Control is TextView textView && androidHyphenationFrequency is not null)
            {
                textView.HyphenationFrequency = androidHyphenationFrequency.Value;
            }
        }
    }
}
