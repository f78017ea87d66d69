/*
 * Validates the shared Email and asks the base class to send the passwordless code. IsInvalidEmail
 * is the only error state: it is set when the address fails the local check and also when the
 * server refuses it. The guest command looks up the current identity. With none, it restarts at
 * InitialPage as a new navigation stack; otherwise the onboarding navigator picks the next page.
 */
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
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.PWLess
{
    /// <summary>
    /// Sign-up with an e-mail code: checks the address, has the code sent and opens
    /// CheckYourEmailPage; also Facebook / Apple sign-in, or going on as a guest.
    /// </summary>
    public class PWLessSignUpPageViewModel : PWLessViewModelBase
    {
        private bool _isInvalidEmail;
        private ICommand _signUpCommand;
        private ICommand _continueAsGuestCommand;

        public PWLessSignUpPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
            IWebRequestManager webRequestManager, IOnboardingNavigator onboardingNavigator,
            IEnvironmentProvider environmentProvider) : base(navigationService, pageDialogService, deviceService,
            behaviorTracker, authManager, mobileStorageFactory, mainThreadService, webRequestManager,
            onboardingNavigator, environmentProvider, LogManager.GetCurrentClassLogger())
        {
        }

        public bool IsInvalidEmail
        {
            get => _isInvalidEmail;
            set => SetProperty(ref _isInvalidEmail, value);
        }

        public ICommand SignUpCommand => _signUpCommand ??= new BusinessAwareDelegateCommand(this,
            GetCommandName(nameof(SignUpCommand)), SignUpAsync);

        /// <summary>
        /// A guest keeps (or, without any identity yet, gets from InitialPage) the anonymous account
        /// and goes where OnboardingNavigator sends it.
        /// </summary>
        public ICommand ContinueAsGuestCommand => _continueAsGuestCommand ??= new BusinessAwareDelegateCommand(this,
            GetCommandName(nameof(ContinueAsGuestCommand)), async () =>
            {
                // The lookup runs on every press of the command; nothing about the identity is
                // kept on this view model.
                var identityInfo = await AuthManager.GetIdentityInfoAsync(UncachedRequestsCancellationToken).ConfigureAwait(false);
                if (identityInfo == null)
                {
                    // The leading slash makes Prism replace the navigation stack with
                    // NavigationPage/InitialPage instead of pushing onto the current one.
                    await NavigateAsync("/NavigationPage/InitialPage").ConfigureAwait(false);
                    return;
                }

                await OnboardingNavigator.NavigateToFinalOnboardingAsync(this).ConfigureAwait(false);
            });

        private async Task SignUpAsync()
        {
            // The local check runs before any request, so an address that fails it never reaches
            // the server.
            IsInvalidEmail = !EmailValidator.IsValidEmail(Email);
            if (IsInvalidEmail)
            {
                return;
            }

            // A request failure makes SendCodeAndContinueAsync return true, so only a refusal by
            // the server marks the address invalid here. Such a failure is shown by the default
            // handlers instead.
            IsInvalidEmail = !await SendCodeAndContinueAsync().ConfigureAwait(false);
        }
    }
}
