/*
 * On the final question page of onboarding, continuing marks onboarding as done, asks for push
 * notification permission, records the resulting permission status as a user property and moves to
 * the plan page.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.PushNotifications;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class OnboardingNotificationPageViewModel : OnboardingViewModelBase
    {
        private readonly IOnboardingNavigator _onboardingNavigator;
        private readonly IPushNotificationManager _pushNotificationManager;

        public OnboardingNotificationPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, IOnboardingNavigator onboardingNavigator, IPushNotificationManager pushNotificationManager, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _onboardingNavigator = onboardingNavigator;
            _pushNotificationManager = pushNotificationManager;
        }

        /// <inheritdoc/>
        protected async override Task ContinueAsync()
        {
            // Onboarding is marked done before the permission request, so it stays marked even if
            // the request, the status query or the navigation throws.
            _onboardingNavigator.SetOnboardingDone();
            // Because of ConfigureAwait(false), the remaining steps can resume off the calling
            // thread.
            await _pushNotificationManager.RequestAndRegisterAsync(false).ConfigureAwait(false);
            // The status is queried after the request, so it reflects the user's answer to the
            // prompt.
            var permissionStatus = await _pushNotificationManager.GetPermissionStatusAsync().ConfigureAwait(false);
            // Stored as the status's ToString() text.
            BehaviorTracker.SetUserProperty("NotificationStatus", permissionStatus.ToString());
            await NavigateAsync("OnboardingPlanPage");
        }
    }
}
