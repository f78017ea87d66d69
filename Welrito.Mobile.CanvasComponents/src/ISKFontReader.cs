/*
 * Interface with one getter per named font, each returning an SKTypeface for SkiaSharp text
 * drawing.
 */
using SkiaSharp;

namespace Welrito.Mobile.CanvasComponents
{
    public interface ISKFontReader
    {
        SKTypeface GetBravura();
        SKTypeface GetYrsaBold();

        SKTypeface GetFontAwesome();
        SKTypeface GetLatoRegular();
        SKTypeface GetLatoBoldItalic();
        SKTypeface GetLatoBlack();
        SKTypeface GetSquadRegular();
    }
}
