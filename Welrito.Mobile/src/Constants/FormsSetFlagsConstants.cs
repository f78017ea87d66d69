/*
 * Holds four experimental feature flag names in a static read-only array field.
 */
namespace Welrito.Mobile.Constants
{
	public static class FormsSetFlagsConstants
	{
		public static readonly string[] Flags = { "Shapes_Experimental", "Brush_Experimental", "CarouselView_Experimental", "MediaElement_Experimental" };
	}
}
