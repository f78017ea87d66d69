/*
 * Runs the page where a user plays one song entry against a score sheet. It loads the entry's
 * backing and solo tracks, the instrument and the score, then autostarts a session after a
 * configurable delay. When the score sheet reports a stop, it turns that event into a result sent
 * to the backend. InitializeAsync must run first, because it sets EntryModel and SettingsModel,
 * which many commands and the start paths read. Starts go through StartAsync or the rhythm
 * shortcut; both set SessionStarted and restart a shared stopwatch whose elapsed time becomes the
 * submitted duration. Finished songs then update ResultModel, clear leaderboard caches, open the
 * results page and bump funnel counters in local storage, and the best result of the visit is
 * handed back on go-back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;
using NLog;
using Prism.AppModel;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.ViewModels.Base.PopupMenu;
using Welrito.Mobile.Settings;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.PopupMenuItem;
using Welrito.Mobile.Favorites;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.Helper.Permission.MicrophonePermissionManager;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.SendEmailHelper;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.WebRequestManagement.Api;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Tracking;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.Tracking.FunnelTracking;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.FunnelTracking.Facebook;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.ViewModels.LearnPath;
using Welrito.Mobile.ViewModels._Helper.LeaderboardFetcher;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.ViewModels._Helper.UserStatsFetcher;
using Welrito.Common;
using Welrito.Common.GuidGenerator;
using Welrito.Common.TaskDelayer;
using Welrito.Common.SharedDomain;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Learn;
using Welrito.Mobile.Audio.SoundPlayer;
using Welrito.Mobile.CalibrationValueManagement;
using Xamarin.Essentials;

namespace Welrito.Mobile.ViewModels.MainPage
{
    /// <summary>
    /// Prism drives this view model through the implemented interfaces. InitializeAsync receives
    /// the entry, OnNavigatedTo runs on each arrival, including returns from popups and pages
    /// opened here, and the page and app lifecycle callbacks stop the session. The popup-menu and
    /// free-trial interfaces let other components call back into it.
    /// </summary>
    public class MainContentViewModel : PrismViewModelBase, INavigatedAware, IPageLifecycleAware, IApplicationLifecycleAware, IInitializeAsync,
        IPopupMenuNavigationAwareAsync, IFreeTrialCancellationOfferAware
    {
        /// <summary>
        /// Public so other code can refer to the fallback. GetInitDelayAfterAutostart uses it only
        /// when App.Configuration is null, which gives a 250 ms wait before the autostarted session
        /// begins.
        /// </summary>
        public const int DefaultInitDelayAfterAutostartMillis = 250;
        /// <summary>
        /// Prefix for the funnel counters kept in local storage. TrackResultForFunnel appends the
        /// entry type to form a second, per-type key, and TrackBuckets appends a bucket suffix to
        /// each key when it fires an event.
        /// </summary>
        private const string RealPlayedEvent = "RealPlayedEvent";
        /// <summary>
        /// These four constants form one intercept and coefficient pair per platform.
        /// CalculateAndStoreAudioDelay picks the pair from Device.RuntimePlatform, so any platform
        /// other than iOS uses the Android pair.
        /// </summary>
        private const double DelayFunctionInterceptIOs = 275.08;
        private const double DelayFunctionCoefficientIOs = 20.66;
        private const double DelayFunctionInterceptDroid = 339.11907;
        private const double DelayFunctionCoefficientDroid = 19.28211;

        private readonly IDeviceOrientationService _deviceOrientationService;
        private readonly IToastMessenger _toastMessenger;
        private readonly IMicrophonePermissionManager _microphonePermissionManager;
        private readonly IWebRequestManager _webRequestManager;
        private readonly IFunnelTracker _funnelTracker;
        private readonly ILeaderboardFetcher _leaderboardFetcher;
        private readonly ILearnPathProgressFetcher _learnPathProgressFetcher;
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
        private readonly IAppSoundPlayer _appSoundPlayer;
        private readonly ITaskDelayer _taskDelayer;

        /// <summary>
        /// Guards the single pending autostart. InitializeAsync cancels and replaces it, OnSleep
        /// only cancels it, and SafeDestroyAsync cancels and disposes it. It stays null until
        /// InitializeAsync receives an entry model.
        /// </summary>
        private CancellationTokenSource _autoStartCancellationSource;
        /// <summary>
        /// Guards the delayed woosh sound of the repeat hint. It is replaced on every enable and
        /// only cancelled on disable, so disposal of a cancelled source waits for the next enable.
        /// </summary>
        private CancellationTokenSource _repeatHintCancellationSource;

        /// <summary>
        /// Snapshot of the best result of this page visit. Only the ResultModel setter writes it,
        /// and DefaultGoBackAsync reads it. Unlike ResultModel, it is not reset to null when a new
        /// session starts.
        /// </summary>
        private ResultModel _newlyCreatedHighScoreResult;
        private MainPageSettingsModel _settingsModel;
        private MusicXml.Lib.Domain.Score _scoreSheet;
        private ActivitiesEntryBaseModel _entryModel;
        private ResultModel _resultModel;
        private string _speedPercentage;
        private string _frequency;
        private bool _showRepeatHint;
        private bool _showPartCompletedHint;

        private ICommand _openPopupMenuCommand;
        private ICommand _errorOccuredInScoreSheetCommand;
        private ICommand _onScoreSheetStoppedCommand;
        private ICommand _onRecognitionIssueOccuredCommand;
        private ICommand _minZoomReachedInScoreSheetCommand;
        private ICommand _maxZoomReachedInScoreSheetCommand;
        private ICommand _repeatHintEnabledCommand;
        private ICommand _repeatHintDisabledCommand;
        private ICommand _partCompletedHintEnabledCommand;
        private ICommand _partCompletedHintDisabledCommand;
        private ICommand _navigateToLeaderboardsPage;
        private ICommand _navigateToTuneCalibrationPageCommand;
        private ICommand _navigateToTempoSelectionPageCommand;
        private ICommand _navigateToDelayCalibrationPageCommand;
        private ICommand _navigateToMainPageSettingsPageCommand;
        private ICommand _navigateToVolumeSettingsPopUpPageCommand;
        private ICommand _startStopCommand;
        private ICommand _startStopRhythmGameCommand;
        private ICommand _startStopListenCommand;
        private ICommand _playCurrentNotePickerNoteCommand;

        /// <summary>
        /// Backing fields for the session state. The SessionStarted setter also refreshes
        /// ShowRhythmGameTapArea and ShowNotePickerListenButton.
        /// </summary>
        private bool _sessionStarted;
        private bool _isPlayingInListenMode;
        /// <summary>
        /// Measures the playing time of one session. Start paths call Restart, and stop paths and
        /// HandleResultCreation call Stop. CreateResultForEntryAsync sends the elapsed whole
        /// seconds as the result duration.
        /// </summary>
        private readonly Stopwatch _playtimeTrackingStopwatch = new Stopwatch();

        public MainPageSettingsModel SettingsModel
        {
            get => _settingsModel;
            set => SetProperty(ref _settingsModel, value);
        }

        public MusicXml.Lib.Domain.Score ScoreSheet
        {
            get => _scoreSheet;
            set => SetProperty(ref _scoreSheet, value);
        }

        public ActivitiesEntryBaseModel EntryModel
        {
            get => _entryModel;
            set
            {
                // SetProperty runs before the extra notification, so bindings re-read
                // IsShowingLeaderBoard, which the getter derives from EntryModel, against the new
                // entry.
                SetProperty(ref _entryModel, value);
                RaisePropertyChanged(nameof(IsShowingLeaderBoard));
            }
        }

        public bool IsShowingLeaderBoard
        {
            get
            {
                // Leaderboards are hidden for Control play. Learn path entries additionally
                // require IsExam.
                var isLeaderboardAllowed = !(EntryModel?.GeneralTrack?.PlayType == PlayType.Control);
                if (EntryModel is LearnPathExerciseEntry learnPathEntry)
                {
                    isLeaderboardAllowed = isLeaderboardAllowed && learnPathEntry.IsExam;
                }

                // With no entry model, or one without a general track, the play type comparison is
                // false, so the result is true unless a learn path exercise is not an exam.
                // Example: a general track in Control play gives false, and a learn path exam in
                // Rhythm play gives true.
                return isLeaderboardAllowed;
            }
        }

        public ResultModel ResultModel
        {
            get => _resultModel;
            // The first non-null result is always kept. After that, it is replaced only by a
            // result whose entry has a strictly higher highscore. Setting null never clears it.
            set
            {
                // Example: results with highscores 80, then 70, then 90 leave the snapshot at 80
                // after the second set and at 90 after the third. If the first kept result has no
                // ActivitiesEntryBaseModel, the else branch never replaces it, so that first
                // result stays for the rest of the visit.
                if (_newlyCreatedHighScoreResult == null && value != null)
                {
                    _newlyCreatedHighScoreResult = value;
                }
                else if (_newlyCreatedHighScoreResult?.ActivitiesEntryBaseModel != null)
                {
                    if (value?.ActivitiesEntryBaseModel != null && value.ActivitiesEntryBaseModel.Highscore > _newlyCreatedHighScoreResult.ActivitiesEntryBaseModel.Highscore)
                    {
                        _newlyCreatedHighScoreResult = value;
                    }
                }

                // HasAccomplishment is computed from ResultModel, so it is raised after every set.
                // That includes the null set at session start, which hides the previous
                // accomplishment.
                SetProperty(ref _resultModel, value);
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

        public bool ShowRepeatHint
        {
            get => _showRepeatHint;
            set => SetProperty(ref _showRepeatHint, value);
        }

        public bool ShowPartCompletedHint
        {
            get => _showPartCompletedHint;
            set => SetProperty(ref _showPartCompletedHint, value);
        }

        /// <summary>
        /// True only when a result is present and carries an accomplishment. It becomes false when
        /// StartAsync or StartStopRhythmGame clears ResultModel.
        /// </summary>
        public bool HasAccomplishment => ResultModel?.Accomplishment != null;

        /// <summary>
        /// When SettingsModel is null the comparison is false, so the tap area stays hidden before
        /// initialization. IsPlayingInListenMode raises no notification for this property. The
        /// start paths therefore assign it before SessionStarted, whose setter then refreshes this
        /// value.
        /// </summary>
        public bool ShowRhythmGameTapArea => SettingsModel?.WelritoSessionInfo.PlayType == PlayType.Rhythm && SessionStarted && !IsPlayingInListenMode;

        /// <summary>
        /// Shown only for Control play while a session runs. It is refreshed only through the
        /// SessionStarted setter.
        /// </summary>
        public bool ShowNotePickerListenButton => SettingsModel?.WelritoSessionInfo.PlayType == PlayType.Control && SessionStarted;

        public ICommand OpenPopupMenuCommand
        {
            // Each command getter here creates its command on first read and caches it in the
            // backing field, so bindings always get the same instance. This one opens the popup
            // menu with the session settings, the user settings and the current entry. A chosen
            // item comes back through OnNavigatedTo under
            // PopupMenuViewModelBase.GoBackActionNavParamKey.
            get => _openPopupMenuCommand ?? (_openPopupMenuCommand = new BusinessAwareDelegateCommand(this,
                GetCommandName(nameof(OpenPopupMenuCommand)), () =>
                {
                    var popupPageName = "MainPagePopupMenu";
                    var popupMenuParameters = new NavigationParameters
                    {
                        {"SettingsModel", SettingsModel},
                        {"UserSettingsModel", _userSettingsModel},
                        {"CurrentEntryModel", EntryModel}
                    };

                    return NavigateAsync(popupPageName, popupMenuParameters, null, true);
                }));
        }

        public ICommand ErrorOccuredInScoreSheetCommand
        {
            get => _errorOccuredInScoreSheetCommand ?? (_errorOccuredInScoreSheetCommand =
                       new BusinessAwareDelegateCommand<OnScoreSheetErrorOccuredCommandParameter>(this,
                           GetCommandName(nameof(ErrorOccuredInScoreSheetCommand)),
                           (onScoreSheetErrorOccuredCommandParameter) =>
                           {
                               // The parameter carries the message shown to the user, a log text
                               // that is prefixed here, and the exception. All three go to the
                               // base HandleError.
                               HandleError(onScoreSheetErrorOccuredCommandParameter.ErrorMessage,
                                   $"An error occurred in score sheet: {onScoreSheetErrorOccuredCommandParameter.LogText}",
                                   onScoreSheetErrorOccuredCommandParameter.Exception);
                           }));
        }

        public ICommand OnScoreSheetStoppedCommand
        {
            // The score sheet raises this when playback ends. Its parameter says whether the run
            // was in listen mode and carries the feedback arguments that become the submitted
            // result.
            get => _onScoreSheetStoppedCommand ?? (_onScoreSheetStoppedCommand =
                       new TrackableDelegateCommand<OnScoreSheetStoppedCommandParameter>(this,
                           GetCommandName(nameof(OnScoreSheetStoppedCommand)),
                           (onScoreSheetStoppedCommandParameter) => HandleResultCreation(onScoreSheetStoppedCommandParameter)));
        }

        public ICommand OnRecognitionIssueOccuredCommand
        {
            // Whether a popup appears at all depends on the storage flag read in
            // HandleAudioRecognitionIssueAsync.
            get => _onRecognitionIssueOccuredCommand ?? (_onRecognitionIssueOccuredCommand =
                       new BusinessAwareDelegateCommand(this, GetCommandName(nameof(OnRecognitionIssueOccuredCommand)),
                           () => HandleAudioRecognitionIssueAsync()));
        }

        public ICommand MinZoomReachedInScoreSheetCommand
        {
            get => _minZoomReachedInScoreSheetCommand ?? (_minZoomReachedInScoreSheetCommand =
                       new BusinessAwareDelegateCommand(this, GetCommandName(nameof(MinZoomReachedInScoreSheetCommand)),
                           () =>
                           {
                               // Both zoom-limit commands only show a short localized toast; they
                               // change nothing on the score sheet.
                               _toastMessenger.ShortAlert(ResxHelper.Localize("MainPageMinZoomToastMessage"));
                           }));
        }

        public ICommand MaxZoomReachedInScoreSheetCommand
        {
            get => _maxZoomReachedInScoreSheetCommand ?? (_maxZoomReachedInScoreSheetCommand =
                       new BusinessAwareDelegateCommand(this, GetCommandName(nameof(MaxZoomReachedInScoreSheetCommand)),
                           () =>
                           {
                               _toastMessenger.ShortAlert(ResxHelper.Localize("MainPageMaxZoomToastMessage"));
                           }));
        }

        public ICommand RepeatHintEnabledCommand
        {
            get => _repeatHintEnabledCommand ?? (_repeatHintEnabledCommand = new TrackableDelegateCommand(this,
                       GetCommandName(nameof(RepeatHintEnabledCommand)),
                       async () =>
                       {
                           ShowRepeatHint = true;
                           // A new enable cancels the earlier pending woosh, so only the latest
                           // hint plays it.
                           _repeatHintCancellationSource.QuietCancelAndDispose();
                           _repeatHintCancellationSource = new CancellationTokenSource();

                           try
                           {
                               // The wait length comes from
                               // LearnFeedbackProcessor.WaitingTimeBeforePlayingWoosh.
                               // ConfigureAwait(true) resumes on the captured context, so the
                               // sound call runs where the command was invoked.
                               await _taskDelayer.DelayAsync(LearnFeedbackProcessor.WaitingTimeBeforePlayingWoosh, _repeatHintCancellationSource.Token)
                                   .ConfigureAwait(true);
                           }
                           catch (OperationCanceledException)
                           {
                               // Disabling the hint within the waiting time suppresses the sound.
                               return;
                           }

                           await _appSoundPlayer.PlayAsync("woosh", false).ConfigureAwait(true);
                       }));
        }

        public ICommand RepeatHintDisabledCommand
        {
            get => _repeatHintDisabledCommand ?? (_repeatHintDisabledCommand = new BusinessAwareDelegateCommand(this,
                       GetCommandName(nameof(RepeatHintDisabledCommand)),
                       () =>
                       {
                           ShowRepeatHint = false;
                           // The flag is cleared before cancelling, so the hint hides at once even
                           // while the sound wait is still pending. The source is only cancelled
                           // here and is disposed when the next enable replaces it.
                           _repeatHintCancellationSource.QuietCancel();
                       }));
        }

        public ICommand PartCompletedHintEnabledCommand
        {
            get => _partCompletedHintEnabledCommand ?? (_partCompletedHintEnabledCommand = new TrackableDelegateCommand(
                       this, GetCommandName(nameof(PartCompletedHintEnabledCommand)), async () =>
                       {
                           // Unlike the repeat hint, the part-completed hint has no delayed sound;
                           // enabling and disabling only toggle ShowPartCompletedHint.
                           ShowPartCompletedHint = true;
                       }));
        }

        public ICommand PartCompletedHintDisabledCommand
        {
            get => _partCompletedHintDisabledCommand ?? (_partCompletedHintDisabledCommand = new BusinessAwareDelegateCommand(
                       this, GetCommandName(nameof(PartCompletedHintDisabledCommand)),
                       () =>
                       {
                           ShowPartCompletedHint = false;
                       }));
        }


        public ICommand NavigateToLeaderboardsPage
        {
            get => _navigateToLeaderboardsPage ?? (_navigateToLeaderboardsPage =
                       new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToLeaderboardsPage)),
                           async () =>
                           {
                               // This reads the backing field, so EntryModel must be set. Entries
                               // that are neither challenges nor general tracks do nothing.
                               var paramId = _entryModel.Id;
                               string paramName;

                               // The navigation parameter key depends on the entry type, while the
                               // value is always the entry id. Example: a challenge entry sends
                               // its id under the challenge-entry key, and a general track sends
                               // its id under the general-track key.
                               switch (EntryModel)
                               {
                                   case ChallengeEntryModel _:
                                       paramName = "LeaderboardChallengeEntryIdNavigationParamName";
                                       break;
                                   case GeneralTrackEntryModel _:
                                       paramName = "LeaderboardGeneralTrackIdNavigationParamName";
                                       break;
                                   default:
                                       return;
                               }

                               var leaderboardNavParameters = new NavigationParameters
                               {
                                   {
                                       paramName, paramId
                                   }
                               };
                               await NavigateAsync("LeaderboardPage", leaderboardNavParameters)
                                   .ConfigureAwait(false);
                           }));
        }

        public ICommand NavigateToTuneCalibrationPageCommand
        {
            get => _navigateToTuneCalibrationPageCommand ?? (_navigateToTuneCalibrationPageCommand = new BusinessAwareDelegateCommand(this,
                       GetCommandName(nameof(NavigateToTuneCalibrationPageCommand)),
                       () =>
                       {
                           // Violin users get a dedicated tuner that does not receive the settings
                           // model.
                           if (_currentInstrumentHelper.GetInstrumentGroupInternalName() == "Violin")
                           {
                               return NavigateAsync("ViolinTunerPage");
                           }

                           // Other instruments get the generic tune calibration page, which
                           // receives SettingsModel. On return, OnNavigatedTo recomputes Frequency
                           // from SettingsModel.UserSettingsModel.
                           var navParameters = new NavigationParameters
                           {
                               {
                                   "SettingsModel", SettingsModel
                               }
                           };

                           return NavigateAsync("TuneCalibrationPage", navParameters);
                       }));
        }

        public ICommand NavigateToTempoSelectionPageCommand
        {
            get => _navigateToTempoSelectionPageCommand ?? (_navigateToTempoSelectionPageCommand = new BusinessAwareDelegateCommand(this,
                       GetCommandName(nameof(NavigateToTempoSelectionPageCommand)),
                       () =>
                       {
                           // The tempo, delay and volume pages receive only SettingsModel; the
                           // main settings page also gets the user settings model. On return,
                           // OnNavigatedTo recomputes the SpeedPercentage and Frequency labels.
                           var navParameters = new NavigationParameters { { "SettingsModel", SettingsModel } };

                           return NavigateAsync("TempoSelectionPopupPage", navParameters);
                       }));
        }

        public ICommand NavigateToDelayCalibrationPageCommand
        {
            get => _navigateToDelayCalibrationPageCommand ?? (_navigateToDelayCalibrationPageCommand = new BusinessAwareDelegateCommand(this,
                       GetCommandName(nameof(NavigateToDelayCalibrationPageCommand)),
                       () =>
                       {
                           var navParameters = new NavigationParameters { { "SettingsModel", SettingsModel } };

                           return NavigateAsync("DelayCalibrationPage", navParameters);
                       }));
        }

        public ICommand NavigateToMainPageSettingsPageCommand
        {
            get => _navigateToMainPageSettingsPageCommand ?? (_navigateToMainPageSettingsPageCommand = new BusinessAwareDelegateCommand(this,
                       GetCommandName(nameof(NavigateToMainPageSettingsPageCommand)),
                       () =>
                       {
                           var navParameters = new NavigationParameters { { "SettingsModel", SettingsModel }, { "UserSettingsModel", _userSettingsModel } };
                           return NavigateAsync("MainPageSettingsPage", navParameters);
                       }));
        }

        public ICommand NavigateToVolumeSettingsPopUpPageCommand
        {
            get => _navigateToVolumeSettingsPopUpPageCommand ?? (_navigateToVolumeSettingsPopUpPageCommand = new BusinessAwareDelegateCommand(
                       this, GetCommandName(nameof(NavigateToVolumeSettingsPopUpPageCommand)),
                       () =>
                       {
                           var navParameters = new NavigationParameters
                               { { "SettingsModel", SettingsModel } };

                           return NavigateAsync("MainPageVolumeSettingsPopupPage", navParameters);
                       }));
        }

        public ICommand StartStopCommand
        {
            get => _startStopCommand ?? (_startStopCommand = new BusinessAwareDelegateCommand(this,
                       GetCommandName(nameof(StartStopCommand)),
                       () =>
                       {
                           // InitializeAsync tracks the same event name with an autostart flag, so
                           // manual and automatic starts share one event. The canExecute delegate
                           // keeps the command disabled until a score sheet is loaded and while
                           // the view model is busy.
                           _funnelTracker.TrackEvent("StartStopCommandEvent");
                           return StartStopAsync(false);
                       },
                       () => ScoreSheet != null && !IsBusy));
        }

        public ICommand StartStopRhythmGameCommand
        {
            get => _startStopRhythmGameCommand ?? (_startStopRhythmGameCommand = new BusinessAwareDelegateCommand(this,
                       GetCommandName(nameof(StartStopRhythmGameCommand)),
                       () =>
                       {
                           // Rhythm play toggles through StartStopRhythmGame, which skips the
                           // precondition checks and calibration of StartAsync. It is synchronous,
                           // so the lambda returns no task.
                           StartStopRhythmGame();
                       },
                       () => ScoreSheet != null && !IsBusy));
        }

        public ICommand StartStopListenCommand
        {
            get => _startStopListenCommand ?? (_startStopListenCommand = new BusinessAwareDelegateCommand(this,
                       GetCommandName(nameof(StartStopListenCommand)),
                       async () =>
                       {
                           _funnelTracker.TrackEvent("StartStopListenCommandEvent");
                           // Listen mode runs the same toggle with startInListenMode true. On
                           // start this skips the challenge check, the microphone permission check
                           // and calibration.
                           await StartStopAsync(true).ConfigureAwait(false);
                       },
                       () => ScoreSheet != null && !IsBusy));
        }

        public ICommand PlayCurrentNotePickerNoteCommand
        {
            // This command is not created here. It holds whatever is assigned from outside and is
            // null until then, and the setter raises a change so bindings pick up the new
            // instance.
            get => _playCurrentNotePickerNoteCommand;
            set => SetProperty(ref _playCurrentNotePickerNoteCommand, value);
        }

        public bool SessionStarted
        {
            get => _sessionStarted;
            set
            {
                // The setter always raises both dependent properties after SetProperty, even when
                // the value did not change.
                SetProperty(ref _sessionStarted, value);
                RaisePropertyChanged(nameof(ShowRhythmGameTapArea));
                RaisePropertyChanged(nameof(ShowNotePickerListenButton));
            }
        }

        public bool IsPlayingInListenMode
        {
            get => _isPlayingInListenMode;
            // ShowRhythmGameTapArea reads this flag, but this setter raises no notification for
            // it; the SessionStarted setter does that.
            set => SetProperty(ref _isPlayingInListenMode, value);
        }

        public MainContentViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IToastMessenger toastMessenger,
            IMicrophonePermissionManager microphonePermissionManager, IWebRequestManager webRequestManager, IAuthManager authManager,
            IMusicXmlLoader musicXmlLoader, ICurrentInstrumentHelper currentInstrumentHelper, IMobileStorageFactory mobileStorageFactory,
            IFunnelTracker funnelTracker, ILeaderboardFetcher leaderboardFetcher, ILearnPathProgressFetcher learnPathProgressFetcher,
            IFileDownloadManager fileDownloadManager, IGuidGenerator guidGenerator, IDeviceOrientationService deviceOrientationService,
            IUserSettingsManager userSettingsManager, IFavoritesManager favoritesManager, IMailSender mailSender, IUserStatsFetcher userStatsFetcher,
            IMainThreadService mainThreadService, ICalibrationValueStorage calibrationValueStorage, IFacebookTracker facebookTracker,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager, IAppSoundPlayer appSoundPlayer, ITaskDelayer taskDelayer,
            IEnvironmentProvider environmentProvider) : base(
            navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService,
            LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _toastMessenger = toastMessenger;
            _deviceOrientationService = deviceOrientationService;
            _microphonePermissionManager = microphonePermissionManager;
            _webRequestManager = webRequestManager;
            _musicXmlLoader = musicXmlLoader;
            _currentInstrumentHelper = currentInstrumentHelper;
            _funnelTracker = funnelTracker;
            _learnPathProgressFetcher = learnPathProgressFetcher;
            _fileDownloadManager = fileDownloadManager;
            _guidGenerator = guidGenerator;
            _leaderboardFetcher = leaderboardFetcher;
            _learnPathProgressFetcher = learnPathProgressFetcher;
            _favoritesManager = favoritesManager;
            _mailSender = mailSender;
            _userStatsFetcher = userStatsFetcher;
            _calibrationValueStorage = calibrationValueStorage;
            _facebookTracker = facebookTracker;
            _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;
            // The permission manager gets a callback that navigates through this view model. Its
            // request flow therefore uses this page's navigation, and a grant can return here
            // through OnNavigatedTo.
            _microphonePermissionManager.NavigateToRequestPermissionFlowHandler = page => NavigateAsync(page);

            // One user settings model is created per view model. It is shared through navigation
            // parameters with the popup menu, the settings pages and the recognition-issue popup.
            _userSettingsModel = userSettingsManager.CreateModel();
            _appSoundPlayer = appSoundPlayer;
            _taskDelayer = taskDelayer;
            // Tracked on every construction, before any initialization.
            _funnelTracker.TrackEvent("MainPageEvent");
        }


        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // Without an EntryModel parameter the method does nothing: no downloads, no settings
            // model, no score sheet and no autostart. Later code that reads EntryModel or
            // SettingsModel depends on this branch having run.
            if (parameters.TryGetValue<ActivitiesEntryBaseModel>("EntryModel", out var entryModel))
            {
                EntryModel = entryModel;
                Title = entryModel.Title;

                // Both downloads start before either is awaited, so they run in parallel. With
                // CancellationToken.None they cannot be cancelled from here.
                var backingTrackDataTask = _fileDownloadManager.DownloadFileFromUrlAsync(EntryModel.GeneralTrack.BackingTrackUrl, CancellationToken.None);
                var soloTrackDataTask = _fileDownloadManager.DownloadFileFromUrlAsync(EntryModel.GeneralTrack.SoloTrackUrl, CancellationToken.None);
                // Both tracks must finish downloading before the settings model reads their
                // results. A download failure throws out of InitializeAsync before the autostart.
                await Task.WhenAll(backingTrackDataTask, soloTrackDataTask).ConfigureAwait(false);

                var currentInstrumentModel = _currentInstrumentHelper.GetCurrentCachedInstrument();

                // Client-instrumentModel does not yet contain transposition value -> has to be fetched
                if (currentInstrumentModel.Transposition == 0 && !MobileStorageFactory.LocalStorage.ContainsKey("instrument-transposition-loaded"))
                {
                    // The instrument is fetched only when its cached transposition is zero and the
                    // storage flag is absent. The flag is written only after a non-null response
                    // has been persisted, so an empty response is retried on the next
                    // initialization. One success stops all later fetches, whichever instrument is
                    // current.
                    var currentInstrumentId = currentInstrumentModel.Id;
                    var response =
                            await _webRequestManager
                                .FetchCached(this, (client, ct) => client.GetInstrumentByIdAsync(currentInstrumentId, ct), nameof(MainContentViewModel), "InitializeAsync-getinstrument"
                                    , currentInstrumentModel.Id)
                                .FetchAndGetOrRethrowAsync(this);

                    if (response != null)
                    {
                        var fetchedInstrumentModel = new InstrumentModel(response);
                        // Current instrument model is persisted in CurrentInstrumentHelper.cs
                        await _currentInstrumentHelper.PersistAsync(fetchedInstrumentModel);
                        currentInstrumentModel = fetchedInstrumentModel;

                        MobileStorageFactory.LocalStorage.SetBool("instrument-transposition-loaded", true);
                    }
                    else
                    {
                        // A missing instrument is only logged. Initialization continues with the
                        // cached model, whose transposition stays zero.
                        var msg = $"no instrument found for id {currentInstrumentId}";
                        Logger.Error(new NoInstrumentFoundForIdException(msg), msg);
                    }
                }

                // Reading Result here does not block, because Task.WhenAll has already completed
                // both tasks. The settings model combines the entry, the instrument, both
                // downloaded tracks and the shared user settings.
                SettingsModel = new MainPageSettingsModel(EntryModel, currentInstrumentModel, backingTrackDataTask.Result, soloTrackDataTask.Result,
                    _userSettingsModel);

                // Fills the speed and tune labels as soon as SettingsModel exists; OnNavigatedTo
                // refreshes them again later.
                SetPercentageAndFrequency();

                // Autostart is scheduled only after the score sheet load has finished.
                // StartStopCommand stays disabled while ScoreSheet is null.
                await ProvideScoreSheetAsync().ConfigureAwait(false);

                // The play type comes from the entry model itself, not from SettingsModel. An
                // undefined enum value is sent as null, because Enum.GetName returns null for it.
                Track(new Dictionary<string, object>
                {
                    {
                        "PlayType", TryGetNameOfPlayType(entryModel)
                    }
                },
                    "MainPageInitialized");

                // Example: with no configuration the delay is 250 ms. A configured 0 still passes
                // a zero span through Task.Delay, and a configured null starts without any
                // Task.Delay call.
                var initDelayAfterAutostart = GetInitDelayAfterAutostart();
                _funnelTracker.TrackEvent("StartStopCommandEvent", new Dictionary<string, object>
                {
                    {
                        "autostart", true
                    }
                });

                // Any pending autostart from an earlier initialization is cancelled, so only one
                // delayed start can fire.
                _autoStartCancellationSource.QuietCancelAndDispose();
                // This new source is the one that OnSleep and SafeDestroyAsync later cancel.
                _autoStartCancellationSource = new CancellationTokenSource();

                // Not awaited, so initialization returns while the start waits for its delay.
                StartAsync(false, initDelayAfterAutostart, _autoStartCancellationSource.Token);
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// OnNavigatedTo returns void in the interface, so as async void its exceptions cannot be
        /// observed by the caller. The whole body is therefore wrapped in one try, and any failure
        /// goes to HandleError instead of escaping.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // Popup menu results are awaited first, so a navigation or action chosen in the
                // popup completes before any session flags are applied.
                await HandlePopupMenuBackNavigationAsync(parameters).ConfigureAwait(false);


                // handle session start stop on screen (badge)
                if (parameters.TryGetValue<bool>("SessionStarted", out var sessionStarted))
                {
                    // Lets a returning page set the session flag directly, for example to show the
                    // session as stopped.
                    SessionStarted = sessionStarted;
                }

                // handle microphone permission flow (start again if the flow was successfully passed)
                if (parameters.TryGetValue<bool>("MicrophonePermissionWasGrantedNavParam", out var wasGranted) && wasGranted)
                {
                    // StartStopCommand toggles. It starts the session here because a failed
                    // permission check returns from StartAsync before SessionStarted is set.
                    StartStopCommand.Execute(null);
                }

                // handle 'try again' from result page:
                if (parameters.TryGetValue<bool>("TryAgainParamKey", out var hasTryAgainParamKeyBeenSet) && hasTryAgainParamKeyBeenSet)
                {
                    // A rhythm session is restarted via the rhythm command, which bypasses the
                    // permission and challenge checks.
                    if (SettingsModel.WelritoSessionInfo.PlayType == PlayType.Rhythm)
                    {
                        StartStopRhythmGameCommand.Execute(null);
                    }
                    else
                    {
                        // Other play types go through StartStopCommand. With SessionStarted false,
                        // it runs the full StartAsync path, including the challenge and permission
                        // checks.
                        StartStopCommand.Execute(null);
                    }
                }

                // Runs on every arrival, so the labels are recomputed from SettingsModel after
                // returning from any page.
                SetPercentageAndFrequency();
            }
            catch (Exception e)
            {
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    "Something unexpected went wrong handling navigation arguments", e);
            }
        }

        protected override Task DefaultGoBackAsync()
        {
            // The go-back flag is always sent. The completed-lesson data is added only when
            // converting the snapshot yields a value.
            var nvParams = new NavigationParameters { { "LessonEntryGoBackNavParamKey", true } };
            // The best result from this visit, not the last one, is handed back to the lesson
            // page.
            var lessonEntryParameters = LessonDetailPageViewModel.ConvertModelToCompletedLessonEntryParameters(_newlyCreatedHighScoreResult);
            if (lessonEntryParameters != null)
            {
                nvParams.Add("CurrentCompletedLessonEntryNavParamKey", lessonEntryParameters);
            }

            return GoBackAsync(nvParams);
        }

        public void OnAppearing()
        {
        }

        public void OnDisappearing()
        {
            // Leaving the page only clears SessionStarted. The stopwatch and the pending autostart
            // are left alone here, while OnSleep also cancels the autostart.
            Stop();
        }

        public void OnResume()
        {
        }

        public void OnSleep()
        {
            Stop();
            // Sleep cancels a pending autostart, but the source is kept. Disposal happens only on
            // destroy or re-initialization.
            _autoStartCancellationSource.QuietCancel();
        }

        public async Task HandlePopupMenuBackNavigationAsync(INavigationParameters parameters)
        {
            // Only parameters sent back by the popup menu under its go-back key are handled; any
            // other arrival passes through unchanged.
            if (parameters.TryGetValue<PopupSubMenuItem>(PopupMenuViewModelBase.GoBackActionNavParamKey, out var popupMenuSubItem))
            {
                switch (popupMenuSubItem)
                {
                    case PopupSubMenuNavigationItem popupSubMenuNavigationItem:
                        // A navigation item carries its own target and parameters, which are used
                        // as given.
                        await NavigateAsync(popupSubMenuNavigationItem.NavigationTarget, popupSubMenuNavigationItem.NavigationParameters)
                            .ConfigureAwait(false);
                        break;
                    case PopupSubMenuActionItem popupSubMenuActionItem:
                        // Action items are matched by identifier, and an identifier not listed
                        // here is ignored.
                        switch (popupSubMenuActionItem.Identifier)
                        {
                            case "MainPagePopupMenuViewModelPopupMenuActionHelpIdentifier":
                                // The help action opens a fixed help site in the browser.
                                await OpenInBrowserAsync("https://help.musicapp.example").ConfigureAwait(false);
                                break;
                            case "MainPagePopupMenuViewModelPopupMenuActionReportAProblemIdentifier":
                                await ReportAProblemAsync().ConfigureAwait(false);
                                break;
                            case "MainPagePopupMenuViewModelPopupMenuActionAddToFavoritesIdentifier":
                                // Toggles the favorite state of the entry's general track: the
                                // current state is read first, then the opposite call is made.
                                // Example: a track that is not a favorite is added, and choosing
                                // the item again removes it.
                                if (!await _favoritesManager.IsSongFavoriteAsync(EntryModel.GeneralTrack.Id, this).ConfigureAwait(false))
                                {
                                    await _favoritesManager.AddFavoriteSongAsync(EntryModel.GeneralTrack.Id, this).ConfigureAwait(false);
                                }
                                else
                                {
                                    await _favoritesManager.RemoveFavoriteSongAsync(EntryModel.GeneralTrack.Id, this).ConfigureAwait(false);
                                }

                                break;
                        }

                        break;
                }
            }
        }

        protected override Task SafeDestroyAsync()
        {
            // Null-conditional because the source exists only after InitializeAsync received an
            // entry. A pending autostart is cancelled before the base cleanup runs.
            _autoStartCancellationSource?.QuietCancelAndDispose();
            return base.SafeDestroyAsync();
        }

        private static void CreateStorageEntriesIfRequired(IEnumerable<string> storageKeys, IMobileStorage storage)
        {
            foreach (var key in storageKeys)
            {
                // Only missing keys are seeded with "0". Existing counts are left as they are, so
                // TrackBuckets can parse every key in the list.
                if (!storage.ContainsKey(key))
                {
                    storage.SetString(key, "0");
                }
            }
        }

        private static string TryGetNameOfPlayType(ActivitiesEntryBaseModel entryModel)
        {
            // Enum.GetName returns null for a value that is not a defined PlayType member, so the
            // name sent to tracking can be null.
            return Enum.GetName(typeof(PlayType), entryModel.PlayType);
        }

        private void Stop()
        {
            // Only the session flag flips. Result creation still depends on the score sheet
            // raising OnScoreSheetStoppedCommand.
            SessionStarted = false;
        }

        private async Task HandleResultCreation(OnScoreSheetStoppedCommandParameter onScoreSheetStoppedCommandParameter)
        {
            // Stopping first fixes the playtime even when the call returns early below.
            _playtimeTrackingStopwatch.Stop();

            if (onScoreSheetStoppedCommandParameter == null)
            {
                Logger.Error(new HandleResultCreationException(
                    $"{nameof(HandleResultCreation)} was executed without {nameof(OnScoreSheetStoppedCommandParameter)}"),
                    $"{nameof(HandleResultCreation)} was executed without {nameof(OnScoreSheetStoppedCommandParameter)}");
                return;
            }

            // Listen-mode sessions never produce a result.
            if (onScoreSheetStoppedCommandParameter.IsListenMode)
            {
                return;
            }

            // Only non-listen runs with a parameter get this far. The feedback arguments inside it
            // may still be null; CreateResultForEntryAsync handles that case.
            await CreateResultForEntryAsync(onScoreSheetStoppedCommandParameter.FeedbackProcessingDoneEventArgs).ConfigureAwait(false);
        }

        private Task HandleAudioRecognitionIssueAsync()
        {
            // A nullable bool, where null means the key was never written.
            var hasBeenHandled = MobileStorageFactory.LocalStorage.GetBool("dontShowRecognitionIssuePopupStorageKey");

            // Any stored value, true or false, suppresses the popup.
            if (hasBeenHandled.HasValue)
            {
                return Task.CompletedTask;
            }

            // The running session is stopped before the popup is shown.
            StartStopCommand.Execute(null);
            // The popup receives the shared user settings model.
            var popupPageName = "MainPageAudioRecognitionIssuePopupPage";
            var navigationParameters = new NavigationParameters
            {
                { "UserSettingsModel", _userSettingsModel }
            };

            return NavigateAsync(popupPageName, navigationParameters);
        }

        private void SetPercentageAndFrequency()
        {
            // Before InitializeAsync has built SettingsModel, the labels are left unchanged.
            if (SettingsModel == null)
            {
                return;
            }

            // N0 formats with no decimals and the current culture's group separator, so a
            // BpmSpeedPercentage of 92.4 shows as "92%". The tune is placed before "Hz"
            // unformatted, so 442 shows as "442Hz".
            SpeedPercentage = $"{SettingsModel.BpmSpeedPercentage:N0}%";
            Frequency = $"{SettingsModel.UserSettingsModel.PersistentUserSettings.Tune}Hz";
        }

        /// <summary>
        /// Sends one result for the ended session to the backend, choosing the request by entry
        /// type, then tracks it. In this code it is reached only from HandleResultCreation after a
        /// non-listen stop.
        /// </summary>
        private async Task CreateResultForEntryAsync(FeedbackProcessingDoneEventArgs feedbackProcessingDoneEventArgs)
        {
            try
            {
                // Busy is started here and always ended in the finally block, whether the
                // submission task is awaited or not.
                NotifyBusyStart(true);

                // A running stopwatch here means result creation was reached without going through
                // the stop paths; it is stopped so the duration is still sent.
                if (_playtimeTrackingStopwatch.IsRunning)
                {
                    Logger.Error(new PlaytimeTrackingException("something is wrong in playtime tracking flow. result creation was triggered but stopwatch is still running"),
                        "something is wrong in playtime tracking flow. result creation was triggered but stopwatch is still running");
                    _playtimeTrackingStopwatch.Stop();
                }

                // Submission runs on a pool thread. UI-facing tracking is marshalled back with
                // BeginInvokeOnMainThread.
                var resultHandlingTask = Task.Run(async () =>
                {
                    try
                    {
                        // The stats cache is cleared concurrently with the result request, and
                        // awaited only at the end.
                        var nukeUserStatsTask = _userStatsFetcher.NukeUserStatsAndPlaytimeAsync(App.User.Id, this);

                        // Without feedback arguments the entry id is used as the track id. The bpm
                        // falls back to the session bpm, and then to -1.
                        var trackId = feedbackProcessingDoneEventArgs?.TrackId ?? EntryModel.Id;
                        // Example: with no feedback arguments and a session bpm of 90, assessedBpm
                        // is 90. With neither feedback arguments nor session info, it is -1.
                        var assessedBpm = feedbackProcessingDoneEventArgs?.AssessedBpm ?? SettingsModel?.WelritoSessionInfo?.Bpm ?? -1;
                        var liveFeedback = feedbackProcessingDoneEventArgs?.LiveFeedback;
                        var intonationScore = liveFeedback?.IntonationScoreTotal;
                        var rhythmScore = liveFeedback?.RhythmScoreTotal;
                        // A missing live feedback, meaning the song was not finished, is sent as
                        // overall score 0. The result page is then skipped in
                        // CreateResultModelAsync.
                        double overallScore = liveFeedback?.OverallScoreTotal ?? 0;
                        var tempoScoreTotal = liveFeedback?.TempoScoreTotal;

                        // Each request gets a fresh operation id.
                        var operationId = _guidGenerator.NewGuid();
                        // The song counts as finished exactly when live feedback is present.
                        var finishedSong = liveFeedback != null;
                        // HandleResultCreation or the check above has already stopped the
                        // stopwatch, so this value is fixed for the request.
                        var duration = _playtimeTrackingStopwatch.Elapsed;
                        // Seconds are truncated, so 59.9 s is sent as 59.
                        var durationInt = (int)duration.TotalSeconds;
                        string entryType;

                        // The entry's runtime type picks the request class and the endpoint. The
                        // three handled requests are filled with the same score, bpm, duration and
                        // finished values.
                        switch (EntryModel)
                        {
                            case LearnPathExerciseEntry learnPathExerciseEntry:
                            {
                                var request = new ExerciseResultCreationRequest(trackId, assessedBpm,
                                        false, overallScore, durationInt, finishedSong)
                                    {
                                        IntonationScore = intonationScore,
                                        RhythmScore = rhythmScore,
                                        QualityScore = tempoScoreTotal,
                                        OperationId = operationId
                                    };

                                // Failures go through the default failure handlers with a
                                // localized message. On success, the exercise result and the
                                // entry's LessonId go to CreateResultModelAsync, which opens the
                                // results page only for finished songs.
                                await _webRequestManager
                                    .FetchUncachedWithoutCancellation(client => client.CreateExerciseResultAsync(request))
                                    .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong creating level entry result")
                                    .OnNewDataAsync(response =>
                                        CreateResultModelAsync(response.Result, liveFeedback, learnPathExerciseEntry.LessonId, learnPathExerciseEntry.LessonId,
                                            finishedSong)).RemoveDefaultBusyHandling().FetchAsync().ConfigureAwait(false);

                                entryType = "LearnPathExerciseEntry";
                                break;
                            }
                            case GeneralTrackEntryModel _:
                            {
                                var request = new GeneralTrackResultCreationRequest(trackId, assessedBpm,
                                        false, overallScore, durationInt, finishedSong)
                                    {
                                        IntonationScore = intonationScore,
                                        RhythmScore = rhythmScore,
                                        QualityScore = tempoScoreTotal,
                                        OperationId = operationId
                                    };

                                // General track results use the overload that takes the
                                // general-track response; challenge results below use the one for
                                // challenge responses.
                                await _webRequestManager
                                    .FetchUncachedWithoutCancellation(client => client.CreateGeneralTrackResultAsync(request))
                                    .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong creating general track result")
                                    .OnNewDataAsync(response => CreateResultModelAsync(response, liveFeedback, finishedSong)).RemoveDefaultBusyHandling().FetchAsync()
                                    .ConfigureAwait(false);

                                entryType = "GeneralTrack";
                                break;
                            }
                            case ChallengeEntryModel _:
                            {
                                var request = new ChallengeEntryResultCreationRequest(trackId, assessedBpm,
                                        false, overallScore, durationInt, finishedSong)
                                    {
                                        IntonationScore = intonationScore,
                                        RhythmScore = rhythmScore,
                                        QualityScore = tempoScoreTotal,
                                        OperationId = operationId
                                    };

                                await _webRequestManager
                                    .FetchUncachedWithoutCancellation(client => client.CreateChallengeEntryResultAsync(request))
                                    .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong creating challenge entry result")
                                    .OnNewDataAsync(response => CreateResultModelAsync(response, liveFeedback, finishedSong)).RemoveDefaultBusyHandling()
                                    .FetchAsync().ConfigureAwait(false);

                                entryType = "ChallengeEntry";
                                break;
                            }
                            // Unsupported entry types are only logged. No request is sent, but the
                            // tracking below still runs with entry type "NotSupported".
                            default:
                            {
                                var msg = $"No result created for track ({EntryModel.Id}) cause entry type ({EntryModel.GetType()}) not supported.";
                                Logger.Error(new EntryModelTypeUnsupportedException(msg), msg);
                                entryType = "NotSupported";
                                break;
                            }
                        }

                        // Tracking is queued to the main thread and not awaited, so it may run
                        // after the stats cache task below has finished.
                        DeviceService.BeginInvokeOnMainThread(() =>
                        {
                            Track(new Dictionary<string, object>
                            {
                                {
                                    "entryType", entryType
                                },
                                {
                                    "id", trackId
                                },
                                {
                                    "assessedBpm", assessedBpm
                                },
                                {
                                    "assessmentBpm", EntryModel.GeneralTrack.AssessmentBpm
                                },
                                {
                                    "isPracticeMode", false
                                },
                                {
                                    "intonationScore", intonationScore.GetValueOrDefault()
                                },
                                {
                                    "rhythmScore", rhythmScore.GetValueOrDefault()
                                },
                                {
                                    "overallScore", overallScore
                                },
                                {
                                    "tempoScoreTotal", tempoScoreTotal.GetValueOrDefault()
                                },
                                {
                                    "orientation", _deviceOrientationService.CurrentOrientation.ToString()
                                },
                                {
                                    "PlayType", TryGetNameOfPlayType(EntryModel)
                                }
                            },
                                "CreateResultForEntry");

                            // Funnel counting runs after the tracking event and counts only plays
                            // that have live feedback.
                            TrackResultForFunnel(liveFeedback, entryType);
                        });

                        // The stats cache clearing started at the top is awaited last, so it
                        // overlaps the submission. A failure from either lands in the catch below
                        // and is only logged.
                        await nukeUserStatsTask.ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, "Something went wrong handling creating result");
                    }
                });

                // Wait if and only if the resultHandlingTask is involved in LeaderBoard creation.
                if (feedbackProcessingDoneEventArgs != null)
                {
                    // Without feedback arguments, the task keeps running unobserved while busy
                    // ends at once in the finally block.
                    await resultHandlingTask;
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
        /// Shared tail of the three CreateResultModelAsync overloads. It publishes the result,
        /// updates the entry, clears leaderboard caches and opens the results page, in that order.
        /// </summary>
        private async Task SetOrUpdateResultAsync(double resultOverallScore, ClientAccomplishment resultAccomplishment, ResultModel resultModel)
        {
            // The ResultModel setter also updates the best-result snapshot used by
            // DefaultGoBackAsync.
            ResultModel = resultModel;
            // EntryModel itself receives the accomplishment and overall score before the caches
            // are cleared and the results page opens.
            EntryModel.SetOrUpdateResult(resultAccomplishment, resultOverallScore);

            // Leaderboard caches are cleared before navigating, so the results page and
            // leaderboard page load fresh rankings.
            await ClearLeaderboardCacheAsync().ConfigureAwait(false);

            // The results page gets the ResultModel just set and the session settings.
            var resultsPageNavParameters = new NavigationParameters
            {
                {
                    "ResultModel", ResultModel
                },
                {
                    "SettingsModel", SettingsModel
                }
            };

            await NavigateAsync("ResultsPage", resultsPageNavParameters).ConfigureAwait(false);
        }

        /// <summary>
        /// Counts a finished play in local storage and fires the matching funnel bucket events. Any
        /// failure is swallowed here.
        /// </summary>
        private void TrackResultForFunnel(ILiveFeedback liveFeedback, string entryType)
        {
            try
            {
                // Unfinished songs, which have no live feedback, are not counted.
                if (liveFeedback == null)
                {
                    return;
                }

                // The per-type key is "RealPlayedEvent" plus the entry type, for example
                // "RealPlayedEventGeneralTrack". The overall counter and the per-type counter are
                // tracked side by side.
                var entryTypeSpecificKey = RealPlayedEvent + entryType;

                var storage = MobileStorageFactory.LocalStorage;
                // The overall key comes first. Once its count passes 63, TrackBuckets breaks
                // before reaching the per-type key, which then stops counting.
                var storageKeys = new List<string> { RealPlayedEvent, entryTypeSpecificKey };

                // Seeding must come before counting, because TrackBuckets parses each stored value
                // as an integer.
                CreateStorageEntriesIfRequired(storageKeys, storage);

                TrackRealPlayedBuckets(storageKeys, storage, liveFeedback);
            }
            catch (Exception e)
            {
                // Storage and parse failures are logged and swallowed, so funnel counting does not
                // interrupt result handling.
                Logger.Error(e, "Somehting went wrong tracking result with funneltracker");
            }
        }

        private void TrackRealPlayedBuckets(IEnumerable<string> realPlayedStorageKeys, IMobileStorage storage, ILiveFeedback liveFeedback)
        {
            //tracking real played song ( intonation > 20%)
            if (liveFeedback.IntonationScoreTotal > 20)
            {
                // The threshold is strict, so an intonation total of exactly 20 does not count.
                // Both keys are passed together, so a counted play raises the overall and per-type
                // counters in one call.
                TrackBuckets(realPlayedStorageKeys, storage);
            }
        }

        private void TrackBuckets(IEnumerable<string> storageKeys, IMobileStorage storage)
        {
            foreach (var key in storageKeys)
            {
                // Entries are seeded with "0" by CreateStorageEntriesIfRequired before this runs,
                // so the stored string always parses to an integer.
                var value = Convert.ToInt32(storage.GetString(key));
                value++;
                // The new count is saved before the bucket check, so a play past 63 is still
                // stored for the key that breaks the loop.
                storage.SetString(key, value.ToString());

                // Bucket index is floor(log2(count)): counts 1 gives 2n0, 2-3 give 2n1, 4-7 give
                // 2n2, 32-63 give 2n5. The same bucket event fires again on every play inside that
                // range, not only when it is first reached.
                var exp = (int)Math.Log(value, 2);

                // From 64 plays on the exponent is 6 or more. The loop breaks here, so later keys
                // in the list are neither incremented nor tracked for that play.
                if (exp > 5)
                {
                    // we only benchmark buckets up to 2n5
                    break;
                }

                // Example for one play: the overall count goes from 4 to 5, giving exponent 2 and
                // the event "RealPlayedEvent2n2". The per-type count goes from 2 to 3, giving
                // "RealPlayedEventGeneralTrack2n1". A Facebook ViewedContent event is also sent
                // for each tracked key, so one play can send it twice.
                var funnelSpecificKey = $"2n{exp}";
                var eventKey = $"{key}{funnelSpecificKey}";
                _funnelTracker.TrackEvent(eventKey);
                _facebookTracker.TrackEvent(FacebookAppEvent.ViewedContent);
            }
        }

        private async Task CreateResultModelAsync(ClientExerciseResult result, ILiveFeedback liveFeedback, Guid lessonId, Guid currentInstrumentGroupId,
            bool finishedSong)
        {
            // Without live feedback the song was not finished. No result model is set and no
            // results page opens, even though the request was already sent.
            if (liveFeedback == null)
            {
                return;
            }

            // The result model wraps the exercise result with the current entry and the finished
            // flag.
            await SetOrUpdateResultAsync(result.OverallScore, result.Accomplishment,
                new ResultModel(result, EntryModel, finishedSong)).ConfigureAwait(false);

            // Exercise accomplishments are refreshed only after the results page navigation has
            // completed.
            await _learnPathProgressFetcher.NukeExerciseIdsWithAccomplishmentsCacheForAsync(lessonId, currentInstrumentGroupId).ConfigureAwait(false);
        }

        private Task CreateResultModelAsync(ClientChallengeEntryResultClientResultCreationResponse response, ILiveFeedback liveFeedback, bool finishedSong)
        {
            if (liveFeedback == null)
            {
                return Task.CompletedTask;
            }

            // Challenge results take score and accomplishment from response.Result; the
            // general-track overload below does the same with its own response type.
            return SetOrUpdateResultAsync(response.Result.OverallScore, response.Result.Accomplishment,
                new ResultModel(response.Result, EntryModel, finishedSong));
        }

        private Task CreateResultModelAsync(ClientGeneralTrackResultClientResultCreationResponse response, ILiveFeedback liveFeedback, bool finishedSong)
        {
            if (liveFeedback == null)
            {
                return Task.CompletedTask;
            }

            return SetOrUpdateResultAsync(response.Result.OverallScore, response.Result.Accomplishment,
                new ResultModel(response.Result, EntryModel, finishedSong));
        }

        private async Task ClearLeaderboardCacheAsync()
        {
            try
            {
                // Learn path exercises and other entry types match no case and clear nothing.
                switch (EntryModel)
                {
                    case ChallengeEntryModel challengeEntryModel:
                        await _leaderboardFetcher.NukeChallengeEntryLeaderboardCacheAsync(challengeEntryModel.Id).ConfigureAwait(false);
                        // Both the entry and its parent challenge leaderboards hold this score, so
                        // both caches are cleared.
                        await _leaderboardFetcher.NukeChallengeLeaderboardCacheAsync(challengeEntryModel.Challenge.Id).ConfigureAwait(false);
                        break;
                    case GeneralTrackEntryModel generalTrackEntryModel:
                        await _leaderboardFetcher.NukeGeneralTrackLeaderboardAsync(generalTrackEntryModel.Id).ConfigureAwait(false);
                        break;
                }
            }
            catch (Exception e)
            {
                // Cache clearing failures are swallowed so the results page is still shown.
                Logger.Error(e, $"clearing cache for entry with id '{EntryModel.Id}' failed");
            }
        }

        private Task ReportAProblemAsync()
        {
            // The subject names the entry title and its general track id. The id is empty text
            // when the entry has no general track, and the body is empty.
            return _mailSender.ContactSupportWithAppInfoAsync(this, $"Problem with song ({EntryModel.Title} |  {EntryModel.GeneralTrack?.Id} )", string.Empty);
        }

        private Task ProvideScoreSheetAsync()
        {
            // The score is loaded on a pool thread, so ScoreSheet is assigned from that thread
            // once loading finishes.
            return Task.Run(async () =>
            {
                // Read outside the try, so a missing entry or general track throws out of the task
                // instead of reaching HandleError.
                var musicXmlUrl = _entryModel.GeneralTrack.MusicXmlUrl;

                try
                {
                    var score = await _musicXmlLoader.GetScoreAsync(musicXmlUrl, this).ConfigureAwait(false);
                    ScoreSheet = score;
                }
                catch (Exception ex)
                {
                    // A failed load is reported to the user and initialization goes on to the
                    // autostart. ScoreSheet stays null, which keeps the start commands disabled.
                    HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                        $"Providing {nameof(ScoreSheet)} failed for music xml url {musicXmlUrl}", ex);
                }
            });
        }

        private Task StartStopAsync(bool startInListenMode)
        {
            if (!SessionStarted)
            {
                // Only the start direction uses the listen flag; stopping ignores it.
                return StartAsync(startInListenMode);
            }

            // Stopping only clears the flag. Result creation runs later, when the score sheet
            // raises OnScoreSheetStoppedCommand.
            SessionStarted = false;
            _playtimeTrackingStopwatch.Stop();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shared start path for manual starts, listen mode and the delayed autostart. Only
        /// InitializeAsync passes the optional delay and token.
        /// </summary>
        private async Task StartAsync(bool startInListenMode, TimeSpan? startDelay = null, CancellationToken cancellationToken = default)
        {
            // A start request while a session is running is ignored. StartStopAsync is the path
            // that stops.
            if (SessionStarted)
            {
                return;
            }

            // Cancellation from the delay or from the explicit check below is caught at the end.
            // The start then ends without changing any state.
            try
            {
                // Any failed check ends the start silently here. The check itself has already
                // shown the alert or started the permission flow.
                var hasArrivedWithoutIssues = await CheckPreconditionsAsync(startInListenMode).ConfigureAwait(false);

                // precondition checks failed
                if (!hasArrivedWithoutIssues)
                {
                    return;
                }

                // Listen mode uses no microphone input, so no audio delay calibration is applied.
                if (!startInListenMode)
                {
                    ProvideCalibrationValue();
                }

                // Only autostart passes a delay. The token lets OnSleep, SafeDestroyAsync or a
                // repeated InitializeAsync abort the pending start during the wait.
                if (startDelay.HasValue)
                {
                    await Task.Delay(startDelay.Value, cancellationToken).ConfigureAwait(false);
                }

                // This second check covers a cancellation that arrives after the delay has
                // completed, and also a null delay with an already cancelled token.
                cancellationToken.ThrowIfCancellationRequested();

                // The previous result is cleared before the session flag flips, so no stale
                // accomplishment shows during a new session.
                ResultModel = null;
                IsPlayingInListenMode = startInListenMode;
                SessionStarted = true;
                // Restart rather than Start, so the elapsed playtime sent with the result covers
                // only this session.
                _playtimeTrackingStopwatch.Restart();
            }
            catch (OperationCanceledException)
            {
            }
        }

        private void StartStopRhythmGame()
        {
            if (!SessionStarted)
            {
                // The rhythm game starts without the microphone permission check and without
                // applying calibration; it only prepares the audio session.
                _microphonePermissionManager.PrepareAudioSession();

                // Same order as StartAsync: the old result is cleared, listen mode is forced off,
                // then the flag flips so the tap area appears.
                ResultModel = null;
                IsPlayingInListenMode = false;
                SessionStarted = true;
                _playtimeTrackingStopwatch.Restart();
            }
            else
            {
                // Stopping mirrors StartStopAsync: the flag is cleared and the stopwatch stops,
                // and result creation waits for the score sheet.
                SessionStarted = false;
                _playtimeTrackingStopwatch.Stop();
            }
        }

        private void ProvideCalibrationValue()
        {
            // The stored value is looked up by the current session info through _settingsModel,
            // the backing field of SettingsModel.
            var storedCalibrationValue = _calibrationValueStorage.GetCalibrationValue(_settingsModel.WelritoSessionInfo);
            // A stored value of zero or less is treated as missing, and the delay is calculated
            // again from the platform function.
            if (storedCalibrationValue.HasValue && storedCalibrationValue.Value > 0)
            {
                // Example: a stored 180 is used as is. A stored 0 or negative value, or no value,
                // leads to a fresh calculation.
                SettingsModel.WelritoSessionInfo.AudioDelay = storedCalibrationValue.Value;
            }
            else
            {
                // If the calculation throws, AudioDelay is set to null.
                SettingsModel.WelritoSessionInfo.AudioDelay = CalculateAndStoreAudioDelay();
            }
        }

        /// <summary>
        /// Computes a fallback audio delay from the session's MinDetectFrequency and stores it. It
        /// returns null only when something in the try block throws.
        /// </summary>
        private double? CalculateAndStoreAudioDelay()
        {
            double delayBasedOnFunction;
            try
            {
                // Only Device.iOS is checked, so every other platform falls through to the Android
                // constants.
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                {
                    // The delay model is intercept minus coefficient times ln(MinDetectFrequency).
                    // For example, on iOS at 100 Hz, 275.08 - 20.66 * 4.605 is about 179.9. A
                    // frequency of 0 gives -ln(0), which is +infinity, so the result becomes
                    // positive infinity. Negative input gives NaN.
                    delayBasedOnFunction = DelayFunctionInterceptIOs - DelayFunctionCoefficientIOs * Math.Log(SettingsModel.WelritoSessionInfo.MinDetectFrequency);
                }
                else
                {
                    // On Android at 100 Hz, 339.119 - 19.282 * 4.605 is about 250.3.
                    delayBasedOnFunction = DelayFunctionInterceptDroid - DelayFunctionCoefficientDroid * Math.Log(SettingsModel.WelritoSessionInfo.MinDetectFrequency);
                }

                // The computed value is persisted, so later starts read it back through
                // ProvideCalibrationValue instead of recomputing. This only happens when the
                // stored value is positive.
                _calibrationValueStorage.SetCalibrationValue(_settingsModel.WelritoSessionInfo, delayBasedOnFunction);
            }
            catch (Exception e)
            {
                // On failure nothing is stored, and the caller sets AudioDelay to null.
                Logger.Error(e, "Error while calculating delay value based on log function.");
                return null;
            }

            return delayBasedOnFunction;
        }

        /// <summary>
        /// Returns true only when every check applying to the requested mode passes. A check that
        /// fails has already shown its alert or started the permission flow.
        /// </summary>
        private async Task<bool> CheckPreconditionsAsync(bool startInListenMode)
        {
            // The challenge expiry check applies only to scored play. Listening is allowed on an
            // expired challenge.
            if (!startInListenMode && !await CheckChallengeEntryConditionsAsync().ConfigureAwait(false))
            {
                return false;
            }

            // Audio checks run only after the challenge check has passed. An expired challenge
            // therefore shows its alert without also starting the microphone permission flow.
            if (!await CheckAudioConditionsAsync(startInListenMode).ConfigureAwait(false))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Decides whether the microphone may be used. Returning false leaves the session
        /// unstarted.
        /// </summary>
        private async Task<bool> CheckAudioConditionsAsync(bool startInListenMode)
        {
            // Listen mode and ControlWithFixedPlayType skip the permission check and just prepare
            // the audio session.
            if (startInListenMode || SettingsModel.WelritoSessionInfo.PlayType == PlayType.ControlWithFixedPlayType)
            {
                _microphonePermissionManager.PrepareAudioSession();
                return true;
            }

            if (await _microphonePermissionManager.CheckPermissionStatusAsync().ConfigureAwait(false))
            {
                // A granted permission returns true without calling PrepareAudioSession here.
                return true;
            }

            // The permission flow navigates away. A grant returns through OnNavigatedTo with
            // MicrophonePermissionWasGrantedNavParam, which executes StartStopCommand again.
            await _microphonePermissionManager.StartRequestPermissionFlowAsync(true).ConfigureAwait(false);

            // False ends StartAsync with SessionStarted still false, so the later StartStopCommand
            // from OnNavigatedTo starts rather than stops.
            return false;
        }

        private async Task<bool> CheckChallengeEntryConditionsAsync()
        {
            // Only challenge entries whose challenge is no longer active are blocked; every other
            // entry type passes.
            if (EntryModel is ChallengeEntryModel challengeEntryModel && !challengeEntryModel.Challenge.IsChallengeActive)
            {
                Track("ChallengeHasExpired");
                // The alert must be shown on the main thread, because StartAsync can resume on a
                // pool thread after ConfigureAwait(false).
                await MainThread.InvokeOnMainThreadAsync(async () =>
                    await PageDialogService.DisplayAlertAsync(ResxHelper.Localize("ChallengeExpiredErrorDialogTitel"),
                                      ResxHelper.Localize("ChallengeExpiredErrorDialogMessage"), ResxHelper.Localize("ApplicationDialogConfirmMessage")))
                    .ConfigureAwait(false);
                // The alert is awaited first, so the start is refused only after the user confirms
                // it.
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null result means no delay before autostart.
        /// </summary>
        private static TimeSpan? GetInitDelayAfterAutostart()
        {
            // With no configuration loaded, the start is delayed by 250 ms. A configuration with a
            // null delay means the session starts without waiting.
            if (App.Configuration == null)
            {
                return TimeSpan.FromMilliseconds(DefaultInitDelayAfterAutostartMillis);
            }

            if (App.Configuration.InitDelayAfterAutostartMillis != null)
            {
                // Example: a configured 500 gives a 500 ms wait. A configured 0 gives
                // TimeSpan.Zero, which still passes through Task.Delay in StartAsync.
                return TimeSpan.FromMilliseconds(App.Configuration.InitDelayAfterAutostartMillis.Value);
            }

            return null;
        }

        public Task OnFreeTrialCancellationCheckTriggeredAsync()
        {
            // Passes the offer check to the manager, with this view model as context.
            return _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
        }
    }
}
