/*
 * Drives the loading screen: it starts shared services, refreshes the stored instrument, loads
 * configuration and the user, and then picks the first page to open. Prism calls Initialize, which
 * runs the setup steps, starts the app version check and the navigation lookup as tasks, and then
 * releases a semaphore. OnAppearing waits on that semaphore, so it reads those tasks only after
 * Initialize has finished its work. While the tasks run, it plays the view animation and shows a
 * spinner after 3.5 seconds, then requests push permission and navigates. An HTTP failure shows a
 * retry dialog and runs both entry points again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Azure;
using Microsoft.AppCenter.Crashes;
using NLog;
using Prism.AppModel;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.TaskDelayer;
using Welrito.Mobile.Akavache;
using Welrito.Mobile.Api;
using Welrito.Mobile.AppSettings;
using Welrito.Mobile.Audio.SoundPlayer;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CustomControls.IconFontControls;
using Welrito.Mobile.CustomControls.IconFontControls.Fonts.CustomIcons;
using Welrito.Mobile.CustomControls.IconFontControls.Fonts.FontAwesome;
using Welrito.Mobile.CustomControls.IconFontControls.Fonts.Instrument;
using Welrito.Mobile.CustomControls.IconFontControls.Fonts.Ionicons;
using Welrito.Mobile.DisplayInformation;
using Welrito.Mobile.Enums;
using Welrito.Mobile.FacebookApi;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.AppVersionChecker;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.Logging;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.Notifications;
using Welrito.Mobile.PushNotifications;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.SplitTest.Utility;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.Tracking.FunnelTracking;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.WebRequestManagement.Api;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using Instrument = Welrito.Mobile.CustomControls.IconFontControls.Fonts.Instrument.Instrument;

namespace Welrito.Mobile.ViewModels
{
   /// <summary>
   /// Prism's two entry points, Initialize and OnAppearing, are linked only through _initSemaphore
   /// and the task fields that Initialize fills for OnAppearing to await.
   /// </summary>
   public class LoadingPageViewModel : PrismViewModelBase, IPageLifecycleAware, IInitialize
   {
      /// <summary>
      /// Local-storage key for a bool that RequestPushAsync reads to choose provisional
      /// registration and sets after the first request.
      /// </summary>
      public const string ProvisionalPushRequestedKey = "provisional-push-requested";
      /// <summary>
      /// If loading finishes within these 3.5 seconds, the spinner is never started.
      /// </summary>
      private static readonly TimeSpan DisplayActivityIndicatorAfter = TimeSpan.FromSeconds(3.5);
      private readonly IPushNotificationManager _pushNotificationManager;
      private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
      private readonly IReferrerReporter _referrerReporter;
      private readonly IFacebookManager _facebookManager;
      private readonly ITimeZoneProvider _timeZoneProvider;
      private readonly IIdentityInfoHandler _identityInfoHandler;
      private readonly IFunnelTracker _funnelTracker;
      private readonly INotificationPayloadManager _notificationPayloadManager;
      private readonly IOnboardingNavigator _onboardingNavigator;
      private readonly IWebRequestManager _webRequestManager;
      private readonly IAppSoundPlayer _appSoundPlayer;
      private readonly IAppVersionManager _appVersionManager;
      private readonly ISpecialOfferFetcher _specialOfferFetcher;
      private readonly IAdTrackingPermissionManager _adTrackingPermissionManager;
      private readonly IInitialInstallAppVersionProvider _initialInstallAppVersionProvider;
      private readonly ISplitTestInitializer _splitTestInitializer;
      private readonly IAkavacheUtil _akavacheUtil;
      private readonly IDisplayInformationProvider _displayInformationProvider;
      private readonly ITaskDelayer _taskDelayer;

      /// <summary>
      /// Starts at count 0 with a maximum of 1, so OnAppearing's WaitAsync blocks until Initialize
      /// calls Release. A second Release while the count is already 1 throws, and Initialize
      /// catches and logs that.
      /// </summary>
      private readonly SemaphoreSlim _initSemaphore = new SemaphoreSlim(0, 1);
      /// <summary>
      /// Limits the loading sequence to one run. The connection-error retry sets it back to true
      /// before calling OnAppearing again.
      /// </summary>
      private bool _isFirstTimeAppearing = true;
      /// <summary>
      /// Created in Initialize and awaited twice in OnAppearing: once inside _taskList, and once to
      /// unpack the page path and parameters.
      /// </summary>
      private Task<(string targetPage, INavigationParameters navigationParameters)> _navigationTargetTask;
      /// <summary>
      /// Holds the icon-font setup and the navigation-target task; OnAppearing waits for all of
      /// them before it requests push and navigates.
      /// </summary>
      private IReadOnlyList<Task> _taskList;
      /// <summary>
      /// Started without an await in Initialize; a false result makes OnAppearing stop before the
      /// push request and navigation.
      /// </summary>
      private Task<bool> _appVersionCheckTask;

      private AsyncCommand _animateViewCommand;

      /// <summary>
      /// Chosen once in the constructor from the random hint and fixed for the lifetime of the view
      /// model.
      /// </summary>
      public string Headline { get; }

      /// <summary>
      /// Subtitle taken from the same hint entry as Headline.
      /// </summary>
      public string Description { get; }

      /// <summary>
      /// Set from outside this class. When it is null, OnAppearing uses a completed task instead,
      /// so loading goes on without an animation.
      /// </summary>
      public AsyncCommand AnimateViewCommand
      {
         get => _animateViewCommand;
         set => SetProperty(ref _animateViewCommand, value);
      }

      private ICommand _startSpinnerCommand;

      /// <summary>
      /// Executed once by ShowSpinnerAsync after the delay; a null command is skipped.
      /// </summary>
      public ICommand StartSpinnerCommand
      {
         get => _startSpinnerCommand;
         set => SetProperty(ref _startSpinnerCommand, value);
      }

      /// <summary>
      /// Passes the shared services to the base class, keeps the rest for the loading steps, and
      /// picks the hint text shown while loading.
      /// </summary>
      public LoadingPageViewModel(INavigationService navigationService,
                                  IPageDialogService pageDialogService,
                                  IDeviceService deviceService,
                                  IBehaviorTracker behaviorTracker,
                                  IAuthManager authManager,
                                  IPushNotificationManager pushNotificationManager,
                                  ICurrentInstrumentHelper currentInstrumentHelper,
                                  IReferrerReporter referrerReporter,
                                  IFacebookManager facebookManager,
                                  ITimeZoneProvider timeZoneProvider,
                                  IIdentityInfoHandler identityInfoHandler,
                                  IMobileStorageFactory mobileStorageFactory,
                                  IFunnelTracker funnelTracker,
                                  INotificationPayloadManager notificationPayloadManager,
                                  IOnboardingNavigator onboardingNavigator,
                                  IWebRequestManager webRequestManager,
                                  IMainThreadService mainThreadService,
                                  IAppSoundPlayer appSoundPlayer,
                                  IAppVersionManager appVersionManager,
                                  ISpecialOfferFetcher specialOfferFetcher,
                                  IAdTrackingPermissionManager adTrackingPermissionManager,
                                  IInitialInstallAppVersionProvider initialInstallAppVersionProvider,
                                  ISplitTestInitializer splitTestInitializer,
                                  IAkavacheUtil akavacheUtil,
                                  IDisplayInformationProvider displayInformationProvider,
                                  ITaskDelayer taskDelayer,
                                  IEnvironmentProvider environmentProvider)
         : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
      {
         _pushNotificationManager = pushNotificationManager;
         _currentInstrumentHelper = currentInstrumentHelper;
         _referrerReporter = referrerReporter;
         _facebookManager = facebookManager;
         _timeZoneProvider = timeZoneProvider;
         _identityInfoHandler = identityInfoHandler;
         _funnelTracker = funnelTracker;
         _notificationPayloadManager = notificationPayloadManager;
         _onboardingNavigator = onboardingNavigator;
         _webRequestManager = webRequestManager;
         _appSoundPlayer = appSoundPlayer;
         _appVersionManager = appVersionManager;
         _specialOfferFetcher = specialOfferFetcher;
         _adTrackingPermissionManager = adTrackingPermissionManager;
         _initialInstallAppVersionProvider = initialInstallAppVersionProvider;
         _splitTestInitializer = splitTestInitializer;
         _akavacheUtil = akavacheUtil;
         _displayInformationProvider = displayInformationProvider;
         _taskDelayer = taskDelayer;

         // Eight localized title and subtitle pairs. Adding an entry here widens the random choice
         // with no other change.
         var hintList = new List<(string title, string subTitle)>
                        {
                           (ResxHelper.Localize("LoadingPageHintTitle1"), ResxHelper.Localize("LoadingPageHintSubTitle1")),
                           (ResxHelper.Localize("LoadingPageHintTitle2"), ResxHelper.Localize("LoadingPageHintSubTitle2")),
                           (ResxHelper.Localize("LoadingPageHintTitle3"), ResxHelper.Localize("LoadingPageHintSubTitle3")),
                           (ResxHelper.Localize("LoadingPageHintTitle4"), ResxHelper.Localize("LoadingPageHintSubTitle4")),
                           (ResxHelper.Localize("LoadingPageHintTitle5"), ResxHelper.Localize("LoadingPageHintSubTitle5")),
                           (ResxHelper.Localize("LoadingPageHintTitle6"), ResxHelper.Localize("LoadingPageHintSubTitle6")),
                           (ResxHelper.Localize("LoadingPageHintTitle7"), ResxHelper.Localize("LoadingPageHintSubTitle7")),
                           (ResxHelper.Localize("LoadingPageHintTitle8"), ResxHelper.Localize("LoadingPageHintSubTitle8")),
                        };

         var rnd = new Random();
         // Next(Count) returns 0 to Count-1, so with eight entries the index is 0 to 7 and any
         // hint can be picked. The title and subtitle always come from the same pair.
         var randomHint = hintList[rnd.Next(hintList.Count)];

         Headline = randomHint.title;
         Description = randomHint.subTitle;
      }

      /// <summary>
      /// Runs the startup steps in order and then releases _initSemaphore whether the steps
      /// completed or were cancelled, so a waiting OnAppearing can continue. Only
      /// OperationCanceledException is caught around the steps.
      /// </summary>
      public async void Initialize(INavigationParameters parameters)
      {
         try
         {
            // Called before any request below uses RequestsCancellationToken, including when the
            // retry path calls Initialize again.
            CancelPendingRequests();

            // Service setup and app-action setup do not depend on each other, so they run
            // concurrently. Both must finish before the logging check and the cache steps below.
            await Task.WhenAll(InitializeServicesAsync(),
                               SetupAppActionsAsync())
                      .ConfigureAwait(false);

            _funnelTracker.TrackEvent("LoadingPageEvent");

            // If logging configuration never started, the problem goes to crash tracking and is
            // logged as fatal, but loading continues.
            if (!await MobileLoggingConfiguration.WaitForConfigurationEndAsync().ConfigureAwait(false))
            {
               Crashes.TrackError(new Exception("logger initialization was not started"));
               Logger.Fatal(new LoggerNotInitializedException("logger initialization was not started"), "logger initialization was not started");
            }

            // Initialized before PurgeAllAsync can run in the cache step below.
            _akavacheUtil.Initialize();

            // Not awaited here; OnAppearing awaits it, so the version check overlaps with the
            // remaining steps.
            _appVersionCheckTask = _appVersionManager.CheckAppVersionAsync(RequestsCancellationToken);

            // Awaited so that SetInstrumentNameForTracking below reads the instrument this step
            // persisted.
            await InitializeCurrentInstrumentHelperAsync().ConfigureAwait(false);
            // Awaited before the special-offer preload and the navigation lookup are started, so
            // those steps begin only after any purge has finished.
            await WhenAppStoreVersionUpdateIsDetectedThenNukeCacheAsync();
            SetInstrumentNameForTracking();
            ReportReferrer();
            _specialOfferFetcher.Preload();
            // Started without an await and kept for OnAppearing. It shares
            // RequestsCancellationToken with the icon setup.
            _navigationTargetTask = GetNavigationTargetAndLoadConfigAsync(RequestsCancellationToken);
            _taskList = new List<Task> { SetupIconizeAsync(RequestsCancellationToken), _navigationTargetTask };

            // Reached only when none of the steps above was cancelled.
            _notificationPayloadManager.CountAppLaunch();
         }
         catch (OperationCanceledException)
         {
            // ignored
         }

         // Runs whether or not the steps above were cancelled. ObjectDisposedException means
         // SafeDestroyAsync has already disposed the semaphore. Any other failure, such as
         // releasing while the count is already 1, is logged as an error.
         try
         {
            _initSemaphore.Release();
         }
         catch (ObjectDisposedException ex)
         {
            Logger.Warn(ex, "semaphore already disposed when releasing init semaphore");
         }
         catch (Exception ex)
         {
            Logger.Error(ex, "error when releasing init semaphore");
         }
      }

      /// <summary>
      /// Runs the visible part of loading once: waits for Initialize, starts the animation and the
      /// delayed spinner, waits for the startup tasks, requests push permission and navigates.
      /// </summary>
      public async void OnAppearing()
      {
         if (!_isFirstTimeAppearing)
            return;

         try
         {
            // Cleared before the first await, so a second OnAppearing call while this one is
            // waiting returns at once.
            _isFirstTimeAppearing = false;

            // Blocks until Initialize releases, so _appVersionCheckTask, _taskList and
            // _navigationTargetTask are read only after Initialize has run.
            await _initSemaphore.WaitAsync().ConfigureAwait(false);

            var showSpinnerCancellationSource = new CancellationTokenSource();
            // Started before waiting on the tasks. If they take longer than 3.5 seconds the
            // spinner appears; otherwise the cancellation below stops it before it starts.
            var showSpinnerTask = ShowSpinnerAsync(showSpinnerCancellationSource.Token);
            var animateTask = AnimateViewCommand?.ExecuteAsync() ?? Task.CompletedTask;

            // A false version check ends loading here, with no push request and no navigation.
            if (!await _appVersionCheckTask.ConfigureAwait(false))
               return;

            await Task.WhenAll(_taskList).ConfigureAwait(false);

            // Cancelled only after all startup tasks finish, so a load shorter than the delay
            // never shows the spinner.
            showSpinnerCancellationSource.QuietCancelAndDispose();

            // Both are awaited so that the spinner task and the animation finish before the push
            // dialog and navigation.
            await showSpinnerTask.ConfigureAwait(false);
            await animateTask.ConfigureAwait(false);

            // important to request after onboardings, like setDefaulReminderTimeOnboarding, to prevent multiple request modal on an onboarding
            await RequestPushAsync().ConfigureAwait(false);

            // Already completed by the WhenAll above, so this only unpacks the result. Any failure
            // inside the lookup yields /NavigationPage/InitialPage.
            var (page, navigationParameters) = await _navigationTargetTask.ConfigureAwait(false);
            await NavigateAsync(page, navigationParameters).ConfigureAwait(false);
         }
         catch (Exception ex)
         {
            var innerException = ex;
            // Walks down InnerException until it reaches an HttpRequestException or the innermost
            // exception. Example: AggregateException wrapping InvalidOperationException wrapping
            // HttpRequestException stops at the HttpRequestException, even if that one has an
            // inner exception of its own.
            while (innerException?.InnerException != null
                   && innerException is not HttpRequestException)
               innerException = innerException.InnerException;

            // An HTTP failure at any depth gets the retry dialog. Every other exception goes to
            // HandleError with the generic message.
            if (innerException is HttpRequestException)
            {
               // Connection error case (device offline or let's say the api is not responding?)
               Logger.Error(ex, "error when loading services");
               // Shown on the main thread and awaited, so the retry starts only after the user
               // dismisses the dialog.
               await MainThreadService.InvokeOnMainThreadAsync(() => DisplayAlertAsync(
                                          message: ResxHelper.Localize("ApplicationNoInternetConnectionMessage"),
                                          title: ResxHelper.Localize("ApplicationNoInternetConnectionTitle"),
                                          cancelButtonText: ResxHelper.Localize("ApplicationNoInternetConnectionRetryButtonTitle")))
                                      .ConfigureAwait(false);

               // Initialize is async void and returns at its first await. Resetting the flag then
               // lets OnAppearing run again, and it waits on the semaphore until the new
               // Initialize releases it. Another connection failure repeats the same cycle.
               Initialize(new NavigationParameters());
               _isFirstTimeAppearing = true;
               OnAppearing();
            }
            else
            {
               HandleError(
                  ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                  "error when loading services",
                  ex);
            }
         }
      }

      public void OnDisappearing()
      {
      }

      /// <summary>
      /// Disposes the semaphore before base cleanup. A later Release from Initialize then throws
      /// ObjectDisposedException, which Initialize logs as a warning.
      /// </summary>
      protected override Task SafeDestroyAsync()
      {
         _initSemaphore.QuietDispose();

         return base.SafeDestroyAsync();
      }

      /// <summary>
      /// Waits DisplayActivityIndicatorAfter and then starts the spinner unless the token was
      /// cancelled. Cancellation during or just after the delay ends the method quietly, so
      /// awaiting this task does not throw OperationCanceledException.
      /// </summary>
      private async Task ShowSpinnerAsync(CancellationToken cancellationToken)
      {
         try
         {
            await _taskDelayer.DelayAsync(DisplayActivityIndicatorAfter, cancellationToken);
            // Checked again after the delay, so a cancellation that arrives just as the delay ends
            // still keeps the spinner off.
            cancellationToken.ThrowIfCancellationRequested();
            StartSpinnerCommand?.Execute(null);
         }
         catch (OperationCanceledException)
         {
            // ignored
         }
      }

      /// <summary>
      /// Initializes shared services in a fixed order. Only the storage and display-information
      /// steps are awaited; the other calls are made synchronously in between.
      /// </summary>
      private async Task InitializeServicesAsync()
      {
         BehaviorTracker.Initialize();
         await MobileStorageFactory.InitializeAsync().ConfigureAwait(false);
         _initialInstallAppVersionProvider.Initialize();
         _adTrackingPermissionManager.Initialize();
         _specialOfferFetcher.Initialize();
         _appSoundPlayer.InitializeAsync(); //<-- this should be fire and forget due to the fact that it can block the whole app in some rare cases

         _splitTestInitializer.Initialize();
         await _displayInformationProvider.InitializeAsync().ConfigureAwait(false);
      }

      /// <summary>
      /// Refreshes the stored instrument from the server when an internal name is stored; a blank
      /// or null name skips the fetch. Any exception from the fetch or persist is logged and
      /// swallowed, so loading continues with the instrument stored before.
      /// </summary>
      private async Task InitializeCurrentInstrumentHelperAsync()
      {
         string instrumentInternalName = null;

         try
         {
            instrumentInternalName = _currentInstrumentHelper.GetInstrumentInternalName();

            if (!string.IsNullOrWhiteSpace(instrumentInternalName))
            {
               var currentInstrument = await _webRequestManager.PublicFetchCached<ClientPublicInstrument>(this,
                                                                  async (client, _) => await client.GetPublicInstrumentByInternalNameAsync(instrumentInternalName),
                                                                  nameof(LoadingPageViewModel),
                                                                  nameof(TaltatraClient.GetPublicInstrumentByInternalNameAsync),
                                                                  instrumentInternalName)
                                                               .RemoveDefaultBusyHandling()
                                                               .FetchAndGetOrRethrowAsync(this)
                                                               .ConfigureAwait(false);

               // A null result does not throw. It is logged as InstrumentFetchFailedException, and
               // the stored instrument is left unchanged.
               if (currentInstrument != null)
                  await _currentInstrumentHelper.PersistAsync(new InstrumentModel(currentInstrument));
               else
                  Logger.Error(new InstrumentFetchFailedException("fetching instrument failed"), "fetching instrument failed");
            }
         }
         catch (Exception e)
         {
            Logger.Error(e, "fetching instrument for {0} failed", instrumentInternalName);
         }
      }

      /// <summary>
      /// Registers the four icon fonts on a thread-pool thread. The token is checked before each
      /// registration, so a cancellation stops between fonts and the fonts already added stay
      /// registered. Cancellation inside the task is logged as a warning.
      /// </summary>
      private Task SetupIconizeAsync(CancellationToken cancellationToken)
      {
         return Task.Run(() =>
         {
            try
            {
               cancellationToken.ThrowIfCancellationRequested();
               Iconize.AddIconFont(new FontAwesome());
               cancellationToken.ThrowIfCancellationRequested();
               Iconize.AddIconFont(new Instrument());
               cancellationToken.ThrowIfCancellationRequested();
               Iconize.AddIconFont(new Ionicons());
               cancellationToken.ThrowIfCancellationRequested();
               Iconize.AddIconFont(new CustomIcons());
            }
            catch (OperationCanceledException e)
            {
               Logger.Warn(e, "the user has cancelled the operation like destroying the page via kill the app, suppressing the error");
            }
         }, cancellationToken);
      }

      /// <summary>
      /// Reads the cached instrument, so it must run after InitializeCurrentInstrumentHelperAsync.
      /// With no cached instrument, all three values passed are null.
      /// </summary>
      private void SetInstrumentNameForTracking()
      {
         var instrumentModel = _currentInstrumentHelper.GetCurrentCachedInstrument();
         BehaviorTracker.SetInstrument(instrumentModel?.InstrumentGroupInternalName, instrumentModel?.Id, instrumentModel?.InternalName);
      }

      /// <summary>
      /// When the platform supports referrers, a background task reads the referrer, passes it to
      /// the tracker and stores it under the local-storage key referrer. Because nothing awaits
      /// this task, GetNavigationTargetAndLoadConfigAsync may read that key before it is stored on
      /// the same launch.
      /// </summary>
      private void ReportReferrer()
      {
         if (!_referrerReporter.IsReferrerSupported)
            return;

         //we cannot wait for this task, becuase this can cause endless wait. for example when the user deletes the app to early
         //and the install_referrer service is not able to report the referrer  
         Task.Run(async () =>
         {
            try
            {
               var referrer = await _referrerReporter.GetReferrerAsync().ConfigureAwait(false);
               BehaviorTracker.SetReferrer(referrer);
               //referrer is already filtered on the native layer.
               MobileStorageFactory.LocalStorage.SetString("referrer", referrer);
            }
            catch (OperationCanceledException e)
            {
               Logger.Warn(e, "the user has cancelled the operation like destroying the page via kill the app, suppressing the error");
            }
            catch (Exception e)
            {
               Logger.Error(e, "Report referrer failed");
            }
         });
      }

      /// <summary>
      /// Decides the first page and loads configuration. Without a usable identity, it applies the
      /// public configuration and returns /NavigationPage/InitialPage. With one, it fills a missing
      /// nickname, loads configuration and user together, and returns the onboarding path. A null
      /// user or any caught exception also falls back to /NavigationPage/InitialPage.
      /// </summary>
      private async Task<(string targetPage, INavigationParameters navigationParameters)> GetNavigationTargetAndLoadConfigAsync(CancellationToken cancellationToken)
      {
         IdentityInfo identityInfo = null;

         // Any failure here, including cancellation, leaves identityInfo null and sends the flow
         // into the logged-out branch below.
         try
         {
            //this is just an validity request, in case the validity is ok it just reuse the current identifyInfo.
            identityInfo = await AuthManager.GetIdentityInfoAsync(cancellationToken).ConfigureAwait(false);
         }
         catch
         {
            // ignored
         }

         // Logged-out case: no user info, or an identity marked as an error. The public
         // configuration is applied when it loads; if it fails, the error is logged and the same
         // page is still returned.
         if (identityInfo?.UserInfo == null || identityInfo.IsError)
         {
            try
            {
               var configuration = await _webRequestManager.PublicFetchUncached<Configuration>(this, (client, ct) => client.GetPublicConfigurationAsync(ct))
                                                           .RemoveDefaultBusyHandling()
                                                           .FetchAndGetOrRethrowAsync(this)
                                                           .ConfigureAwait(false);
               App.SetConfiguration(configuration);
            }
            catch (Exception e)
            {
               Logger.Error(e, "Something went wrong executing {0}", nameof(TaltatraClient.GetPublicConfigurationAsync));
            }

            return ("/NavigationPage/InitialPage", new NavigationParameters());
         }

         try
         {
            // Read from the key that ReportReferrer writes, and sent as UserRequest.Referrer.
            string referrer = MobileStorageFactory.LocalStorage.GetString("referrer");

            // A missing nickname is filled from Facebook and the identity is persisted before the
            // user request below uses it. With no Facebook token the nickname stays null and
            // loading goes on.
            if (identityInfo.UserInfo.Nickname == null)
            {
               try
               {
                  //nickname is null, we need tp fetch it from Facebook
                  {
                     identityInfo.UserInfo.Nickname = await _facebookManager.GetMyFacebookNameAsync(cancellationToken).ConfigureAwait(false);
                     await _identityInfoHandler.PersistAsync(identityInfo, cancellationToken).ConfigureAwait(false);
                  }
               }
               catch (FacebookTokenNotFoundException)
               {
                  // ignored
               }
            }

            // The local time-zone id and the current culture's two-letter language, for example de
            // for German, go into the user request.
            var currentTimeZone = _timeZoneProvider.Local.Id;

            var configurationAndUser = await _webRequestManager.FetchUncached<ConfigurationAndUserResponse>(this,
                                                                  (client, ct) => client.GetConfigurationAndUserAsync(
                                                                     new UserRequest(identityInfo.UserInfo.Id,
                                                                                     identityInfo.UserInfo.EmailVerified,
                                                                                     identityInfo.UserInfo.HasNewsletter,
                                                                                     CultureInfo.CurrentCulture.TwoLetterISOLanguageName,
                                                                                     currentTimeZone)
                                                                     {
                                                                        Email = identityInfo.UserInfo.Email,
                                                                        Picture = identityInfo.UserInfo.Picture?.ToString(),
                                                                        Referrer = referrer,
                                                                        Nickname = identityInfo.UserInfo.Nickname,
                                                                        Goal = null,
                                                                        Experience = null,
                                                                        InstrumentAvailableDuringOnboarding = null
                                                                     },
                                                                     ct))
                                                 .OnExceptionAsync(_ => Task.FromResult(false))
                                                 .RemoveDefaultBusyHandling()
                                                 .FetchAndGetOrRethrowAsync(this)
                                                 .ConfigureAwait(false);

            // A missing response or user is treated like a logged-out start.
            if (configurationAndUser?.User == null)
               return ("/NavigationPage/InitialPage", new NavigationParameters());

            var user = configurationAndUser.User;

            // Configuration and user are applied to the app and to the tracker before the
            // onboarding path is computed.
            await App.SetConfigurationAndUserResponseAsync(configurationAndUser, false).ConfigureAwait(false);
            await BehaviorTracker.SetUserAsync(user).ConfigureAwait(false);
            Track(new Dictionary<string, object> { { "UserCreated", configurationAndUser.UserCreated } }, "RecurringAutomaticLogin");

            // every logged in user should be send through onboarding to reach the main page
            return await _onboardingNavigator.GetNavigationPathToFinalOnboardingAsync(this, true).ConfigureAwait(false);
         }
         catch (Exception e)
         {
            // Covers failures in the nickname, user request, configuration and onboarding steps;
            // in all of these the user goes to the initial page.
            Logger.Error(e, "Something went wrong executing {0}", nameof(TaltatraClient.GetConfigurationAndUserAsync));
            return ("/NavigationPage/InitialPage", new NavigationParameters());
         }
      }

      /// <summary>
      /// Example: on a fresh install the flag is unset, so GetValueOrDefault gives false,
      /// registerProvisionally is true, and the flag is then stored as true. On the next launch
      /// registerProvisionally is false.
      /// </summary>
      private async Task RequestPushAsync()
      {
         //if we are here, we are logged in so its OK to register the user

         if (_pushNotificationManager == null)
         {
            Logger.Error(new Exception("Push notification manager should not be null"), "Push notification manager should not be null");
            return;
         }

         IMobileStorage localStorage = MobileStorageFactory.LocalStorage;
         bool provisionalPushRequested = localStorage.GetBool(ProvisionalPushRequestedKey).GetValueOrDefault();

         // Request a provisional push authorization, but only the 1st time this code is hit.
         // After that superfluous push:req dialogs will pop up whenever app becomes active... and we don't want that.
         bool registerProvisionally = !provisionalPushRequested;

         bool successful = await _pushNotificationManager.RequestAndRegisterAsync(registerProvisionally)
                                                         .ConfigureAwait(false);

         // The outcome and the mode are tracked on every call, whether or not permission was
         // granted.
         Track(new Dictionary<string, object> { { "permissionGranted", successful }, { "registerProvisionally", registerProvisionally } },
               nameof(RequestPushAsync));

         if (!provisionalPushRequested)
         {
            localStorage.SetBool(ProvisionalPushRequestedKey, true);
         }

         //set actual notification status as user tag for segmentation
         var notificationPermission = await _pushNotificationManager.GetPermissionStatusAsync().ConfigureAwait(false);
         // Sent on every call, so the tracker's NotificationStatus follows the permission status
         // read on this launch.
         BehaviorTracker.SetUserProperty("NotificationStatus", notificationPermission.ToString());
      }

      /// <summary>
      /// Purges the whole local cache when the version is not up to date, then saves the platform
      /// version. The purge is awaited first, so a failed purge leaves the version unsaved.
      /// </summary>
      private async Task WhenAppStoreVersionUpdateIsDetectedThenNukeCacheAsync()
      {
         if (await _appVersionManager.IsAppVersionUpToDateAsync())
            return;

         await _akavacheUtil.PurgeAllAsync().ConfigureAwait(false);
         await _appVersionManager.SavePlatformVersionAsync();
      }

      /// <summary>
      /// Registers three home-screen shortcut actions with localized titles. On Android each icon
      /// name gets the suffix _android, for example app_action_dont_delete_android; other platforms
      /// use the plain name. Unsupported devices log a warning, and other failures are logged as
      /// errors instead of reaching Initialize.
      /// </summary>
      private async Task SetupAppActionsAsync()
      {
         try
         {
            var iconPlatform = Device.RuntimePlatform == "Android" ? "_android" : "";
            await AppActions.SetAsync(
               new AppAction("remove_app", "🤟 " + ResxHelper.Localize("AppActionDontRemoveTheApp"), ResxHelper.Localize("AppActionDontRemoveTheAppSubTitle"), "app_action_dont_delete" + iconPlatform),
               new AppAction("any_problem", "🤔 " + ResxHelper.Localize("AppActionAnyProblem"), ResxHelper.Localize("AppActionAnyProblemSubTitle"), "app_action_contact_us" + iconPlatform),
               new AppAction("special_offer", "🎉 " + ResxHelper.Localize("AppActionSpecialOffer"), ResxHelper.Localize("AppActionSpecialOfferSubTitle"), "app_action_gift_for_you" + iconPlatform));
         }
         catch (FeatureNotSupportedException ex)
         {
            Logger.Warn(ex, "App Actions not supported");
         }
         catch (Exception ex)
         {
            Logger.Error(ex, "App Actions failing");
         }
      }
   }
}
