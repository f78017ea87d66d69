using System.Threading;
using Welrito.Mobile.Auth;
using Welrito.Tests.RestClient;
using Xunit;

namespace Welrito.Tests.SignIn
{
    /// <summary>Apple sign-in on Android (the program as the host runs it, in this process): Apple sign-in is not offered.</summary>
    [Collection("In-process app")]
    public class AppleSignInTests : IClassFixture<BackendFixture>
    {
        public AppleSignInTests(BackendFixture backend)
        {
        }

        [Fact]
        public void AndroidOffersNoAppleSignInAndItBringsNoAccount()
        {
            var screen = InProcessApp.Open("PWLessSignUpPage", "== PWLessSignUpPage");
            Assert.Contains("[Login via Facebook]", screen);
            Assert.DoesNotContain("Apple", screen);
            Assert.Null(Mobile.App.ResolvePrismService<IAuthManager>().StartAppleAuthAsync(CancellationToken.None).GetAwaiter().GetResult());
        }
    }
}
