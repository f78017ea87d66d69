/*
 * Contract for showing a toast message as an awaitable task.
 */
using System.Threading.Tasks;


namespace Welrito.Mobile.Droid.Impl.UI
{
    public interface IToastMessengerForAndroid7
    {
        public Task ShowToastAsync(string message);
    }
}
