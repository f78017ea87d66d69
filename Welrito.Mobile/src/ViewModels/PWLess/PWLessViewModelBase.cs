/*
 * Holds what the passwordless log-in and sign-up pages share: the Email field, the validator, the
 * web request manager and the onboarding navigator, which subclasses use directly.
 * SendCodeAndContinueAsync normalizes the address, asks the server for a code through an uncached
 * public request, and opens CheckYourEmailPage with that address. The Facebook and Apple commands
 * start the provider sign-in through the auth manager. They then either open a page that collects
 * the missing consent or e-mail, or go straight to the final onboarding step. Both provider paths
 * swallow cancellation and report other failures through HandleError.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.Onboarding;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.PWLess
{
    /// <summary>
    /// What the passwordless log-in and sign-up pages share: the e-mail address, sending the code
    /// and going on to CheckYourEmailPage, and signing in with Facebook or Apple.
    /// </summary>
    public abstract class PWLessViewModelBase : PrismViewModelBase
    {
        protected readonly IWebRequestManager WebRequestManager;
        protected readonly IOnboardingNavigator OnboardingNavigator;
        /// <summary>
        /// Used by both subclasses for their local format checks; the base class itself never calls
        /// it.
        /// </summary>
        protected readonly EmailValidator EmailValidator = new EmailValidator();

        private string _email;
        private ICommand _signUpWithFacebookCommand;
        private ICommand _signUpWithAppleCommand;

        protected PWLessViewModelBase(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
            IWebRequestManager webRequestManager, IOnboardingNavigator onboardingNavigator,
            IEnvironmentProvider environmentProvider, Logger logger) : base(navigationService, pageDialogService,
            deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, logger,
            environmentProvider)
        {
            WebRequestManager = webRequestManager;
            OnboardingNavigator = onboardingNavigator;
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public ICommand SignUpWithFacebookCommand => _signUpWithFacebookCommand ??= new BusinessAwareDelegateCommand(this,
            GetCommandName(nameof(SignUpWithFacebookCommand)), SignUpWithFacebookAsync);

        public ICommand SignUpWithAppleCommand => _signUpWithAppleCommand ??= new BusinessAwareDelegateCommand(this,
            GetCommandName(nameof(SignUpWithAppleCommand)), SignUpWithAppleAsync);

        /// <summary>
        /// Sends a code to the address and opens CheckYourEmailPage with it. Returns false when the
        /// server refuses the address; request failures show the default error.
        /// </summary>
        protected async Task<bool> SendCodeAndContinueAsync()
        {
            var normalizedEmail = Email.ToLowerInvariant().Trim();

            // The default failure handlers are given the generic error key and a log message
            // naming the address. The unwrapped Value is the server's BoolHolder, or null when the
            // fetch produced none.
            var result = (await WebRequestManager
                    .PublicFetchUncached<BoolHolder>(this, (client, ct) => client.SendNewPasswordlessCodeAsync(normalizedEmail, ct))
                    .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage",
                        $"Failed to Send Code To User: {normalizedEmail}")
                    .FetchAsync()
                    .ConfigureAwait(false))
                .Value;

            // No result means the failure was already reported by the default handlers. Returning
            // true keeps the caller from adding its own refusal message on top.
            if (result == null)
            {
                return true;
            }

            // A false answer from the server is the only case that returns false, and it skips
            // navigation.
            if (!result.Value)
            {
                return false;
            }

            // The page receives the normalized address, not the raw Email text.
            await NavigateAsync("CheckYourEmailPage", new NavigationParameters
            {
                {CheckYourEmailPageViewModel.CheckYourEmailPageEmailNavParamKey, normalizedEmail}
            }).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// A returning Facebook user is signed in at once; a new one (or one without e-mail) is
        /// asked for the e-mail and newsletter consent on FacebookLoginPage first.
        /// </summary>
        private async Task SignUpWithFacebookAsync()
        {
            try
            {
                // A null result ends the command silently, with no navigation and no error.
                var facebookAuthData = await AuthManager.StartFacebookAuthAsync(UncachedRequestsCancellationToken).ConfigureAwait(false);
                if (facebookAuthData == null)
                {
                    return;
                }

                // Either flag sends the user to FacebookLoginPage, which finishes the sign-in
                // itself after collecting the data. Returning here keeps the sign-in from being
                // finished twice.
                if (facebookAuthData.RequestEmail || facebookAuthData.RequestNewsletterAndTerms)
                {
                    await NavigateAsync("FacebookLoginPage", new NavigationParameters
                    {
                        {FacebookLoginPageViewModel.FacebookAuthDataNavParamKey, facebookAuthData}
                    }).ConfigureAwait(false);
                    return;
                }

                // With nothing to ask, the sign-in is finished here with the data as returned.
                // Navigation only follows a finish that did not throw.
                await AuthManager.FinishFacebookAuthAsync(facebookAuthData, UncachedRequestsCancellationToken).ConfigureAwait(false);
                await OnboardingNavigator.NavigateToFinalOnboardingAsync(this).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                HandleError(ResxHelper.Localize("InitialViewModelFacebookLoginFailedErrorMessage"), "Facebook sign-in failed", e);
            }
        }

        /// <summary>
        /// Apple sign-in; where it is not supported (Android) no account comes back and nothing
        /// happens. A first sign-in asks for newsletter consent on AppleLoginPage.
        /// </summary>
        private async Task SignUpWithAppleAsync()
        {
            try
            {
                var appleAuthData = await AuthManager.StartAppleAuthAsync(UncachedRequestsCancellationToken).ConfigureAwait(false);
                if (appleAuthData == null)
                {
                    return;
                }

                // Only the newsletter flag is checked for Apple; unlike Facebook, there is no
                // e-mail step.
                if (appleAuthData.RequestNewsletterAndTerms)
                {
                    await NavigateAsync("AppleLoginPage", new NavigationParameters
                    {
                        {AppleLoginPageViewModel.AppleAuthDataNavParamKey, appleAuthData}
                    }).ConfigureAwait(false);
                    return;
                }

                await OnboardingNavigator.NavigateToFinalOnboardingAsync(this).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                HandleError(ResxHelper.Localize("InitialViewModelAppleLoginFailedErrorMessage"), "Apple sign-in failed", e);
            }
        }
    }
}
