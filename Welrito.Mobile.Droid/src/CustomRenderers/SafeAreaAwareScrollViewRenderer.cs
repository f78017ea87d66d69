/*
 * ScrollView renderer that passes OnElementChanged to the base renderer unchanged.
 */
using Android.Content;
using Android.Views;

using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;


namespace Welrito.Mobile.Droid.CustomRenderers
{
    public class SafeAreaAwareScrollViewRenderer : ScrollViewRenderer
    {
        private const int NotchSizeThreshhold = 40;
        private const int DefaultStatusbarSize = 24;

        public SafeAreaAwareScrollViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);
        }

        /// <summary>
        /// Converts pixels to dp with the application context's density, truncating. For example,
        /// 100 px at density 3 gives 33.
        /// </summary>
        int PxToDp(int px)
        {
            return (int)(px / Android.App.Application.Context.Resources.DisplayMetrics.Density);
        }
    }
}
