/*
 * Shared property key names for behavior tracking events.
 */
namespace Welrito.Mobile.BehaviorTracking
{
	public static class BehaviorTrackerKeys
	{
		public const string Component = "component";
	}
}
