/*
 * Closes the app by calling FinishAffinity on the main activity, which finishes it and the
 * activities below it in its task.
 */
using Welrito.Mobile.Helper.Navigation;

namespace Welrito.Mobile.Droid.Helper.Navigation
{
  public class ApplicationCloserDroid : IApplicationCloser
  {
	  public void CloseApplication()
	  {
	    var activity = MainActivity.Activity;
	    activity.FinishAffinity();
	  }
  }
}
