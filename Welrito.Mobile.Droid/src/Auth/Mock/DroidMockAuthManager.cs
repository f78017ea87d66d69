/*
 * Overrides the mock auth manager's hostname with a fixed value for Android.
 */
using Welrito.Mobile.Mocks;

namespace Welrito.Mobile.Droid.Auth.Mock
{
  public class DroidMockAuthManager : MockAuthManager
  {
    protected override string Hostname { get { return "10.0.2.2"; } }
  }
}
