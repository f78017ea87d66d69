using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.Views;

namespace Welrito.Mobile.Helper.OnBoardingHelpers
{
    public interface IOnboardingNavigator
    {
        /// <summary>
        /// Returns a path and its parameters for the caller to navigate with.
        /// NavigateToFinalOnboardingAsync is the only member that navigates by itself.
        /// </summary>
        Task<(string Path, INavigationParameters NavigationParameters)> GetNavigationPathToInstrumentAsync(IHasUiHandlers handlers, bool isFromSettings);
        Task<(string Path, INavigationParameters NavigationParameters)> GetNavigationPathToSubscriptionPageAsync(
            IHasUiHandlers handlers);
        /// <summary>
        /// Check if settings view is shown, if not navigate to settings and then view final onboarding, otherwise show final onboarding
        /// </summary>
        Task NavigateToFinalOnboardingAsync(PrismViewModelBase viewModel);
        /// <summary>
        /// isAfterAppStart defaults to false, so callers that omit it are treated as not coming
        /// from app start.
        /// </summary>
        Task<(string Path, INavigationParameters NavigationParameters)> GetNavigationPathToFinalOnboardingAsync(IHasUiHandlers viewModel, bool isAfterAppStart = false);
        void SetOnboardingDone();
    }
}
