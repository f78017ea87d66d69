/*
 * Locks or frees the screen orientation of the current Android activity by mapping the shared
 * DisplayOrientation values onto the activity's RequestedOrientation property.
 */
using Plugin.CurrentActivity;
using Welrito.Mobile.Api.DeviceOrientationService;
using Xamarin.Essentials;

namespace Welrito.Mobile.Droid.Impl.DeviceOrientationService
{
    public class DeviceOrientationServiceDroid : DeviceOrientationServiceBase
    {
        #region Methods

        public override void LockOrientation(DisplayOrientation orientation)
        {
            var activity = CrossCurrentActivity.Current?.Activity;

            // Both methods return without effect when there is no current activity or it reports
            // itself disposed, so a call never touches a dead activity.
            if (null == activity || activity is IHasDisposedMarker hasDisposed && hasDisposed.IsDisposed)
            {
                return;
            }

            activity.RequestedOrientation = Convert(orientation);
        }

        public override void UnlockOrientation()
        {
            var activity = CrossCurrentActivity.Current?.Activity;

            if (null == activity || activity is IHasDisposedMarker hasDisposed && hasDisposed.IsDisposed)
            {
                return;
            }

            // Unknown falls to the default case of Convert and becomes Unspecified, which lets the
            // system pick the orientation again.
            activity.RequestedOrientation = Convert(DisplayOrientation.Unknown);
        }

        /// <summary>
        /// Only Portrait and Landscape map to fixed values; any other value, for example Unknown,
        /// gives Unspecified.
        /// </summary>
        private static Android.Content.PM.ScreenOrientation Convert(DisplayOrientation orientation)
        {
            switch (orientation)
            {
                case DisplayOrientation.Portrait:
                    return Android.Content.PM.ScreenOrientation.Portrait;
                case DisplayOrientation.Landscape:
                    return Android.Content.PM.ScreenOrientation.Landscape;
                default:
                    return Android.Content.PM.ScreenOrientation.Unspecified;
            }
        }

        #endregion Methods
    }
}
