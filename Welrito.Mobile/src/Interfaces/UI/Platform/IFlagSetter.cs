/*
 * Platform hook that adds or clears the full-screen flag.
 */
namespace Welrito.Mobile.Interfaces.UI.Platform
{
	public interface IFlagSetter
	{
		void AddFullScreenFlag();
		void ClearFullScreenFlag();
	}
}
