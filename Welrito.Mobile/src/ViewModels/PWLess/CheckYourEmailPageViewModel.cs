/*
 * Runs the passwordless sign-in step where the user types a four-digit code sent to their email.
 * OnNavigatedTo takes the email from the navigation parameters, and the four digit properties are
 * bound one per field and joined by CodeStr. LoginAsync sends the email and code to the backend,
 * stores the returned configuration and user, sets the tracking user, saves the tokens, and then
 * moves on to the final onboarding page. ResendCodeAsync asks the backend for a new code. Failures
 * go through the HandleError override, which sets InvalidCodeError and clears the digits;
 * LoginAsync checks that flag after its request.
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
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.PWLess
{

    public class CheckYourEmailPageViewModel : PrismViewModelBase, INavigatedAware
    {
        /// <summary>
        /// Set to false by LoginAsync when the digits don't parse as a number; nothing here sets it
        /// back to true, and unlike the other properties it raises no change notification.
        /// </summary>
        public bool CodeValid { get; set; } = true;
        /// <summary>
        /// Its value is its own name, through nameof; OnNavigatedTo reads the email under this key.
        /// </summary>
        public const string CheckYourEmailPageEmailNavParamKey = nameof(CheckYourEmailPageEmailNavParamKey);

        private readonly IWebRequestManager _webRequestManager;
        private readonly IIdentityInfoHandler _identityInfoHandler;
        private readonly IOnboardingNavigator _onboardingNavigator;
        private ICommand _loginCommand;

        /// <summary>
        /// Created on first access and then reused; the name passed comes from GetCommandName.
        /// </summary>
        public ICommand OnLoginCommand => _loginCommand ??= new BusinessAwareDelegateCommand(this,
         GetCommandName(nameof(OnLoginCommand)), LoginAsync);

        private ICommand _resendCommand;

        public ICommand OnResendCommand => _resendCommand ??= new BusinessAwareDelegateCommand(this,
            GetCommandName(nameof(OnResendCommand)), ResendCodeAsync);

        private string _firstDigit;

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public string FirstDigit
        {
            get => _firstDigit;
            set => SetProperty(ref _firstDigit, value);
        }

        private string _secondDigit;

        public string SecondDigit
        {
            get => _secondDigit;
            set => SetProperty(ref _secondDigit, value);
        }
        private string _thirdDigit;

        public string ThirdDigit
        {
            get => _thirdDigit;
            set => SetProperty(ref _thirdDigit, value);
        }

        private string _fourthDigit;
        private string _email;
        private bool _invalidCodeError;

        public string FourthDigit
        {
            get => _fourthDigit;
            set => SetProperty(ref _fourthDigit, value);
        }

        public bool InvalidCodeError
        {
            get => _invalidCodeError;
            set => SetProperty(ref _invalidCodeError, value);
        }

        /// <summary>
        /// Concatenating null with a string gives an empty string, so blank fields add nothing:
        /// "1", " 2 ", "3" and null give "123".
        /// </summary>
        public string CodeStr => FirstDigit?.Trim() + _secondDigit?.Trim() + ThirdDigit?.Trim() + FourthDigit?.Trim();

        public CheckYourEmailPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
            IWebRequestManager webRequestManager, IIdentityInfoHandler identityInfoHandler,
            IOnboardingNavigator onboardingNavigator, IEnvironmentProvider environmentProvider) : base(navigationService,
            pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService,
            LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _webRequestManager = webRequestManager;
            _identityInfoHandler = identityInfoHandler;
            _onboardingNavigator = onboardingNavigator;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // If the key is missing, Email keeps its current value, which may still be null.
            if (parameters.TryGetValue(CheckYourEmailPageEmailNavParamKey, out string email))
            {
                Email = email;
            }
        }

        /// <summary>
        /// Ignores the messages, exception and callback. It only flags the error and clears all
        /// four digits so the user enters the code again.
        /// </summary>
        public override void HandleError(string errorMessageForUi, string errorMessageForDev,
            Exception ex, Action callback, bool cancelButtonVisible = false)
        {
            InvalidCodeError = true;
            FirstDigit = string.Empty;
            SecondDigit = string.Empty;
            ThirdDigit = string.Empty;
            FourthDigit = string.Empty;
        }

        private async Task ResendCodeAsync()
        {
            try
            {
                // Lowercased and trimmed before sending; a null Email stays null here.
                var normalizedEmail = Email?.ToLowerInvariant().Trim();

                var result = (await _webRequestManager
                        .PublicFetchUncached<BoolHolder>(this, (client, ct) => client.SendNewPasswordlessCodeAsync(normalizedEmail, ct))
                        .WithDefaultFailureHandlers(this, ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                            $"Failed to Send Code To User: {Email}")
                        .FetchAsync())
                    .GetOrThrow();

                // A false result means the backend did not send a code. The exception passed says
                // the email is unknown, and it goes through HandleError like any other failure.
                if (!result.Value)
                {
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), $"Failed to Send Code To User: {Email}", new Exception("The email is unknown by the backend"), null);
                }
            }
            catch (Exception e)
            {
                // A failed fetch is rethrown by GetOrThrow and ends up here as well.
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), $"Failed to Send Code To User: {Email}", e, null);
            }
        }

        private async Task LoginAsync()
        {
            try
            {
                // Cleared first, so a flag left from an earlier attempt can't trigger the check
                // after the fetch.
                InvalidCodeError = false;

                // The code must parse as a short, so an empty or non-numeric entry stops here
                // before any request is made; four digits, at most 9999, fit the range.
                if (!short.TryParse(CodeStr, out short code))
                {
                    CodeValid = false;
                    InvalidCodeError = false;
                    return;
                }
                

                var loginResponseResult = await _webRequestManager
                    .PublicFetchUncached<PasswordlessAuthResult>(this, (client, ct) => client.LoginPasswordlessAsync(Email, code.ToString(), ct))
                    .WithDefaultFailureHandlers(this, ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"))
                    .FetchAsync();

                // HandleError sets this flag, so if it turned true during the fetch the failure
                // has already been dealt with and the method returns before GetOrThrow.
                if (InvalidCodeError) return;

                var loginResponse = loginResponseResult.GetOrThrow();

                // Configuration and user are stored first, and the user is then read back from the
                // same response for tracking and identity.
                await App.SetConfigurationAndUserResponseAsync(loginResponse.ConfigurationAndUser, true);

                var user = loginResponse.ConfigurationAndUser.User;

                await BehaviorTracker.SetUserAsync(user);

                var identityInfo = new IdentityInfo
                {
                    IsError = false,
                    Username = user.Email,
                    UserInfo = UserInfo.FromUser(user),
                    PasswordlessAuthToken = new PasswordlessAuthToken
                    {
                        Jwt = loginResponse.Jwt,
                        JwtExpiration = (loginResponse.JwtExpiration ?? throw new NullReferenceException("no jwt expiration was given in response")).UtcDateTime,
                        PasswordlessRefreshToken = loginResponse.PasswordlessRefreshToken
                    },
                };

                // Saved before navigation, so a failure here stops the user from going on to the
                // next page.
                await _identityInfoHandler.PersistAsync(identityInfo);

                await _onboardingNavigator.NavigateToFinalOnboardingAsync(this);
            }
            catch (Exception e)
            {
                // Unlike HandleError, this path leaves the typed digits in place and shows a
                // dialog as well as setting the flag.
                Logger.Error(e, "login failed");

                InvalidCodeError = true;
                ShowErrorDialog(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"));
            }
        }
    }
}
