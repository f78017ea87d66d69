/*
 * Exposes a settable Forms view used as a header.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Interfaces.UI
{
	public interface IHasHeader
	{
		View Header { get; set; }
	}
}
