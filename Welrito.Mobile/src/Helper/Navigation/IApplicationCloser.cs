/*
 * Platform hook that closes the running application.
 */
namespace Welrito.Mobile.Helper.Navigation
{
	public interface IApplicationCloser
	{
		void CloseApplication();
	}
}
