/*
 * Frame renderer that adds no drawing of its own and only supplies the two constructors the
 * platform can call.
 */
using NLog;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;

namespace Welrito.Mobile.Droid.CustomRenderers
{
    public class CustomFrameRenderer : FrameRenderer
    {
        #region rendering causes sporadic complete hangups!!! Only re-activate if certain no website loads end up in white while screen movements
        public CustomFrameRenderer(Android.Content.Context context) : base(context)
        {
        }

        /// <summary>
        /// The handle and ownership arguments are ignored, and the obsolete global Forms.Context
        /// goes to the base instead. The warning is suppressed around this constructor alone.
        /// </summary>
        [System.Obsolete]
#pragma warning disable CS0618 // Type or member is obsolete
        public CustomFrameRenderer(System.IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(Forms.Context)
#pragma warning restore CS0618 // Type or member is obsolete
        {
        }
        #endregion
    }
}
