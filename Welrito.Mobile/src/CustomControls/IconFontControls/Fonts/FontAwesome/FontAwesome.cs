using Plugin.XamarinFormsIconFont.Abstractions;

namespace Welrito.Mobile.CustomControls.IconFontControls.Fonts.FontAwesome
{
    /// <summary>
    /// The FontAwesome IconFont
    /// </summary>
    public sealed class FontAwesome : IconFontBase
    {
        /// <summary>
        /// The IconFont's meta information and its Icons.
        /// </summary>
        public FontAwesome() : base("FontAwesome", "Fonts/FontAwesome.otf#FontAwesome", new FontAwesomeCollection().Icons) { }
    }
}
