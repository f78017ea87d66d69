/*
 * Supplies the three SkiaSharp typefaces used for drawing: Bravura, Yrsa bold and FontAwesome.
 */
using SkiaSharp;

namespace Welrito.Mobile.Api
{
	public interface ISKFontReader
	{
		SKTypeface GetBravura();
		SKTypeface GetYrsaBold();
		SKTypeface GetFontAwesome();
	}
}
