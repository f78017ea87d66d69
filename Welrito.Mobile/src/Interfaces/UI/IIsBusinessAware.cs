/*
 * Exposes an IsBusy flag with property-change notification.
 */
using System.ComponentModel;

namespace Welrito.Mobile.Interfaces.UI
{
	public interface IIsBusinessAware : INotifyPropertyChanged
	{
		bool IsBusy { get; set; }
	}
}
