/*
 * Supplies the play, stop and music glyphs as one-character strings, looking each icon key up
 * through Iconize on every read rather than caching it.
 */
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CustomControls.IconFontControls;

namespace Welrito.Mobile.SkiaFormsIntegration
{
    public class FontIcons : IFontIcons
    {
        public string StartText => Iconize.FindIconForKey("fa-play").Character.ToString();

        public string StopText => Iconize.FindIconForKey("fa-stop").Character.ToString();

        public string SoundText => Iconize.FindIconForKey("fa-music").Character.ToString();
    }
}
