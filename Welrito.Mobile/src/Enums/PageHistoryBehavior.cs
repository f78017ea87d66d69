/*
 * Chooses whether navigation keeps the page history or clears it.
 */
namespace Welrito.Mobile.Enums
{
	public enum PageHistoryBehavior
	{
		Default,
		ClearHistory
	}
}
