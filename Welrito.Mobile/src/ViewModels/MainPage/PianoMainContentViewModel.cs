/*
 * Drives the piano play screen for one activity entry. InitializeAsync downloads the backing and
 * solo tracks, may refresh the cached instrument, builds the shared MainPageSettingsModel, loads
 * the score sheet and schedules a cancellable autostart. Starting and stopping toggle
 * SessionStarted and a playtime stopwatch. When the score sheet reports a stop,
 * HandleResultCreation posts a result for general tracks on a background task, navigates to the
 * results page when live feedback exists, and feeds local play counters into funnel tracking. The
 * ResultModel setter remembers the best result seen, and DefaultGoBackAsync hands that result back
 * to the previous page.
 */
using Akavache;
using Azure;
using MusicXml.Lib.Domain;
using NLog;
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.GuidGenerator;
using Welrito.Common.SharedDomain;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.Api;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CalibrationValueManagement;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Favorites;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.Permission.MicrophonePermissionManager;
using Welrito.Mobile.Helper.SendEmailHelper;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.PopupMenuItem;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Settings;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.Tracking.FunnelTracking;
using Welrito.Mobile.Tracking.FunnelTracking.Facebook;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.ViewModels._Helper.LeaderboardFetcher;
using Welrito.Mobile.ViewModels._Helper.UserStatsFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Base.PopupMenu;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.LearnPath;
using Welrito.Mobile.WebRequestManagement.Api;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.MainPage
{
    /// <summary>
    /// Implements several Prism lifecycle interfaces so that navigation, page appearing and
    /// disappearing, app sleep and resume, and async initialization all reach this view model.
    /// Session state lives in SessionStarted and the playtime stopwatch, and the two must be kept
    /// in step.
    /// </summary>
    public class PianoMainContentViewModel : PrismViewModelBase, INavigatedAware, IPageLifecycleAware, IApplicationLifecycleAware, IInitializeAsync, IPopupMenuNavigationAwareAsync, IFreeTrialCancellationOfferAware
    {
        /// <summary>
        /// Autostart delay used only when App.Configuration is null. See GetInitDelayAfterAutostart
        /// for the other two cases.
        /// </summary>
        public const int DefaultInitDelayAfterAutostartMillis = 250;

        private readonly IDeviceOrientationService _deviceOrientationService;
        private readonly IToastMessenger _toastMessenger;
        private readonly IMicrophonePermissionManager _microphonePermissionManager;
        private readonly IWebRequestManager _webRequestManager;
        private readonly IFunnelTracker _funnelTracker;
        private readonly ILeaderboardFetcher _leaderboardFetcher;
        private readonly IFileDownloadManager _fileDownloadManager;
        private readonly IGuidGenerator _guidGenerator;
        private readonly IFavoritesManager _favoritesManager;
        private readonly IMailSender _mailSender;
        private readonly IMusicXmlLoader _musicXmlLoader;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly UserSettingsModel _userSettingsModel;
        private readonly IUserStatsFetcher _userStatsFetcher;
        private readonly ICalibrationValueStorage _calibrationValueStorage;
        private readonly IFacebookTracker _facebookTracker;
        private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;
        /// <summary>
        /// Cancels the pending delayed autostart. It is replaced on each InitializeAsync that gets
        /// past the entry check, cancelled on sleep, and cancelled and disposed on destroy.
        /// </summary>
        private CancellationTokenSource _autoStartCancellationSource;
        /// <summary>
        /// Best result seen while this page lives. Unlike _resultModel, it is not cleared when a
        /// new session starts, so going back can still report it.
        /// </summary>
        private ResultModel _newlyCreatedHighScoreResult;
        private MainPageSettingsModel _settingsModel;
        private Score _scoreSheet;
        private ActivitiesEntryBaseModel _entryModel;
        private ResultModel _resultModel;
        private string _speedPercentage;
        private string _frequency;
        private ICommand _openPopupMenuCommand;
        private ICommand _errorOccuredInScoreSheetCommand;
        private ICommand _onScoreSheetStoppedCommand;
        private ICommand _minZoomReachedInScoreSheetCommand;
        private ICommand _maxZoomReachedInScoreSheetCommand;
        private ICommand _navigateToLeaderboardsPage;
        private ICommand _navigateToTempoSelectionPageCommand;
        private ICommand _navigateToMainPageSettingsPageCommand;
        private ICommand _navigateToVolumeSettingsPopUpPageCommand;
        private ICommand _startStopCommand;
        private ICommand _startStopListenCommand;
        /// <summary>
        /// True while a play or listen session runs. StartAsync and StartStopAsync read it to
        /// decide between starting and stopping.
        /// </summary>
        private bool _sessionStarted;
        private bool _isPlayingInListenMode;

        /// <summary>
        /// Shared with the popup menu, tempo, volume and settings pages through navigation
        /// parameters. Those pages receive this same object, so changes they make show up here.
        /// </summary>
        public MainPageSettingsModel SettingsModel
        {
            get { return _settingsModel; }
            set => SetProperty(ref _settingsModel, value);
        }

        /// <summary>
        /// Stays null until ProvideScoreSheetAsync loads it, or stays null if loading fails. Both
        /// start commands check it before they can execute.
        /// </summary>
        public Score ScoreSheet
        {
            get => _scoreSheet;
            set => SetProperty(ref _scoreSheet, value);
        }

        public ActivitiesEntryBaseModel EntryModel
        {
            get => _entryModel;
            set => SetProperty(ref _entryModel, value);
        }

        /// <summary>
        /// Besides storing the value, this tracks the best result. The first non-null value is
        /// kept. After that, a value replaces the kept one only if both have an
        /// ActivitiesEntryBaseModel and the new Highscore is strictly greater. For example, with
        /// highscores 70 then 65 then 80, the kept result ends at 80. Setting null, as StartAsync
        /// does, leaves the kept result unchanged.
        /// </summary>
        public ResultModel ResultModel
        {
            get => _resultModel;
            set
            {
                if (_newlyCreatedHighScoreResult == null && value != null)
                {
                    _newlyCreatedHighScoreResult = value;
                }
                else if (_newlyCreatedHighScoreResult?.ActivitiesEntryBaseModel != null)
                {
                    if (value?.ActivitiesEntryBaseModel != null &&
                        value.ActivitiesEntryBaseModel.Highscore > _newlyCreatedHighScoreResult.ActivitiesEntryBaseModel.Highscore)
                    {
                        _newlyCreatedHighScoreResult = value;
                    }
                }

                SetProperty(ref _resultModel, value);
                // The two accomplishment properties are computed from ResultModel, so bindings
                // must be told they changed too.
                RaisePropertyChanged(nameof(AccomplishmentPictureIdentifier));
                RaisePropertyChanged(nameof(HasAccomplishment));
            }
        }

        public string SpeedPercentage
        {
            get => _speedPercentage;
            private set => SetProperty(ref _speedPercentage, value);
        }

        public string Frequency
        {
            get => _frequency;
            private set => SetProperty(ref _frequency, value);
        }

        /// <summary>
        /// Computed property with no backing field. It refreshes only through the explicit
        /// notifications in the ResultModel setter.
        /// </summary>
        public bool HasAccomplishment => ResultModel?.Accomplishment != null;

        /// <summary>
        /// Falls back to a fixed placeholder image name whenever the current result is missing or
        /// has no accomplishment.
        /// </summary>
        public string AccomplishmentPictureIdentifier
        {
            get
            {
                if (!HasAccomplishment)
                {
                    return "AccomplishmentEmpty.svg";
                }

                return ResultModel.Accomplishment.PictureIdentifier;
            }
        }

        /// <summary>
        /// Each command below is created on first access and cached in its field through the ??
        /// assignment, so bindings always get the same instance. This one opens the popup menu with
        /// the settings and current entry. Its choice comes back through OnNavigatedTo and is
        /// handled in HandlePopupMenuBackNavigationAsync.
        /// </summary>
        public ICommand OpenPopupMenuCommand => _openPopupMenuCommand ?? (_openPopupMenuCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(OpenPopupMenuCommand)), () =>
        {
            const string navTarget = "MainPagePopupMenu";
            var navParams = new NavigationParameters();
            navParams.Add("SettingsModel", SettingsModel);
            navParams.Add("UserSettingsModel", _userSettingsModel);
            navParams.Add("CurrentEntryModel", EntryModel);
            return NavigateAsync(navTarget, navParams, null, true);

        }));

        /// <summary>
        /// Routes score sheet failures to HandleError. The user-facing message and the log text
        /// come from the parameter the score sheet control supplies.
        /// </summary>
        public ICommand ErrorOccuredInScoreSheetCommand => _errorOccuredInScoreSheetCommand ?? (_errorOccuredInScoreSheetCommand = new BusinessAwareDelegateCommand<OnScoreSheetErrorOccuredCommandParameter>(
            this,
            GetCommandName(nameof(ErrorOccuredInScoreSheetCommand)),
            onScoreSheetErrorOccuredCommandParameter =>
            {
                HandleError(
                    onScoreSheetErrorOccuredCommandParameter.ErrorMessage,
                    $"An error occurred in score sheet: {onScoreSheetErrorOccuredCommandParameter.LogText}",
                    onScoreSheetErrorOccuredCommandParameter.Exception);
            }));

        /// <summary>
        /// Invoked when the score sheet stops playing. This is where a finished play becomes a
        /// result, through HandleResultCreation.
        /// </summary>
        public ICommand OnScoreSheetStoppedCommand =>
            _onScoreSheetStoppedCommand ?? (_onScoreSheetStoppedCommand = new TrackableDelegateCommand<OnScoreSheetStoppedCommandParameter>(
                this,
                GetCommandName(nameof(OnScoreSheetStoppedCommand)),
                HandleResultCreation));

        public ICommand MinZoomReachedInScoreSheetCommand =>
            _minZoomReachedInScoreSheetCommand ?? (_minZoomReachedInScoreSheetCommand = new BusinessAwareDelegateCommand(
                this,
                GetCommandName(nameof(MinZoomReachedInScoreSheetCommand)),
                () => _toastMessenger.ShortAlert(ResxHelper.Localize("MainPageMinZoomToastMessage"))));

        public ICommand MaxZoomReachedInScoreSheetCommand =>
            _maxZoomReachedInScoreSheetCommand ?? (_maxZoomReachedInScoreSheetCommand = new BusinessAwareDelegateCommand(
                this,
                GetCommandName(nameof(MaxZoomReachedInScoreSheetCommand)),
                () => _toastMessenger.ShortAlert(ResxHelper.Localize("MainPageMaxZoomToastMessage"))));

        /// <summary>
        /// The entry id is read from the field before the type switch. Only challenge entries and
        /// general track entries have a leaderboard, so any other entry type leaves without
        /// navigating. The chosen parameter name tells the leaderboard page which kind of id it
        /// receives.
        /// </summary>
        public ICommand NavigateToLeaderboardsPage => _navigateToLeaderboardsPage ?? (_navigateToLeaderboardsPage = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToLeaderboardsPage)), async () =>
        {
            var entryId = _entryModel.Id;
            string navigationParameterName;
            switch (EntryModel)
            {
                case ChallengeEntryModel _:
                    navigationParameterName = "LeaderboardChallengeEntryIdNavigationParamName";
                    break;
                case GeneralTrackEntryModel _:
                    navigationParameterName = "LeaderboardGeneralTrackIdNavigationParamName";
                    break;
                default:
                    return;
            }

            const string navigationTarget = "LeaderboardPage";

            var navParams = new NavigationParameters();
            navParams.Add(navigationParameterName, entryId);

            await NavigateAsync(navigationTarget, navParams).ConfigureAwait(false);
        }));

        /// <summary>
        /// Hands the shared SettingsModel to the tempo popup. SetPercentageAndFrequency in
        /// OnNavigatedTo then refreshes the displayed speed.
        /// </summary>
        public ICommand NavigateToTempoSelectionPageCommand => _navigateToTempoSelectionPageCommand ?? (_navigateToTempoSelectionPageCommand = new BusinessAwareDelegateCommand(
            this,
            GetCommandName(nameof(NavigateToTempoSelectionPageCommand)),
            () =>
            {
                const string navigationTarget = "TempoSelectionPopupPage";
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("SettingsModel", SettingsModel);
                return NavigateAsync(navigationTarget, navigationParameters);
            }));

        public ICommand NavigateToMainPageSettingsPageCommand => _navigateToMainPageSettingsPageCommand ?? (_navigateToMainPageSettingsPageCommand = new BusinessAwareDelegateCommand(
            this,
            GetCommandName(nameof(NavigateToMainPageSettingsPageCommand)),
            () =>
            {
                const string navigationTarget = "MainPageSettingsPage";
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("SettingsModel", SettingsModel);
                navigationParameters.Add("UserSettingsModel", _userSettingsModel);
                return NavigateAsync(navigationTarget, navigationParameters);
            }));

        public ICommand NavigateToVolumeSettingsPopUpPageCommand =>
            _navigateToVolumeSettingsPopUpPageCommand ?? (_navigateToVolumeSettingsPopUpPageCommand = new BusinessAwareDelegateCommand(
                this,
                GetCommandName(nameof(NavigateToVolumeSettingsPopUpPageCommand)),
                () =>
                {
                    const string navigationTarget = "MainPageVolumeSettingsPopupPage";
                    var navigationParameters = new NavigationParameters();
                    navigationParameters.Add("SettingsModel", SettingsModel);
                    return NavigateAsync(navigationTarget, navigationParameters);
                }));

        /// <summary>
        /// Toggles a normal play session. It can execute only once a score sheet is loaded and the
        /// view model is not busy, so a start is blocked while a result is being created.
        /// </summary>
        public ICommand StartStopCommand =>
            _startStopCommand ?? (_startStopCommand = new BusinessAwareDelegateCommand(
                this,
                GetCommandName(nameof(StartStopCommand)),
                () =>
                {
                    _funnelTracker.TrackEvent("StartStopCommandEvent", null);
                    return StartStopAsync(false);
                },
                () => ScoreSheet != null && IsBusy == false));

        /// <summary>
        /// Same toggle as StartStopCommand but in listen mode. Listen mode skips calibration, and
        /// HandleResultCreation ignores its stops.
        /// </summary>
        public ICommand StartStopListenCommand =>
            _startStopListenCommand ?? (_startStopListenCommand = new BusinessAwareDelegateCommand(
                this,
                GetCommandName(nameof(StartStopListenCommand)),
                async () =>
                {
                    _funnelTracker.TrackEvent("StartStopListenCommandEvent", null);
                    await StartStopAsync(true).ConfigureAwait(false);
                },
                () => ScoreSheet != null && IsBusy == false));

        public bool SessionStarted
        {
            get => _sessionStarted;
            set => SetProperty(ref _sessionStarted, value);
        }

        public bool IsPlayingInListenMode
        {
            get => _isPlayingInListenMode;
            set => SetProperty(ref _isPlayingInListenMode, value);
        }

        /// <summary>
        /// Measures one session's playtime. StartAsync restarts it, and a manual stop or the score
        /// sheet stop callback halts it. CreateResultForEntryAsync reads the elapsed seconds from
        /// it.
        /// </summary>
        private readonly Stopwatch _playtimeTrackingStopwatch = new Stopwatch();

        public PianoMainContentViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IToastMessenger toastMessenger,
            IMicrophonePermissionManager microphonePermissionManager,
            IWebRequestManager webRequestManager,
            IAuthManager authManager,
            IMusicXmlLoader musicXmlLoader,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMobileStorageFactory mobileStorageFactory,
            IFunnelTracker funnelTracker,
            ILeaderboardFetcher leaderboardFetcher,
            IFileDownloadManager fileDownloadManager,
            IGuidGenerator guidGenerator,
            IDeviceOrientationService deviceOrientationService,
            IUserSettingsManager userSettingsManager,
            IFavoritesManager favoritesManager,
            IMailSender mailSender,
            IUserStatsFetcher userStatsFetcher,
            IMainThreadService mainThreadService,
            ICalibrationValueStorage calibrationValueStorage,
            IFacebookTracker facebookTracker,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager,
            IEnvironmentProvider environmentProvider)
            : base(
                navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                mobileStorageFactory,
                mainThreadService,
                LogManager.GetCurrentClassLogger(),
                environmentProvider)
        {
            _toastMessenger = toastMessenger;
            _deviceOrientationService = deviceOrientationService;
            _microphonePermissionManager = microphonePermissionManager;
            _webRequestManager = webRequestManager;
            _musicXmlLoader = musicXmlLoader;
            _currentInstrumentHelper = currentInstrumentHelper;
            _funnelTracker = funnelTracker;
            _fileDownloadManager = fileDownloadManager;
            _guidGenerator = guidGenerator;
            _leaderboardFetcher = leaderboardFetcher;
            _favoritesManager = favoritesManager;
            _mailSender = mailSender;
            _userStatsFetcher = userStatsFetcher;
            _calibrationValueStorage = calibrationValueStorage;
            _facebookTracker = facebookTracker;
            _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;

            // Lets the permission manager open its permission request flow through this view
            // model's navigation. A grant later comes back as a navigation parameter to
            // OnNavigatedTo.
            _microphonePermissionManager.NavigateToRequestPermissionFlowHandler = page => NavigateAsync(page);
            _userSettingsModel = userSettingsManager.CreateModel();

            _funnelTracker.TrackEvent("MainPageEvent", null);
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // Without an EntryModel parameter there is nothing to play, so the page stays
            // uninitialized and no autostart is scheduled.
            if (!parameters.TryGetValue("EntryModel", out ActivitiesEntryBaseModel entryModel))
            {
                return;
            }

            EntryModel = entryModel;
            Title = entryModel.Title;

            // Both downloads start before either is awaited, so they run concurrently. After
            // WhenAll both tasks are complete, and the .Result reads further down do not block.
            var backingTrackDataTask = _fileDownloadManager.DownloadFileFromUrlAsync(EntryModel.GeneralTrack.BackingTrackUrl);
            var soloTrackDataTask = _fileDownloadManager.DownloadFileFromUrlAsync(EntryModel.GeneralTrack.SoloTrackUrl);

            await Task.WhenAll(backingTrackDataTask, soloTrackDataTask).ConfigureAwait(false);

            var currentInstrumentModel = _currentInstrumentHelper.GetCurrentCachedInstrument();
            // The instrument is refetched only when its cached transposition is 0 and the local
            // flag is absent. A successful fetch sets the flag, so at most one fetch succeeds per
            // local storage. After a failed lookup the flag stays unset, and the fetch is tried
            // again on the next initialization.
            if (currentInstrumentModel.Transposition == 0 && !MobileStorageFactory.LocalStorage.ContainsKey("instrument-transposition-loaded"))
            {
                var currentInstrumentId = currentInstrumentModel.Id;
                var fetchedInstrument = await _webRequestManager
                    .FetchCached(
                        this,
                        (client, ct) => client.GetInstrumentByIdAsync(currentInstrumentId, ct),
                        "MainContentViewModel",
                        "InitializeAsync-getinstrument",
                        new object[] { currentInstrumentModel.Id })
                    .FetchAndGetOrRethrowAsync(this);
                if (fetchedInstrument != null)
                {
                    var fetchedInstrumentModel = new InstrumentModel(fetchedInstrument);
                    // The cached instrument is replaced before being used, so later reads of the
                    // cached instrument also see the fetched transposition.
                    await _currentInstrumentHelper.PersistAsync(fetchedInstrumentModel);
                    currentInstrumentModel = fetchedInstrumentModel;
                    MobileStorageFactory.LocalStorage.SetBool("instrument-transposition-loaded", true);
                }
                else
                {
                    var message = $"no instrument found for id {currentInstrumentId}";
                    Logger.Error(new NoInstrumentFoundForIdException(message), message);
                }
            }

            // SettingsModel combines the entry, the instrument, both downloaded track payloads and
            // the user settings. The speed and frequency labels are derived from it, so they can
            // only be set afterwards.
            SettingsModel = new MainPageSettingsModel(
                EntryModel,
                currentInstrumentModel,
                backingTrackDataTask.Result,
                soloTrackDataTask.Result,
                _userSettingsModel);
            SetPercentageAndFrequency();

            // Waits for the score sheet attempt before the autostart is scheduled. Whether loading
            // fails or not, this step completes, because ProvideScoreSheetAsync catches its own
            // errors.
            await ProvideScoreSheetAsync().ConfigureAwait(false);

            Track(
                new Dictionary<string, object> { { "PlayType", TryGetNameOfPlayType(entryModel) } },
                "MainPageInitialized");

            // The autostart is tracked as a start event flagged with autostart, so it can be told
            // apart from a manual start.
            var startDelay = GetInitDelayAfterAutostart();
            _funnelTracker.TrackEvent(
                "StartStopCommandEvent",
                new Dictionary<string, object> { { "autostart", true } });
            // Any earlier pending autostart is cancelled before a new token source replaces it, so
            // two delayed starts cannot both fire.
            _autoStartCancellationSource.QuietCancelAndDispose();
            _autoStartCancellationSource = new CancellationTokenSource();
            //do not await here yet
            StartAsync(false, startDelay, _autoStartCancellationSource.Token);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Async void, so any exception escaping it could not be observed by a caller. That is why
        /// the whole body sits inside one try block whose catch reports through HandleError.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // Handles a choice returned by the popup menu first. Nothing happens here when the
                // parameters carry no such choice.
                await HandlePopupMenuBackNavigationAsync(parameters).ConfigureAwait(false);
                if (parameters.TryGetValue("SessionStarted", out bool sessionStarted))
                {
                    SessionStarted = sessionStarted;
                }

                // When the permission flow reports a grant or a retry is requested, the start/stop
                // command is run. The command toggles on SessionStarted, so it starts only when no
                // session is running.
                if (parameters.TryGetValue("MicrophonePermissionWasGrantedNavParam", out bool permissionGranted)
                    && permissionGranted)
                {
                    StartStopCommand.Execute(null);
                }

                if (parameters.TryGetValue("TryAgainParamKey", out bool success)
                    && success)
                {
                    StartStopCommand.Execute(null);
                }

                // Recomputes the labels on every arrival, because pages that received the shared
                // SettingsModel may have changed tempo or tuning.
                SetPercentageAndFrequency();
            }
            catch (Exception e)
            {
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "Something unexpected went wrong handling navigation arguments", e);
            }
        }

        /// <summary>
        /// Going back always sends the lesson go-back flag. It also sends the best result of this
        /// page's lifetime, converted for the lesson detail page, but only when the conversion
        /// returns something.
        /// </summary>
        protected override Task DefaultGoBackAsync()
        {
            var param = new NavigationParameters();
            param.Add("LessonEntryGoBackNavParamKey", true);
            var completedEntryModel = LessonDetailPageViewModel.ConvertModelToCompletedLessonEntryParameters(_newlyCreatedHighScoreResult);
            if (completedEntryModel != null)
            {
                param.Add("CurrentCompletedLessonEntryNavParamKey", completedEntryModel);
            }

            return GoBackAsync(param);
        }

        public void OnAppearing()
        {
        }

        /// <summary>
        /// Leaving the page ends the session flag. Unlike OnSleep, it does not cancel a pending
        /// autostart.
        /// </summary>
        public void OnDisappearing()
        {
            Stop();
        }

        public void OnResume()
        {
        }

        /// <summary>
        /// Ends the session and also cancels any delayed autostart, so the app does not start
        /// playing in the background once resumed.
        /// </summary>
        public void OnSleep()
        {
            Stop();
            _autoStartCancellationSource.QuietCancel();
        }

        /// <summary>
        /// Reads the item the popup menu passes back under its go-back key. Navigation items are
        /// forwarded as they are. Action items are matched by identifier, and unknown identifiers
        /// are ignored.
        /// </summary>
        public async Task HandlePopupMenuBackNavigationAsync(INavigationParameters parameters)
        {
            if (!parameters.TryGetValue(PopupMenuViewModelBase.GoBackActionNavParamKey, out PopupSubMenuItem subMenuItem))
            {
                return;
            }

            switch (subMenuItem)
            {
                case PopupSubMenuNavigationItem navigationItem:
                    await NavigateAsync(navigationItem.NavigationTarget, navigationItem.NavigationParameters)
                        .ConfigureAwait(false);
                    return;
                case PopupSubMenuActionItem actionItem:
                    switch (actionItem.Identifier)
                    {
                        case "MainPagePopupMenuViewModelPopupMenuActionHelpIdentifier":
                            // Opens the help site in the browser.
                            await OpenInBrowserAsync("https://help.musicapp.example").ConfigureAwait(false);
                            return;
                        case "MainPagePopupMenuViewModelPopupMenuActionReportAProblemIdentifier":
                            await ReportAProblemAsync().ConfigureAwait(false);
                            return;
                        // Toggles the favorite state of the entry's general track: it is added
                        // when not yet a favorite and removed otherwise. Each call queries the
                        // current state first.
                        case "MainPagePopupMenuViewModelPopupMenuActionAddToFavoritesIdentifier":
                            if (await _favoritesManager.IsSongFavoriteAsync(EntryModel.GeneralTrack.Id, this).ConfigureAwait(false) == false)
                            {
                                await _favoritesManager.AddFavoriteSongAsync(EntryModel.GeneralTrack.Id, this).ConfigureAwait(false);
                            }
                            else
                            {
                                await _favoritesManager.RemoveFavoriteSongAsync(EntryModel.GeneralTrack.Id, this).ConfigureAwait(false);
                            }
                            return;
                    }

                    return;
            }
        }

        /// <summary>
        /// Cancels and disposes the autostart source before base cleanup, so a delayed start cannot
        /// fire on a destroyed view model. The null check covers the case where InitializeAsync
        /// never created the source.
        /// </summary>
        protected override Task SafeDestroyAsync()
        {
            _autoStartCancellationSource?.QuietCancelAndDispose();

            return base.SafeDestroyAsync();
        }

        /// <summary>
        /// Seeds missing counters with "0", so the Convert.ToInt32 in TrackBuckets always finds a
        /// parsable number. Keys that already exist keep their counts.
        /// </summary>
        private static void CreateStorageEntriesIfRequired(IEnumerable<string> storageKeys, IMobileStorage storage)
        {
            foreach (var storageKey in storageKeys)
            {
                if (!storage.ContainsKey(storageKey))
                {
                    storage.SetString(storageKey, "0");
                }
            }
        }

        /// <summary>
        /// Enum.GetName returns null when the value is not a defined member of PlayType, and that
        /// null is then what gets tracked.
        /// </summary>
        private static string TryGetNameOfPlayType(ActivitiesEntryBaseModel entryModel)
        {
            return Enum.GetName(typeof(PlayType), entryModel.PlayType);
        }

        /// <summary>
        /// Only clears the session flag. The stopwatch keeps running until the score sheet's stop
        /// callback reaches HandleResultCreation.
        /// </summary>
        private void Stop()
        {
            SessionStarted = false;
        }

        /// <summary>
        /// The stopwatch is stopped first so that its elapsed time is frozen before
        /// CreateResultForEntryAsync reads it. A missing parameter is logged and ends the call.
        /// Listen mode sessions produce no result.
        /// </summary>
        private async Task HandleResultCreation(OnScoreSheetStoppedCommandParameter onScoreSheetStoppedCommandParameter)
        {
            _playtimeTrackingStopwatch.Stop();

            if (onScoreSheetStoppedCommandParameter == null)
            {
                Logger.Error(new HandleResultCreationException("HandleResultCreation was executed without OnScoreSheetStoppedCommandParameter"), "HandleResultCreation was executed without OnScoreSheetStoppedCommandParameter");
                return;
            }

            if (onScoreSheetStoppedCommandParameter.IsListenMode)
            {
                return;
            }

            await CreateResultForEntryAsync(onScoreSheetStoppedCommandParameter.FeedbackProcessingDoneEventArgs).ConfigureAwait(false);
        }

        /// <summary>
        /// Example: a BpmSpeedPercentage of 87.6 formats with N0 as "88%", and a Tune of 440 gives
        /// "440Hz". Before SettingsModel exists, the labels keep their previous values.
        /// </summary>
        private void SetPercentageAndFrequency()
        {
            if (SettingsModel == null)
            {
                return;
            }

            SpeedPercentage = $"{SettingsModel.BpmSpeedPercentage:N0}%";
            Frequency = $"{SettingsModel.UserSettingsModel.PersistentUserSettings.Tune}Hz";
        }

        /// <summary>
        /// Marks the view model busy, which disables both start commands. The result is created on
        /// a background task. That task is awaited only when feedback args exist. Without them it
        /// runs on unawaited, and the busy state ends right away in the finally block.
        /// </summary>
        private async Task CreateResultForEntryAsync(FeedbackProcessingDoneEventArgs feedbackProcessingDoneEventArgs)
        {
            try
            {
                NotifyBusyStart(true);

                // HandleResultCreation stops the stopwatch before calling this method, so a
                // running stopwatch here means the calls came in an unexpected order. It is logged
                // and stopped so the playtime read below is fixed.
                if (_playtimeTrackingStopwatch.IsRunning)
                {
                    Logger.Error(new PlaytimeTrackingException("something is wrong in playtime tracking flow. result creation was triggered but stopwatch is still running"), "something is wrong in playtime tracking flow. result creation was triggered but stopwatch is still running");
                    _playtimeTrackingStopwatch.Stop();
                }

                var createResultsTask = Task.Run(async () =>
                {
                    try
                    {
                        // Clearing the cached user stats starts right away but is awaited only at
                        // the end, so it overlaps with posting the result.
                        var nukeUserStatsTask = _userStatsFetcher.NukeUserStatsAndPlaytimeAsync(App.User.Id, this);

                        // Each value falls back when feedback is missing. The id falls back to the
                        // entry id. The BPM falls back to the session info BPM, then to -1. The
                        // overall score falls back to 0, and the other scores stay null.
                        var id = feedbackProcessingDoneEventArgs?.TrackId ?? EntryModel.Id;

                        var assessedBpm = feedbackProcessingDoneEventArgs?.AssessedBpm ?? SettingsModel?.WelritoSessionInfo?.Bpm ?? -1;
                        var liveFeedback = feedbackProcessingDoneEventArgs?.LiveFeedback;

                        var intonationScore = liveFeedback?.IntonationScoreTotal;
                        var rhythmScore = liveFeedback?.RhythmScoreTotal;
                        //overallScore is not nullable, but we may have to supply it if we don't have anything else
                        var overallScore = liveFeedback?.OverallScoreTotal ?? 0;
                        var tempoScoreTotal = liveFeedback?.TempoScoreTotal;

                        var operationId = _guidGenerator.NewGuid();

                        // A song counts as finished only when live feedback was delivered with the
                        // stop.
                        var finishedSong = liveFeedback != null;

                        // Truncates to whole seconds, so 95.8 s of play is sent as 95.
                        var playTimeIntSeconds = (int)_playtimeTrackingStopwatch.Elapsed.TotalSeconds;

                        string entryType;
                        // Only general track entries produce a server result. Any other entry type
                        // is logged as unsupported and tracked under "NotSupported".
                        switch (EntryModel)
                        {
                            case GeneralTrackEntryModel _:
                                var request = new GeneralTrackResultCreationRequest(
                                    generalTrackId: id,
                                    assessedBpm: assessedBpm,
                                    isPracticeMode: false,
                                    overallScore: overallScore,
                                    playedSeconds: playTimeIntSeconds,
                                    finishedSong: finishedSong)
                                {
                                    IntonationScore = intonationScore,
                                    RhythmScore = rhythmScore,
                                    QualityScore = tempoScoreTotal,
                                    OperationId = operationId
                                };

                                // Failures go to the default handlers with the given message.
                                // Default busy handling is removed because this method already
                                // manages busy state itself. On success, CreateResultModelAsync
                                // builds the model and navigates.
                                await _webRequestManager
                                    .FetchUncachedWithoutCancellation(
                                        client => client.CreateGeneralTrackResultAsync(request))
                                    .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong creating general track result")
                                    .RemoveDefaultBusyHandling()
                                    .OnNewDataAsync(
                                        response =>
                                            CreateResultModelAsync(
                                                response,
                                                liveFeedback,
                                                finishedSong))
                                    .FetchAsync()
                                    .ConfigureAwait(false);

                                entryType = "GeneralTrack";
                                break;
                            default:
                                var entryTypeName = EntryModel.GetType();
                                var message = $"No result created for track ({EntryModel.Id}) cause entry type ({entryTypeName}) not supported.";

                                Logger.Error(new EntryModelTypeUnsupportedException(message), message);

                                entryType = "NotSupported";
                                break;
                        }

                        // Tracking is posted to the main thread because this code runs inside
                        // Task.Run. The null scores are reported as 0 in the tracked data.
                        DeviceService.BeginInvokeOnMainThread(() =>
                        {
                            Track(new Dictionary<string, object>
                            {
                                { "entryType", entryType },
                                { "id", id },
                                { "assessedBpm", assessedBpm },
                                { "assessmentBpm", EntryModel.GeneralTrack.AssessmentBpm },
                                { "isPracticeMode", false },
                                { "intonationScore", intonationScore ?? 0 },
                                { "rhythmScore", rhythmScore ?? 0 },
                                { "overallScore", overallScore },
                                { "tempoScoreTotal", tempoScoreTotal ?? 0 },
                                { "orientation", _deviceOrientationService.CurrentOrientation.ToString() },
                                { "PlayType", TryGetNameOfPlayType(EntryModel) }
                            }, "CreateResultForEntry");

                            TrackResultForFunnel(liveFeedback, entryType);
                        });

                        await nukeUserStatsTask.ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        // Errors inside the background task are only logged. This catch also
                        // covers the unawaited case, where no caller would see them.
                        Logger.Error(e, "Something went wrong handling creating result");
                    }
                });

                if (feedbackProcessingDoneEventArgs != null)
                {
                    await createResultsTask;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Something went wrong awaiting result creation task");
            }
            finally
            {
                NotifyBusyEnd();
            }
        }

        /// <summary>
        /// Assigning ResultModel goes through its setter, which also updates the best result kept
        /// for going back. The entry is updated and the leaderboard caches are cleared before the
        /// results page opens, so a leaderboard opened afterwards has to be fetched again.
        /// </summary>
        private async Task SetOrUpdateResultAsync(double resultOverallScore, ClientAccomplishment resultAccomplishment, ResultModel resultModel)
        {
            ResultModel = resultModel;
            EntryModel.SetOrUpdateResult(resultAccomplishment, resultOverallScore);
            await ClearLeaderboardCacheAsync().ConfigureAwait(false);
            const string navigationTarget = "ResultsPage";
            var navParams = new NavigationParameters();
            navParams.Add("ResultModel", ResultModel);
            navParams.Add("SettingsModel", SettingsModel);

            await NavigateAsync(navigationTarget, navParams).ConfigureAwait(false);
        }

        /// <summary>
        /// Counts real plays locally under two keys: the overall key and the key for the entry
        /// type, for example "RealPlayedEventGeneralTrack". Nothing is counted without live
        /// feedback, and errors are logged rather than rethrown.
        /// </summary>
        private void TrackResultForFunnel(ILiveFeedback liveFeedback, string entryType)
        {
            try
            {
                if (liveFeedback == null)
                {
                    return;
                }

                var key = RealPlayedEvent + entryType;
                var storage = MobileStorageFactory.LocalStorage;
                var storageKeys = new List<string> { RealPlayedEvent, key };

                CreateStorageEntriesIfRequired(storageKeys, storage);

                TrackRealPlayedBuckets(storageKeys, storage, liveFeedback);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Somehting went wrong tracking result with funneltracker");
            }
        }

        /// <summary>
        /// Only plays whose total intonation score is strictly above 20 count as real plays. A
        /// score of exactly 20 is not counted.
        /// </summary>
        private void TrackRealPlayedBuckets(IEnumerable<string> realPlayedStorageKeys, IMobileStorage storage, ILiveFeedback liveFeedback)
        {
            if (liveFeedback.IntonationScoreTotal > 20)
            {
                TrackBuckets(realPlayedStorageKeys, storage);
            }
        }

        /// <summary>
        /// For each key, the stored counter is incremented and saved, and an event is sent for the
        /// counter's power-of-two bucket, which is floor(log2(count)). Counts 1 gives 2n0, counts 2
        /// and 3 give 2n1, counts 4 to 7 give 2n2, and counts 32 to 63 give 2n5. An event fires on
        /// every counted play, not only when the bucket changes.
        /// </summary>
        private void TrackBuckets(IEnumerable<string> storageKeys, IMobileStorage storage)
        {
            foreach (var storageKey in storageKeys)
            {
                var value = Convert.ToInt32(storage.GetString(storageKey));
                value++;
                storage.SetString(storageKey, value.ToString());

                var bucketPow = (int)(Math.Log(value, 2));

                // From a count of 64 on, the bucket is 6 or more and nothing is sent. Return
                // leaves the whole loop, so the keys after this one are neither incremented nor
                // tracked on that call.
                if (bucketPow > 5) return;

                var bucketPostFix = $"2n{bucketPow}";
                _funnelTracker.TrackEvent(storageKey + bucketPostFix, null);
                _facebookTracker.TrackEvent(FacebookAppEvent.ViewedContent, null);
            }
        }

        /// <summary>
        /// Without live feedback, no result model is built and no results page is shown, even
        /// though the server result was already created.
        /// </summary>
        private Task CreateResultModelAsync(ClientGeneralTrackResultClientResultCreationResponse response, ILiveFeedback liveFeedback, bool finishedSong)
        {
            if (liveFeedback == null)
            {
                return Task.CompletedTask;
            }

            return SetOrUpdateResultAsync(
                response.Result.OverallScore,
                response.Result.Accomplishment,
                new ResultModel(
                    response.Result,
                    EntryModel,
                    finishedSong));
        }

        /// <summary>
        /// A challenge entry clears both its own leaderboard and its challenge's leaderboard. A
        /// general track entry clears one leaderboard. Other types clear nothing. Failures are
        /// logged and not rethrown, so navigating to the results page still goes ahead.
        /// </summary>
        private async Task ClearLeaderboardCacheAsync()
        {
            try
            {
                switch (EntryModel)
                {
                    case ChallengeEntryModel challengeEntryModel:
                        await _leaderboardFetcher.NukeChallengeEntryLeaderboardCacheAsync(challengeEntryModel.Id).ConfigureAwait(false);
                        await _leaderboardFetcher.NukeChallengeLeaderboardCacheAsync(challengeEntryModel.Challenge.Id).ConfigureAwait(false);
                        break;
                    case GeneralTrackEntryModel entryModel:
                        await _leaderboardFetcher.NukeGeneralTrackLeaderboardAsync(entryModel.Id).ConfigureAwait(false);
                        break;
                    default:
                        return;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, $"clearing cache for entry with id '{EntryModel.Id}' failed");
            }
        }

        /// <summary>
        /// The mail subject carries the entry title and the general track id. The id is left blank
        /// when the entry has no general track.
        /// </summary>
        private Task ReportAProblemAsync()
        {
            return _mailSender.ContactSupportWithAppInfoAsync(
                this,
                $"Problem with song ({EntryModel.Title} |  {EntryModel.GeneralTrack?.Id} )",
                string.Empty);
        }

        /// <summary>
        /// Loads the score off the calling thread. On failure the error is reported and ScoreSheet
        /// stays null, so both start commands cannot execute for this entry.
        /// </summary>
        private Task ProvideScoreSheetAsync()
        {
            return Task.Run(
                async () =>
                {
                    var musicXmlUrl = _entryModel.GeneralTrack.MusicXmlUrl;
                    try
                    {
                        var score = await _musicXmlLoader.GetScoreAsync(musicXmlUrl, this).ConfigureAwait(false);
                        ScoreSheet = score;
                    }
                    catch (Exception e)
                    {
                        HandleError(
                            ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                            $"Providing ScoreSheet failed for music xml url {musicXmlUrl}",
                            e);
                    }
                });
        }

        /// <summary>
        /// Toggles the session. When no session is running, it starts at once with no delay and no
        /// cancellation. Otherwise it clears the flag and stops the stopwatch, and the playtime
        /// read later uses the time measured up to here.
        /// </summary>
        private Task StartStopAsync(bool startInListenMode)
        {
            if (!SessionStarted)
            {
                return StartAsync(startInListenMode, null, CancellationToken.None);
            }

            SessionStarted = false;
            _playtimeTrackingStopwatch.Stop();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns without doing anything if a session is already running. Calibration is applied
        /// before the optional delay, and cancellation is checked again after it. A cancelled start
        /// is swallowed and leaves SessionStarted false.
        /// </summary>
        private async Task StartAsync(bool startInListenMode, TimeSpan? startDelay, CancellationToken cancellationToken)
        {
            if (SessionStarted)
            {
                return;
            }

            try
            {
                if (!CheckPreconditionsAsync())
                {
                    return;
                }

                if (!startInListenMode)
                {
                    ProvideCalibrationValue();
                }

                if (startDelay != null)
                {
                    await Task.Delay(startDelay.Value, cancellationToken).ConfigureAwait(false);
                }

                // Also catches a cancellation that arrives when no delay was awaited, before any
                // session state is changed.
                cancellationToken.ThrowIfCancellationRequested();

                // Clears the previous result so that the accomplishment bindings reset for the new
                // session. The best result kept for going back is not affected.
                ResultModel = null;
                IsPlayingInListenMode = startInListenMode;
                SessionStarted = true;

                _playtimeTrackingStopwatch.Restart();
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// A stored calibration value is used only if it is greater than 0. Otherwise the delay is
        /// computed from the platform formula and stored for next time. If that computation fails,
        /// AudioDelay is set to null.
        /// </summary>
        private void ProvideCalibrationValue()
        {
            var storedValue = _calibrationValueStorage.GetCalibrationValue(_settingsModel.WelritoSessionInfo);
            if (storedValue != null && storedValue.Value > 0)
            {
                SettingsModel.WelritoSessionInfo.AudioDelay = storedValue.Value;
                return;
            }

            SettingsModel.WelritoSessionInfo.AudioDelay = CalculateAndStoreAudioDelay();
        }

        /// <summary>
        /// The delay is intercept minus coefficient times the natural log of MinDetectFrequency,
        /// with a separate pair of constants for iOS and for other platforms. Example on iOS with a
        /// MinDetectFrequency of 100: ln 100 is about 4.605, and 275.08 minus 20.66 times 4.605
        /// gives about 179.94. Errors are logged and return null, and in that case nothing is
        /// stored.
        /// </summary>
        private double? CalculateAndStoreAudioDelay()
        {
            double audioDelay;
            try
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                {
                    audioDelay = DelayFunctionInterceptIOs - DelayFunctionCoefficientIOs * Math.Log(SettingsModel.WelritoSessionInfo.MinDetectFrequency);
                }
                else
                {
                    audioDelay = DelayFunctionInterceptDroid - DelayFunctionCoefficientDroid * Math.Log(SettingsModel.WelritoSessionInfo.MinDetectFrequency);
                }

                _calibrationValueStorage.SetCalibrationValue(_settingsModel.WelritoSessionInfo, audioDelay);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error while calculating delay value based on log function.");
                return default;
            }

            return audioDelay;
        }

        /// <summary>
        /// Prepares the audio session. As written, it always reports that the preconditions are
        /// met.
        /// </summary>
        private bool CheckPreconditionsAsync()
        {
            _microphonePermissionManager.PrepareAudioSession();

            return true;
        }

        /// <summary>
        /// Prefix shared by the local play counter keys and by the bucketed funnel event names
        /// built in TrackBuckets.
        /// </summary>
        private const string RealPlayedEvent = "RealPlayedEvent";

        /// <summary>
        /// The delay depends on configuration. No configuration at all gives the 250 ms default. A
        /// configured value is used as given. A configuration present but without a value returns
        /// null, and then StartAsync starts with no delay.
        /// </summary>
        private static TimeSpan? GetInitDelayAfterAutostart()
        {
            if (App.Configuration == null)
            {
                return TimeSpan.FromMilliseconds(DefaultInitDelayAfterAutostartMillis);
            }

            if (App.Configuration.InitDelayAfterAutostartMillis != null)
            {
                return TimeSpan.FromMilliseconds(App.Configuration.InitDelayAfterAutostartMillis.Value);
            }

            return null;
        }

        #region IFreeTrialCancellationOfferAware

        /// <summary>
        /// Passes this view model to the offer manager, which decides whether the free trial
        /// cancellation offer is shown.
        /// </summary>
        public Task OnFreeTrialCancellationCheckTriggeredAsync()
        {
            return _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
        }

        #endregion

        /// <summary>
        /// Intercept and coefficient pairs for the log formula in CalculateAndStoreAudioDelay: one
        /// pair for iOS and one for all other platforms.
        /// </summary>
        private const double DelayFunctionInterceptIOs = 275.08;
        private const double DelayFunctionCoefficientIOs = 20.66;
        private const double DelayFunctionInterceptDroid = 339.11907;
        private const double DelayFunctionCoefficientDroid = 19.28211;
    }
}
