/*
 * Supplies the initial onboarding navigation target after initialization; the enum holds the two
 * onboarding branches.
 */
using Welrito.Mobile.Interfaces.InitializeRequiredServices;

namespace Welrito.Mobile.SplitTest.OnboardingSplitTest
{
    public interface IOnboardingSplitTestManager : IHasInitialize, IEnsureInitialized
    {
        string InitialPageNavTarget { get; }
    }

    public enum OnboardingSplitTest1
    {
        OldOnboarding,
        NewOnboarding
    }
}
