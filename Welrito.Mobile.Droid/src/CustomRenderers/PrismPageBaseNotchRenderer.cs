/*
 * Page renderer that passes OnElementChanged to the base renderer unchanged.
 */
using Android.Content;
using Android.Views;

using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;


namespace Welrito.Mobile.Droid.CustomRenderers
{
    public class PrismPageBaseNotchRenderer : PageRenderer
    {
        private const int NotchSizeThreshhold = 40;
        private const int DefaultStatusbarSize = 24;

        /// <summary>
        /// These fields are static, so every instance of this renderer shares them.
        /// </summary>
        static int _calculatedTopMargin;
        static int _calculatedBottomMargin;
        static bool _isNotchDetected;

        public PrismPageBaseNotchRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);
        }

        /// <summary>
        /// Divides by the display density and truncates. For example, 75 px at density 2.625 gives
        /// 28 dp.
        /// </summary>
        int PxToDp(int px)
        {
            return (int)(px / Android.App.Application.Context.Resources.DisplayMetrics.Density);
        }
    }
}
