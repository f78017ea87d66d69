/*
 * Page orientation, with Undefined when no orientation is known.
 */
namespace Welrito.Mobile.Views.Base
{
	public enum PageOrientation
	{
		Undefined,
		Horizontal,
		Vertical
	}
}
