// Stands in for Prism.Services.IDeviceService / DeviceService (Prism.Forms 7.2): Xamarin.Forms'
// Device behind an injectable service.
using System;
using Prism.AppModel;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IDeviceService
    {
        RuntimePlatform RuntimePlatform { get; }

        void BeginInvokeOnMainThread(Action action);

        void StartTimer(TimeSpan interval, Func<bool> callback);

        void OpenUri(Uri uri);
    }

    public class DeviceService : IDeviceService
    {
        public RuntimePlatform RuntimePlatform =>
            Enum.TryParse(Device.RuntimePlatform, true, out RuntimePlatform platform) ? platform : RuntimePlatform.Unknown;

        public void BeginInvokeOnMainThread(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Device.StartTimer(interval, callback);
        }

        public void OpenUri(Uri uri)
        {
            Device.OpenUri(uri);
        }
    }
}
