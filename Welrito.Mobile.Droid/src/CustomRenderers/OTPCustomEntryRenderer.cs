/*
 * Android renderer for OTP entries that reports each Delete key press to the shared OTPCustomEntry
 * control before the default key handling runs.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Welrito.Mobile.CustomControls;
using Xamarin.Forms.Platform.Android;
namespace Welrito.Mobile.Droid.CustomRenderers
{
    public class OTPCustomEntryRenderer : EntryRenderer
    {
        public OTPCustomEntryRenderer(Context context) : base(context)
        {
        }
        public override bool DispatchKeyEvent(KeyEvent e)
        {
            if (e == null)
                return false;
            var keycode = e.KeyCode;
            var action = e.Action;
            // Only key-down is checked, so one press notifies once rather than on both down and
            // up.
            if (action == KeyEventActions.Down && keycode == Keycode.Del)
            {
                if (Element is OTPCustomEntry entry)
                {
                    entry.OnBackspacePressed();
                }
            }
            // The event still reaches the base renderer, so the normal deletion still happens.
            return base.DispatchKeyEvent(e);
        }
    }
}
