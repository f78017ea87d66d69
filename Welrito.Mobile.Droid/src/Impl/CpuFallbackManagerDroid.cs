using Android.OS;
using Welrito.Mobile.Api;
using Welrito.Mobile.CpuFallbackManager;

namespace Welrito.Mobile.Droid.Impl
{
    /// <summary>
    /// Decides from the device's manufacturer, model and OS release against the list in
    /// App.Configuration.AndroidDevicesWithCpuFallback.
    /// </summary>
    public class CpuFallbackManagerDroid : ICpuFallbackManager
    {
        public bool HasToUseCpuFallback()
        {
            return CpuFallbackManagerDroidImpl.UseCpuFallback(Build.Manufacturer, Build.Model, Build.VERSION.Release, App.Configuration.AndroidDevicesWithCpuFallback?.DeviceInfos);
        }

        public string GetModelIdentifier()
        {
            return CpuFallbackManagerDroidImpl.ModelIdentifier(Build.Manufacturer, Build.Model);
        }
    }
}
