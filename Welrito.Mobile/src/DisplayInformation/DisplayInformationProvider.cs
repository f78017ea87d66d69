/*
 * Reads the main display's density on the main thread during initialization and caches it for
 * synchronous reads.
 */
using System.Threading.Tasks;
using Welrito.Mobile.Interfaces.InitializeRequiredServices;
using Xamarin.Essentials;

namespace Welrito.Mobile.DisplayInformation
{
    public class DisplayInformationProvider : InitializeRequiredServicesAsync, IDisplayInformationProvider
    {
        private double _density;

        protected override async Task InternalInitializeAsync()
        {
            var density = await MainThread.InvokeOnMainThreadAsync(() => DeviceDisplay.MainDisplayInfo.Density);
            _density = density;
        }

        /// <summary>
        /// Returns 0 until InternalInitializeAsync has stored a value.
        /// </summary>
        public double GetDensity()
        {
            return _density;
        }
    }
}
