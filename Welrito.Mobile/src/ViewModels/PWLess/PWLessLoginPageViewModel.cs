/*
 * Checks the shared Email field in two steps, empty and then malformed, each with its own
 * localized message. Only after both pass does it ask the base class to send the passwordless code
 * and move on. ErrorMessage and IsError form the page's single error slot: ShowError fills both,
 * and passing the checks clears IsError before the request. A false result from the base class
 * gets its own "no account" message.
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
    /// Log-in with an e-mail code: checks the address, has the code sent and opens
    /// CheckYourEmailPage; also Facebook / Apple sign-in and the way to the sign-up page.
    /// </summary>
    public class PWLessLoginPageViewModel : PWLessViewModelBase
    {
        private string _errorMessage;
        private bool _isError;
        private ICommand _onLoginCommand;
        private ICommand _signUpCommand;

        public PWLessLoginPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
            IWebRequestManager webRequestManager, IOnboardingNavigator onboardingNavigator,
            IEnvironmentProvider environmentProvider) : base(navigationService, pageDialogService, deviceService,
            behaviorTracker, authManager, mobileStorageFactory, mainThreadService, webRequestManager,
            onboardingNavigator, environmentProvider, LogManager.GetCurrentClassLogger())
        {
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        public bool IsError
        {
            get => _isError;
            set => SetProperty(ref _isError, value);
        }

        public ICommand OnLoginCommand => _onLoginCommand ??= new BusinessAwareDelegateCommand(this,
            GetCommandName(nameof(OnLoginCommand)), LoginAsync);

        public ICommand SignUpCommand => _signUpCommand ??= new BusinessAwareDelegateCommand(this,
            GetCommandName(nameof(SignUpCommand)), () => NavigateAsync("PWLessSignUpPage"));

        private async Task LoginAsync()
        {
            // The empty check comes first, so a blank field gets the "required" message rather
            // than the format one.
            if (string.IsNullOrWhiteSpace(Email))
            {
                ShowError("EmailRequiredErrorMessage");
                return;
            }

            if (!EmailValidator.IsValidEmail(Email))
            {
                ShowError("PWLessLoginPageValidEmail");
                return;
            }

            // Cleared before the request so an old message doesn't stay up while the code is sent.
            // Request failures are reported by the base class's default handlers, not here.
            IsError = false;

            if (!await SendCodeAndContinueAsync().ConfigureAwait(false))
            {
                ShowError("PWLessLoginPageNotAccount");
            }
        }

        /// <summary>
        /// Takes a resource key rather than text, so every message shown on this page goes through
        /// localization.
        /// </summary>
        private void ShowError(string resourceKey)
        {
            ErrorMessage = ResxHelper.Localize(resourceKey);
            IsError = true;
        }
    }
}
