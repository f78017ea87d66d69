/*
 * Takes the AppleAuthData that the sign-in flow passed during navigation and shows the newsletter
 * choice only when that data asks for it. Either Finish command stores the choice, completes the
 * Apple sign-in through the auth manager and hands off to the onboarding navigator. Initialize
 * must run before a Finish command, because FinishAsync does nothing without the auth data.
 * Cancellation is swallowed silently, and any other failure becomes a localized error through
 * HandleError.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Auth.Apple;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    /// <summary>
    /// Finishes a first Apple sign-in with the user's newsletter choice.
    /// </summary>
    public class AppleLoginPageViewModel : PrismViewModelBase, IInitialize
    {
        /// <summary>
        /// PWLessViewModelBase puts the AppleAuthData under this key when it opens this page; the
        /// key's value is the constant's own name.
        /// </summary>
        public const string AppleAuthDataNavParamKey = nameof(AppleAuthDataNavParamKey);

        private readonly IOnboardingNavigator _onboardingNavigator;
        private AppleAuthData _appleAuthData;
        private bool _isNewsletterStackLayoutVisible;
        private ICommand _finishWithNewsLetterCommand;
        private ICommand _finishWithoutNewsLetterCommand;

        public AppleLoginPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
            IOnboardingNavigator onboardingNavigator, IEnvironmentProvider environmentProvider) : base(navigationService,
            pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService,
            LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _onboardingNavigator = onboardingNavigator;
        }

        public bool IsNewsletterStackLayoutVisible
        {
            get => _isNewsletterStackLayoutVisible;
            set => SetProperty(ref _isNewsletterStackLayoutVisible, value);
        }

        public ICommand FinishWithNewsLetterCommand => _finishWithNewsLetterCommand ??= new BusinessAwareDelegateCommand(this,
            GetCommandName(nameof(FinishWithNewsLetterCommand)), () => FinishAsync(true));

        public ICommand FinishWithoutNewsLetterCommand => _finishWithoutNewsLetterCommand ??= new BusinessAwareDelegateCommand(this,
            GetCommandName(nameof(FinishWithoutNewsLetterCommand)), () => FinishAsync(false));

        public void Initialize(INavigationParameters parameters)
        {
            // When the key is missing, TryGetValue leaves the field at null. That hides the
            // newsletter layout and turns both Finish commands into no-ops.
            parameters.TryGetValue(AppleAuthDataNavParamKey, out _appleAuthData);
            IsNewsletterStackLayoutVisible = _appleAuthData?.RequestNewsletterAndTerms == true;
        }

        private async Task FinishAsync(bool hasNewsletter)
        {
            if (_appleAuthData == null)
            {
                return;
            }

            try
            {
                // The choice is written onto the auth data before finishing, so
                // FinishAppleAuthAsync receives it along with the rest of the sign-in data.
                _appleAuthData.HasNewsletter = hasNewsletter;
                await AuthManager.FinishAppleAuthAsync(_appleAuthData, UncachedRequestsCancellationToken).ConfigureAwait(false);
                // Navigation only follows a completed sign-in; if finishing throws, the user stays
                // on this page and sees the error.
                await _onboardingNavigator.NavigateToFinalOnboardingAsync(this).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                HandleError(ResxHelper.Localize("AppleLoginViewModelFinishAppleLoginFailedErrorMessage"), "finishing the Apple sign-in failed", e);
            }
        }
    }
}
