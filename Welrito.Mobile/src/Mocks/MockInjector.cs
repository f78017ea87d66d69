/*
 * Provides a static InjectMocks entry point whose body does nothing when called.
 */
using Welrito.Mobile.Auth;
using Xamarin.Forms;

namespace Welrito.Mobile.Mocks
{
    public static class MockInjector
    {
        public static void InjectMocks()
        {
        }
    }
}
