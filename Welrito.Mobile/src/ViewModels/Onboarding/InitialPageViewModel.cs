/*
 * Shows the intro video and signs the device in as an anonymous user, then moves the user into
 * onboarding or to passwordless login. Initialize starts the silent anonymous login and keeps its
 * task in _userCreationTask. It also preloads instruments and purchases and sets the page title
 * from the preconfigured instrument group. When the user continues, the gather-info command awaits
 * that same task and retries once with busy handling if the silent login failed. It then asks the
 * onboarding navigator where to go. A successful login persists the identity, updates the app
 * configuration and tells the behavior tracker who the user is.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Api;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Purchases;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.TaltatraVideoPlayer;
using Welrito.Mobile.ViewModels._Helper.InstrumentsFetcher;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class InitialPageViewModel : PrismViewModelBase, IInitialize
    {
        private readonly IOnboardingNavigator _onboardingNavigator;
        private readonly IUserInstrumentsFetcher _userInstrumentsFetcher;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        private readonly IIdentityInfoHandler _identityInfoHandler;
        private readonly IWebRequestManager _webRequestManager;
        private readonly IPurchaseManager _purchaseManager;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly ITimeZoneProvider _timeZoneProvider;
        private readonly IAdTrackingPermissionManager _adTrackingPermissionManager;

        /// <summary>
        /// Holds the login started in Initialize, so the continue command can await the result
        /// instead of logging in again. Initialize must run before that command executes, because
        /// the command awaits this task.
        /// </summary>
        private Task<bool> _userCreationTask;

        private VideoInfo _videoInfo;
        private ICommand _navigateToGatherUserInfoPageCommand;
        private ICommand _onErrorOccuredCommand;
        private ICommand _loginCommand;

        public VideoInfo VideoInfo
        {
            get => _videoInfo;
            set => SetProperty(ref _videoInfo, value);
        }

        /// <summary>
        /// Built lazily on first access and cached, so bindings always get the same command
        /// instance.
        /// </summary>
        public ICommand NavigateToGatherUserInfoPageCommand => _navigateToGatherUserInfoPageCommand
                                                               ?? (_navigateToGatherUserInfoPageCommand =
                                                                   new BusinessAwareDelegateCommand(this,
                                                                       GetCommandName(
                                                                           nameof(NavigateToGatherUserInfoPageCommand)),
                                                                       async () =>
                                                                       {
                                                                           // The ad-tracking permission request is not awaited.
                                                                           // It starts before the login wait, so the prompt can
                                                                           // appear while the login completes.
                                                                           _adTrackingPermissionManager
                                                                               .RequestPermissionFireAndForget();
                                                                           var loginSuccess =
                                                                               await _userCreationTask
                                                                                   .ConfigureAwait(false);
                                                                           // A failed silent login gets one retry with
                                                                           // isSilentLogin false, which keeps the default busy
                                                                           // handling. If that retry also fails, the command
                                                                           // stops here and does not navigate.
                                                                           if (!loginSuccess)
                                                                           {
                                                                               var nextLogin =
                                                                                   await LoginAnonymouslyAsync(
                                                                                       false
                                                                                   ).ConfigureAwait(false);

                                                                               if (!nextLogin) return;
                                                                           }

                                                                           // Subscription state is preloaded without awaiting.
                                                                           // It is started only after a successful login, so
                                                                           // the preload runs for the signed-in anonymous user.
                                                                           _subscriptionsStateManager
                                                                               .PreloadAsync();
                                                                           // The navigator works out the target page and its
                                                                           // parameters for the current instrument. The command
                                                                           // then passes both straight to NavigateAsync.
                                                                           var (path, parameters) =
                                                                               await _onboardingNavigator
                                                                                   .GetNavigationPathToInstrumentAsync(
                                                                                       this, false)
                                                                                   .ConfigureAwait(false);
                                                                           await NavigateAsync(path, parameters)
                                                                               .ConfigureAwait(false);
                                                                       }));

        /// <summary>
        /// Receives exceptions raised by the video player and only logs them. Playback errors
        /// therefore never interrupt onboarding.
        /// </summary>
        public ICommand OnErrorOccuredCommand => _onErrorOccuredCommand
                                                 ?? (_onErrorOccuredCommand = new TrackableDelegateCommand<Exception>(
                                                     this, GetCommandName(nameof(OnErrorOccuredCommand)),
                                                     exception =>
                                                     {
                                                         Logger.Error(exception,
                                                             "Error reported by video player");
                                                     }));

        public ICommand LoginCommand => _loginCommand
                                        ?? (_loginCommand = new BusinessAwareDelegateCommand(this,
                                               GetCommandName(nameof(LoginCommand)),
                                               () =>
                                               {
                                                   // Sends users who already have an account to
                                                   // passwordless login. It skips the anonymous-login
                                                   // result entirely, but still triggers the same
                                                   // permission request as the other path.
                                                   _adTrackingPermissionManager.RequestPermissionFireAndForget();
                                                   return NavigateAsync("PWLessLoginPage");
                                               }));

        public InitialPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory, IOnboardingNavigator onboardingNavigator,
            IMainThreadService mainThreadService, IUserInstrumentsFetcher userInstrumentsFetcher,
            ISubscriptionsStateManager subscriptionsStateManager, IIdentityInfoHandler identityInfoHandler,
            IWebRequestManager webRequestManager,
            IPurchaseManager purchaseManager, ICurrentInstrumentHelper currentInstrumentHelper,
            ITimeZoneProvider timeZoneProvider, IAdTrackingPermissionManager adTrackingPermissionManager,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService,
                deviceService, behaviorTracker, authManager, mobileStorageFactory,
                mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _onboardingNavigator = onboardingNavigator;
            _userInstrumentsFetcher = userInstrumentsFetcher;
            _subscriptionsStateManager = subscriptionsStateManager;
            _identityInfoHandler = identityInfoHandler;
            _webRequestManager = webRequestManager;
            _purchaseManager = purchaseManager;
            _currentInstrumentHelper = currentInstrumentHelper;
            _timeZoneProvider = timeZoneProvider;
            _adTrackingPermissionManager = adTrackingPermissionManager;
        }

        /// <summary>
        /// Sets up the looping, muted-state-unchanged intro video from a local file. It then starts
        /// the background work whose results the commands depend on later.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            // The title is resolved first, so it is set even if a later step throws.
            InitializeTitle();

            var videoUri = VideoHelper.GetVideoLocally("AppIntroVideo.mp4");

            VideoInfo = new VideoInfo(videoUri, false, AspectRatio.Fill,
                true, VideoRepeatMode.On, false, null, null);

            // Started without awaiting. The resulting task is observed later by
            // NavigateToGatherUserInfoPageCommand, and the two preloads run alongside it.
            _userCreationTask = LoginAnonymouslyAsync(true);
            _userInstrumentsFetcher.Preload();
            _purchaseManager.PreloadAsync();
        }

        /// <summary>
        /// Returning a completed task makes back navigation from this first page do nothing.
        /// </summary>
        protected override Task DefaultGoBackAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns true only after the anonymous user is created or fetched, the identity is
        /// persisted and the app configuration is applied. Cancellation, any exception during the
        /// request, and a null result all return false. A response without a JWT expiration throws
        /// a NullReferenceException out of this method, because that check sits outside the try
        /// block.
        /// </summary>
        private async Task<bool> LoginAnonymouslyAsync(bool isSilentLogin)
        {
            var deviceId = MobileStorageFactory.DeviceId;
            // Sent as the language of the new user, for example "de" for a German culture or "en"
            // for en-US.
            var iso639KeyLanguageCode = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            var referrer = MobileStorageFactory.LocalStorage.GetString("referrer");

            AnonymousAuthResult res;
            try
            {
                // The request is uncached, so each call reaches the server. The default failure
                // handlers use the given resource key and log message when the call fails.
                var fetchingHandler = _webRequestManager
                    .PublicFetchUncached(this,
                        (client, cancellationToken) =>
                            client.CreateOrGetAnonymousUserAsync(
                                new AnonymousUserCreationRequest(deviceId, iso639KeyLanguageCode,
                                    "<anonymous-user-creation-key>")
                                {
                                    Referrer = referrer,
                                    TimeZone = _timeZoneProvider.Local.Id
                                }, cancellationToken))
                    .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage",
                        "Something went wrong when login anonymously");

                // A silent login shows no busy indicator. The retry from the command keeps it, so
                // the user sees progress.
                if (isSilentLogin)
                {
                    fetchingHandler.RemoveDefaultBusyHandling();
                }

                var webResult = await fetchingHandler.FetchAsync().ConfigureAwait(false);
                res = webResult.Value;
            }
            catch (OperationCanceledException)
            {
                // A cancelled request counts as a failed login and is not logged.
                return false;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Something went wrong when login anonymously");
                return false;
            }

            // A fetch that completes without a value is treated as a failed login, not as an
            // exception.
            if (res == null)
            {
                Logger.Warn("Something went wrong when login anonymously.");
                return false;
            }

            var user = res.ConfigurationAndUser.User;

            // Builds the identity from the server response. The expiration offset is converted to
            // UTC, so a value of 12:00 at +02:00 is stored as 10:00 UTC.
            var identityInfoModel = new IdentityInfo
            {
                IsError = false,
                Username = user.Email,
                UserInfo = UserInfo.FromUser(user),
                AnonymousAuthToken =
                    new AnonymousAuthToken
                    {
                        Jwt = res.Jwt,
                        JwtExpiration = (res.JwtExpiration
                                         ?? throw new NullReferenceException(
                                             "no jwt expiration was given in response")).UtcDateTime,
                        AnonymousRefreshToken = res.AnonymousRefreshToken
                    }
            };

            try
            {
                // A cancelled persist is only logged. Execution still continues to apply the
                // configuration and return true.
                await _identityInfoHandler.PersistAsync(identityInfoModel).ConfigureAwait(false);
            }
            catch (OperationCanceledException oe)
            {
                Logger.Warn(oe, "The user has cancelled the operation when logging anonymously");
            }

            // Hands the configuration and user from the response to the app before the tracker is
            // told about the user.
            await App.SetConfigurationAndUserResponseAsync(res.ConfigurationAndUser, false).ConfigureAwait(false);

            await BehaviorTracker.SetUserAsync(user).ConfigureAwait(false);

            return true;
        }

        /// <summary>
        /// Maps lower-case instrument-group names to localized titles. The map is built once per
        /// process, so each title is resolved a single time when the type is first used.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> Instruments =
            new Dictionary<string, string>
            {
                {"wind", ResxHelper.Localize("InitialPageWindTitle")},
                {"trumpet", ResxHelper.Localize("InitialPageTrumpetTitle")},
                {"saxophone", ResxHelper.Localize("InitialPageSaxophoneTitle")},
                {"clarinet", ResxHelper.Localize("InitialPageClarinetTitle")},
                {"flute", ResxHelper.Localize("InitialPageFluteTitle")},
                {"recorder", ResxHelper.Localize("InitialPageRecorderTitle")},
                {"euphonium", ResxHelper.Localize("InitialPageEuphoniumTitle")},
                {"tuba", ResxHelper.Localize("initialPageTubaTitle")},
                {"trombone", ResxHelper.Localize("InitialPageTromboneTitle")},
                {"horn", ResxHelper.Localize("InitialPageHornTitle")},
                {"violin", ResxHelper.Localize("InitialPageViolinTitle")}
            };

        /// <summary>
        /// Sets Title to the localized name of the preconfigured instrument group, falling back to
        /// the "wind" entry.
        /// </summary>
        private void InitializeTitle()
        {
            string title = null;

            try
            {
                // The early return still runs the finally block, so an app with no preconfigured
                // group gets the wind title.
                if (!_currentInstrumentHelper.IsInstrumentGroupPreConfigured())
                {
                    return;
                }

                // Lower-casing makes the lookup case-insensitive. For example, "Trumpet" becomes
                // "trumpet" and finds its entry.
                var instrumentGroupInternalName = _currentInstrumentHelper.GetInstrumentGroupInternalName()
                    .ToLowerInvariant();

                if (Instruments.TryGetValue(instrumentGroupInternalName, out var textFromResources))
                {
                    title = textFromResources;
                }
            }
            finally
            {
                // Covers every miss: an unconfigured group, an unknown name such as "piano", an
                // empty resource value, or an exception thrown above. The exception still
                // propagates after Title is set.
                if (string.IsNullOrWhiteSpace(title))
                {
                    Instruments.TryGetValue("wind", out title);
                }

                Title = title;
            }
        }
    }
}
