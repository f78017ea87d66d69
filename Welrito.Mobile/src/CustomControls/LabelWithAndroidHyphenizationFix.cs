/*
 * A Label that, when constructed, requests full hyphenation frequency on itself and attaches the
 * Android text view effect that carries that setting.
 */
using Welrito.Mobile.Effects.AndroidTextView;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public class LabelWithAndroidHyphenizationFix : Label
    {
        public LabelWithAndroidHyphenizationFix()
        {
            AndroidTextViewPropertiesEffect.SetHyphenationFrequency(
                this, AndroidTextViewHyphenationFrequency.Full);
            Effects.Add(new AndroidTextViewPropertiesEffect());
        }
    }
}
