/*
 * Brackets busy work with start and end calls and raises property-change notifications.
 */
using System.ComponentModel;

namespace Welrito.Mobile.Interfaces
{
    public interface IIsBusinessAware : INotifyPropertyChanged
    {
        void NotifyBusyStart(bool showActivityIndicator = true);
        void NotifyBusyEnd();
    }
}
