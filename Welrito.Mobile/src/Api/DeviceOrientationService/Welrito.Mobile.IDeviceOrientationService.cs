/*
 * Contract for reading the current display orientation, being notified through an event when it
 * changes, and locking or unlocking it.
 */
using Xamarin.Essentials;

namespace Welrito.Mobile.Api.DeviceOrientationService
{
    /// <summary>
    /// Simple service to provide orientation information
    /// </summary>
    public interface IDeviceOrientationService
    {
        DisplayOrientation CurrentOrientation { get; }

        event OrientationChangedEventHandler OrientationChanged;

        void LockOrientation(DisplayOrientation orientation);

        void UnlockOrientation();
    }

    /// <summary>
    /// Delegate type used by OrientationChanged handlers.
    /// </summary>
    public delegate void OrientationChangedEventHandler(object sender, OrientationChangedEventArgs e);
}
