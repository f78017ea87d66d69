/*
 * Hyphenation frequencies for Android text views, including fast variants of normal and full.
 */
namespace Welrito.Mobile.Effects.AndroidTextView
{
    public enum AndroidTextViewHyphenationFrequency
    {
        None,
        Normal,
        Full,
        NormalFast,
        FullFast
    }
}
