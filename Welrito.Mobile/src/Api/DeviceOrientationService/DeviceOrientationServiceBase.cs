/*
 * Tracks the main display's orientation by subscribing to Xamarin.Essentials display-info changes
 * in the constructor and raising OrientationChanged only when the reported orientation differs
 * from the cached CurrentOrientation. Subclasses supply platform locking and unlocking. Destroy
 * detaches the handler; until then the static DeviceDisplay event holds a reference to this
 * instance.
 */
using System;
using Prism.Navigation;
using Xamarin.Essentials;

namespace Welrito.Mobile.Api.DeviceOrientationService
{
    public abstract class DeviceOrientationServiceBase : IDeviceOrientationService, IDestructible
    {
        public DeviceOrientationServiceBase()
        {
            DeviceDisplay.MainDisplayInfoChanged += DeviceDisplayOnMainDisplayInfoChanged;
        }

        private void DeviceDisplayOnMainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
        {
            var newOrientation = e.DisplayInfo.Orientation;
            // CurrentOrientation starts at the enum's default value, so the first event is raised
            // only if the reported orientation differs from that default.
            if (newOrientation != CurrentOrientation)
            {
                CurrentOrientation = newOrientation;
                OrientationChanged?.Invoke(this, new OrientationChangedEventArgs() {Orientation = CurrentOrientation});
            }
        }

        public DisplayOrientation CurrentOrientation { get; private set; }

        public abstract void LockOrientation(DisplayOrientation orientation);
        public abstract void UnlockOrientation();

        public void Destroy()
        {
            DeviceDisplay.MainDisplayInfoChanged -= DeviceDisplayOnMainDisplayInfoChanged;
        }

        public event OrientationChangedEventHandler OrientationChanged;
    }

    public class OrientationChangedEventArgs : EventArgs
    {
        public DisplayOrientation Orientation { get; set; }
    }
}
