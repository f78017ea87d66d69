/*
 * Defines an icon font by passing the base class its name, font file path and an icon table, which
 * a separate collection fills by mapping key strings to glyph characters.
 */
using Welrito.Mobile.CustomControls.IconFontControls;

namespace Welrito.Mobile.CustomControls.IconFontControls.Fonts.CustomIcons
{
    /// <summary>
    /// CustomIcons Font
    /// </summary>
    public sealed class CustomIcons : IconFontBase
    {
        /// <summary>
        /// A fresh collection is built on each construction, and only its Icons table is passed on.
        /// </summary>
        public CustomIcons() : base("customIcons", "Fonts/customIcons.ttf#customIcons", new CustomIconsCollection().Icons) { }
    }

    public class CustomIconsCollection : IconCollectionBase
    {
        public CustomIconsCollection()
        {
            Icons.Add("customIcons-metronome-dark", '\ue900');
            Icons.Add("customIcons-metronome-light", '\ue901');
        }
    }
}
