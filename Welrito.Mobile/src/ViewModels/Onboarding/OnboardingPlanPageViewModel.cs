/*
 * On the plan page of onboarding, the continue action asks the onboarding navigator where to go
 * next and navigates there. The navigator receives this view model and returns both the path and
 * the parameters, so this class does not decide the destination.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class OnboardingPlanPageViewModel : OnboardingViewModelBase
    {
        private readonly IOnboardingNavigator _onboardingNavigator;

        public OnboardingPlanPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, IOnboardingNavigator onboardingNavigator, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            // Kept to resolve the subscription destination each time the user continues.
            _onboardingNavigator = onboardingNavigator;
        }

        /// <inheritdoc/>
        protected override async Task ContinueAsync()
        {
            // Act: Proceed with the navigation
            (var navigationPath, var parameters) = await _onboardingNavigator.GetNavigationPathToSubscriptionPageAsync(this).ConfigureAwait(false);
            // The parameters from the navigator are forwarded unchanged with its path.
            await NavigateAsync(navigationPath, parameters).ConfigureAwait(false);
        }
    }
}
