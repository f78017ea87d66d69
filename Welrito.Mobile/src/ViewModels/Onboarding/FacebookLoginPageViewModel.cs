/*
 * Receives the FacebookAuthData from navigation and uses its two request flags to decide whether
 * the page asks for an e-mail address, the newsletter choice, or both. Each change of Email
 * re-runs the validator, and the Finish commands refuse to go on while a required address is
 * invalid. On finish, the newsletter choice is written onto the auth data, along with the trimmed
 * address when one is required. The auth manager then completes the Facebook sign-in and the
 * onboarding navigator takes over. Cancellation ends quietly, and any other failure is shown as a
 * localized error.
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
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    /// <summary>
    /// Finishes a Facebook sign-in that needs user input: the e-mail address when Facebook gave
    /// none, and the newsletter consent of a new user.
    /// </summary>
    public class FacebookLoginPageViewModel : PrismViewModelBase, IInitialize
    {
        /// <summary>
        /// PWLessViewModelBase stores the FacebookAuthData under this key when it opens this page.
        /// </summary>
        public const string FacebookAuthDataNavParamKey = nameof(FacebookAuthDataNavParamKey);

        private readonly IOnboardingNavigator _onboardingNavigator;
        private readonly EmailValidator _emailValidator = new EmailValidator();
        private FacebookAuthData _facebookAuthData;
        private string _email;
        private bool _validEmail;
        private bool _isEmailRequired;
        private bool _isNewsletterStackLayoutVisible;
        private ICommand _finishWithNewsLetterCommand;
        private ICommand _finishWithoutNewsLetterCommand;

        public FacebookLoginPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
            IOnboardingNavigator onboardingNavigator, IEnvironmentProvider environmentProvider) : base(navigationService,
            pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService,
            LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _onboardingNavigator = onboardingNavigator;
        }

        public string Email
        {
            get => _email;
            set
            {
                // Validation runs only when the value really changes, since SetProperty returns
                // false for an equal value. ValidEmail therefore stays false until the first edit.
                if (SetProperty(ref _email, value))
                {
                    ValidEmail = _emailValidator.IsValidEmail(value);
                }
            }
        }

        public bool ValidEmail
        {
            get => _validEmail;
            set => SetProperty(ref _validEmail, value);
        }

        public bool IsEmailRequired
        {
            get => _isEmailRequired;
            set => SetProperty(ref _isEmailRequired, value);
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
            parameters.TryGetValue(FacebookAuthDataNavParamKey, out _facebookAuthData);
            // A missing parameter leaves the auth data null, so both flags become false and
            // FinishAsync returns at once.
            IsEmailRequired = _facebookAuthData?.RequestEmail == true;
            IsNewsletterStackLayoutVisible = _facebookAuthData?.RequestNewsletterAndTerms == true;
        }

        private async Task FinishAsync(bool hasNewsletter)
        {
            // The e-mail step comes first: without a valid address the sign-in can't finish.
            if (_facebookAuthData == null || IsEmailRequired && !ValidEmail)
            {
                return;
            }

            try
            {
                _facebookAuthData.HasNewsletter = hasNewsletter;
                if (IsEmailRequired)
                {
                    // The address is trimmed but not lower-cased; when no e-mail was asked for,
                    // CustomEmail is left untouched.
                    _facebookAuthData.CustomEmail = Email.Trim();
                }

                // Both values set above must be on the auth data before this call, which completes
                // the sign-in with them.
                await AuthManager.FinishFacebookAuthAsync(_facebookAuthData, UncachedRequestsCancellationToken).ConfigureAwait(false);
                await _onboardingNavigator.NavigateToFinalOnboardingAsync(this).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                // A failure leaves the page open with the entered address still in place, so the
                // user can press Finish again.
                HandleError(ResxHelper.Localize("FacebookLoginViewModelFinishFacebookLoginFailedErrorMessage"), "finishing the Facebook sign-in failed", e);
            }
        }
    }
}
