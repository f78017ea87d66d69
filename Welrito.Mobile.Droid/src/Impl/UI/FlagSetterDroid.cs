/*
 * Toggles full-screen mode by adding or clearing the Fullscreen window flag on the activity that
 * CrossCurrentActivity reports as current.
 */
using Android.Views;
using Plugin.CurrentActivity;
using Welrito.Mobile.Interfaces.UI.Platform;

namespace Welrito.Mobile.Droid.Impl.UI
{
  public class FlagSetterDroid : IFlagSetter
  {
      public void AddFullScreenFlag()
      {
          CrossCurrentActivity.Current.Activity.Window.AddFlags(WindowManagerFlags.Fullscreen);
      }

      public void ClearFullScreenFlag()
      {
          CrossCurrentActivity.Current.Activity.Window.ClearFlags(WindowManagerFlags.Fullscreen);
      }
  }
}
