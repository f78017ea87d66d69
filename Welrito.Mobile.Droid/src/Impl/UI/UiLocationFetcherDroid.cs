/*
 * Finds where a Xamarin.Forms element sits on screen on Android by asking its native renderer's
 * view for its window position and size; null comes back when the element has no renderer yet.
 */
using Android.Views;
using Welrito.Mobile.CustomControls.TutorialView.UILocationFetcher;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ADroidView = Android.Views.View;

namespace Welrito.Mobile.Droid.Impl.UI
{
    public class UiLocationFetcherDroid : AbstractUILocationFetcher
    {
        protected override NativeUILocationInfo InternalGetNativeUILocationInfo(VisualElement view)
        {
            var renderer = Platform.GetRenderer(view);

            if (null == renderer)
            {
                return null;
            }
            else
            {
                var locationLabel = renderer.View;

                var nativePositionAndroid = new int[2];

                // Fills the array with x then y, in pixels relative to the window; Width and
                // Height are also in pixels.
                locationLabel.GetLocationInWindow(nativePositionAndroid);

                return new NativeUILocationInfo(nativePositionAndroid[0], nativePositionAndroid[1], locationLabel.Width, locationLabel.Height);
            }
        }
    }
}
