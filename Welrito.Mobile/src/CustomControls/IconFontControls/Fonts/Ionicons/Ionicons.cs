/*
 * Supplies the ionicons font family names for iOS and Android, along with the icon list from
 * IoniconsCollection.
 */
namespace Welrito.Mobile.CustomControls.IconFontControls.Fonts.Ionicons
{
    public sealed class Ionicons : IconFontBase
    {
        public Ionicons() : base("ionicons", "Fonts/ionicons.ttf#ionicons", new IoniconsCollection().Icons)
        {
        }
    }
}
