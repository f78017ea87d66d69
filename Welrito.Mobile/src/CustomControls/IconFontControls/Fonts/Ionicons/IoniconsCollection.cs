namespace Welrito.Mobile.CustomControls.IconFontControls.Fonts.Ionicons
{
    /// <summary>
    /// Collection of the Unicode Property Names of the Ionicons; the app names none of its glyphs
    /// by key, so the collection is empty.
    /// </summary>
    public class IoniconsCollection : IconCollectionBase
    {
    }
}
