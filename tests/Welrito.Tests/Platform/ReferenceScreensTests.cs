using Xunit;

namespace Welrito.Tests.Platform
{
    /// <summary>The developer reference screens through the program's own start (the in-process app): the reference page opens its screens.</summary>
    [Collection("In-process app")]
    public class ReferenceScreensTests : IClassFixture<RestClient.BackendFixture>
    {
        public ReferenceScreensTests(RestClient.BackendFixture backend)
        {
        }

        [Theory]
        [InlineData("Buttons", "== ReferenceButtonPage")]
        [InlineData("Playtime Diagram", "== ReferencePlaytimeDiagramPage")]
        public void ReferencePageOpensItsScreens(string button, string screen)
        {
            InProcessApp.Open("ReferencePage", "== ReferencePage");
            InProcessApp.Screen.Tap(button);
            InProcessApp.WaitFor(screen, 15_000);
        }

    }
}
