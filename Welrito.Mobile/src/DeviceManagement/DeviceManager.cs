/*
 * Reads the App Center installation id and, when none is available, logs a warning naming the
 * runtime platform; the null is still returned to the caller.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AppCenter;
using NLog;
using Xamarin.Forms;

namespace Welrito.Mobile.DeviceManagement
{
    public class DeviceManager : IDeviceManager
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public async Task<Guid?> GetInstallationIdAsync()
        {
            Guid? id = await AppCenter.GetInstallIdAsync();
            if (id == null)
            {
                Logger.Warn("installation id was null for {0} device", GetPlatform());
            }
            return id;
        }

        [Obsolete("BaseViewModel")]
        private static string GetPlatform() => Device.RuntimePlatform;
    }
}
