/*
 * Line break strategies for Android text views: simple, high quality or balanced.
 */
namespace Welrito.Mobile.Effects.AndroidTextView
{
    public enum AndroidTextViewBreakStrategy
    {
        Simple,
        HighQuality,
        Balanced
    }
}
