/*
 * Compile-time constant that turns anti-aliasing on for Skia drawing.
 */
namespace Welrito.Mobile.Constants
{
	public static class SKConstants
	{
		public const bool UseAntialising = true;
	}
}
