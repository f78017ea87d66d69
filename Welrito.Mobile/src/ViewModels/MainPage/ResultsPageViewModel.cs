/*
 * Drives the results page shown after a play session. InitializeAsync reads the result and
 * settings from the navigation parameters and stores the result. It then runs four loaders at
 * once: star positions and score bars, leaderboard podium and current user, today's playtime
 * against the daily goal, and the subscription check. OnNavigatedTo plays the score, daily-goal
 * and leaderboard animation commands once, in that order, with gestures and back navigation
 * blocked until they finish, then may open a weekly goal popup and ask for a store review.
 * Headline, Description and IsShowingDoneButton are derived by comparing the score fill with the
 * three star positions.
 */
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.NowProvider;
using Welrito.Common.SharedDomain;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CustomControls.GradientBarCharts;
using Welrito.Mobile.DynamicLinking;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Model.User;
using Welrito.Mobile.Model.UserStats;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.StoreReviews;
using Welrito.Mobile.Theming;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.AccomplishmentFetcher;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.ViewModels._Helper.LeaderboardFetcher;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels._Helper.UserStatsFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.LearnPath;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.MainPage
{
    public class ResultsPageViewModel : PrismViewModelBase, INavigatedAware, IInitializeAsync, IFreeTrialCancellationOfferAware
    {
        /// <summary>
        /// The try-again command sends this key back with the value true so the previous page can
        /// detect a retry; it is public so that page can read it by the same constant.
        /// </summary>
        public const string TryAgainParamKey = "TryAgainParamKey";

        private readonly IAccomplishmentFetcher _accomplishmentFetcher;
        private readonly ILeaderboardFetcher _leaderboardFetcher;
        private readonly IStoreReviewManager _storeReviewManager;
        private readonly IUserStatsFetcher _userStatsFetcher;
        private readonly INowProvider _nowProvider;
        private readonly IDynamicLinkShareManager _dynamicLinkShareManager;
        private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        /// <summary>
        /// Read once at construction from local storage; a missing value falls back to false, so
        /// the referral popup counts as not yet shown.
        /// </summary>
        private readonly bool _isFriendReferralPopupAlreadyShown;

        /// <summary>
        /// Never reset, so the animations in OnNavigatedTo run at most once per view model
        /// instance, even when the user navigates back to this page.
        /// </summary>
        private bool _isAlreadyRunningAnimation;
        /// <summary>
        /// Computed in LoadDailyGoalAsync and passed as both flags of the goal animation parameter.
        /// </summary>
        private bool _isRunningDailyGoalAnimation;
        /// <summary>
        /// Stays false until CheckIfUserHasActiveSubscriptionAsync completes, so ContinueCommand
        /// run before that skips the referral popup.
        /// </summary>
        private bool _userHasActiveSubscription;

        /// <summary>
        /// Defaults to true; only InitializeAsync turns it off, for free play sessions.
        /// </summary>
        private bool _showScoringArea = true;
        /// <summary>
        /// Today's playtime in seconds, capped at DailyGoalMission, so DailyGoalPercentage never
        /// exceeds 1.
        /// </summary>
        private int _dailyGoalReached;
        private bool _showLeaderboard;
        private bool _leaderboardLoaded;
        private RankedUserModel _currentUser;
        private RankedUserModel _goldUser;
        private RankedUserModel _silverUser;
        private RankedUserModel _bronzeUser;
        private ResultModel _resultModel;
        private List<GradientBarEntry> _gradientBarEntries;
        private double _scoreBarChartRelativeStar1Position;
        private double _scoreBarChartRelativeStar2Position;
        private double _scoreBarChartRelativeStar3Position;
        private double _scoreBarChartRelativeHighScoreFill;
        private AsyncCommand? _scoreAnimationCommand;
        private AsyncCommand<GoalGradientBarCommandParameter>? _dailyGoalAnimationCommand;
        private AsyncCommand? _leaderboardAnimationCommand;
        private bool _isGestureEnabled;
        private ICommand? _openProfilePageCommand;
        private ICommand? _shareCommand;
        private ICommand? _tryAgainCommand;
        private ICommand? _continueCommand;
        private ICommand? _closeDialogCommand;
        private ICommand? _openLeaderboardCommand;

        public ResultsPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IAccomplishmentFetcher accomplishmentFetcher,
            ILeaderboardFetcher leaderboardFetcher,
            IMobileStorageFactory mobileStorageFactory,
            IStoreReviewManager storeReviewManager,
            CanvasComponents.IMainThreadService mainThreadService,
            IUserStatsFetcher userStatsFetcher,
            INowProvider nowProvider,
            IDynamicLinkShareManager dynamicLinkShareManager,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            ISubscriptionsStateManager subscriptionsStateManager,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _accomplishmentFetcher = accomplishmentFetcher;
            _leaderboardFetcher = leaderboardFetcher;
            _storeReviewManager = storeReviewManager;
            _userStatsFetcher = userStatsFetcher;
            _nowProvider = nowProvider;
            _dynamicLinkShareManager = dynamicLinkShareManager;
            _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;
            _currentInstrumentHelper = currentInstrumentHelper;
            _subscriptionsStateManager = subscriptionsStateManager;

            Title = ResxHelper.Localize("ResultsPageTitle");

            _isFriendReferralPopupAlreadyShown = MobileStorageFactory.LocalStorage.GetBool("FriendReferralPopupPageAlreadyShownKey") ?? default(bool);
        }

        private static int DailyGoalMission => App.Configuration.DailyPlayTimeGoalInSeconds;

        /// <summary>
        /// The float cast keeps the fraction: with a 600 s goal and 300 s played this gives 0.5,
        /// where integer division would give 0 until the goal was full.
        /// </summary>
        private float DailyGoalPercentage => _dailyGoalReached / (float)DailyGoalMission;

        public bool ShowLeaderboard
        {
            get { return _showLeaderboard; }
            set { SetProperty(ref _showLeaderboard, value); }
        }

        public bool LeaderboardLoaded
        {
            get { return _leaderboardLoaded; }
            set { SetProperty(ref _leaderboardLoaded, value); }
        }

        public RankedUserModel? CurrentUser
        {
            get { return _currentUser; }
            set { SetProperty(ref _currentUser, value); }
        }

        public RankedUserModel? GoldUser
        {
            get { return _goldUser; }
            set { SetProperty(ref _goldUser, value); }
        }

        public RankedUserModel? SilverUser
        {
            get { return _silverUser; }
            set { SetProperty(ref _silverUser, value); }
        }

        public RankedUserModel? BronzeUser
        {
            get { return _bronzeUser; }
            set { SetProperty(ref _bronzeUser, value); }
        }

        public ResultModel ResultModel
        {
            get { return _resultModel; }
            set
            {
                // SetProperty returns true only on an actual change. Headline and Description are
                // re-raised, and the share command re-queries its can-execute, which needs a
                // non-null ResultModel. Reading ShareCommand here creates it if needed, so the
                // cast always sees that command's type.
                if (SetProperty(ref _resultModel, value))
                {
                    RaisePropertyChanged(nameof(Headline));
                    RaisePropertyChanged(nameof(Description));

                    ((BusinessAwareDelegateCommand)ShareCommand).RaiseCanExecuteChanged();
                }
            }
        }

        public string Headline
        {
            get
            {
                // Thresholds are checked highest first, so the first match is the best star
                // reached. With stars at 0.5, 0.7 and 0.9 and a fill of 0.75, the second check
                // matches. Before the star positions load, all values are 0, and 0 >= 0 selects
                // the top text.
                if (ScoreBarChartRelativeHighScoreFill >= ScoreBarChartRelativeStar3Position)
                {
                    return ResxHelper.Localize("ResultsPageHeadlinePerformAccomplishment3");
                }

                if (ScoreBarChartRelativeHighScoreFill >= ScoreBarChartRelativeStar2Position)
                {
                    return ResxHelper.Localize("ResultsPageHeadlinePerformAccomplishment2");
                }

                if (ScoreBarChartRelativeHighScoreFill >= ScoreBarChartRelativeStar1Position)
                {
                    return ResxHelper.Localize("ResultsPageHeadlinePerformAccomplishment1");
                }

                return ResxHelper.Localize("ResultsPageHeadlinePerformAccomplishment0");
            }
        }

        public string Description
        {
            get
            {
                // Uses the same threshold order as Headline, so headline and description always
                // describe the same star level.
                if (ScoreBarChartRelativeHighScoreFill >= ScoreBarChartRelativeStar3Position)
                {
                    return ResxHelper.Localize("ResultsPageDescriptionPerformAccomplishment3");
                }

                if (ScoreBarChartRelativeHighScoreFill >= ScoreBarChartRelativeStar2Position)
                {
                    return ResxHelper.Localize("ResultsPageDescriptionPerformAccomplishment2");
                }

                if (ScoreBarChartRelativeHighScoreFill >= ScoreBarChartRelativeStar1Position)
                {
                    return ResxHelper.Localize("ResultsPageDescriptionPerformAccomplishment1");
                }

                return ResxHelper.Localize("ResultsPageDescriptionPerformAccomplishment0");
            }
        }

        /// <summary>
        /// Depends on both the fill and the first star position, which is why both setters raise
        /// it.
        /// </summary>
        public bool IsShowingDoneButton => ScoreBarChartRelativeHighScoreFill >= ScoreBarChartRelativeStar1Position;

        public bool ShowScoringArea
        {
            get => _showScoringArea;
            private set => SetProperty(ref _showScoringArea, value);
        }

        public List<GradientBarEntry> GradientBarEntries
        {
            get => _gradientBarEntries;
            private set => SetProperty(ref _gradientBarEntries, value);
        }

        public double ScoreBarChartRelativeStar1Position
        {
            get => _scoreBarChartRelativeStar1Position;
            private set
            {
                // Only this star setter raises a dependent property. Headline and Description are
                // raised once, in CreateLegendEntriesAsync, after all three positions are set.
                SetProperty(ref _scoreBarChartRelativeStar1Position, value);
                RaisePropertyChanged(nameof(IsShowingDoneButton));
            }
        }

        public double ScoreBarChartRelativeStar2Position
        {
            get => _scoreBarChartRelativeStar2Position;
            private set => SetProperty(ref _scoreBarChartRelativeStar2Position, value);
        }

        public double ScoreBarChartRelativeStar3Position
        {
            get => _scoreBarChartRelativeStar3Position;
            private set => SetProperty(ref _scoreBarChartRelativeStar3Position, value);
        }

        public double ScoreBarChartRelativeHighScoreFill
        {
            get => _scoreBarChartRelativeHighScoreFill;
            private set
            {
                // Raises the three dependent properties even when the value did not change.
                SetProperty(ref _scoreBarChartRelativeHighScoreFill, value);
                RaisePropertyChanged(nameof(Headline));
                RaisePropertyChanged(nameof(Description));
                RaisePropertyChanged(nameof(IsShowingDoneButton));
            }
        }

        /// <summary>
        /// Integer division drops the remainder: 900 s shows 15 and 90 s shows 1.
        /// </summary>
        public string DailyGoalMissionDescription => $"{App.Configuration.DailyPlayTimeGoalInSeconds / 60} {ResxHelper.Localize("ProfilePageMinuteDescription")}";

        /// <summary>
        /// These animation commands have public setters and are not assigned anywhere in this
        /// class; OnNavigatedTo executes whatever has been set.
        /// </summary>
        public AsyncCommand? ScoreAnimationCommand
        {
            get => _scoreAnimationCommand;
            set => SetProperty(ref _scoreAnimationCommand, value);
        }

        public AsyncCommand<GoalGradientBarCommandParameter>? DailyGoalAnimationCommand
        {
            get => _dailyGoalAnimationCommand;
            set => SetProperty(ref _dailyGoalAnimationCommand, value);
        }

        public AsyncCommand? LeaderboardAnimationCommand
        {
            get => _leaderboardAnimationCommand;
            set => SetProperty(ref _leaderboardAnimationCommand, value);
        }

        public bool IsGestureEnabled
        {
            get { return _isGestureEnabled; }
            private set { SetProperty(ref _isGestureEnabled, value); }
        }

        /// <summary>
        /// Created lazily on first read through ??= and reused after that. The tapped ranked user
        /// is passed to the profile page.
        /// </summary>
        public ICommand OpenProfilePageCommand => _openProfilePageCommand ??= new BusinessAwareDelegateCommand<RankedUserModel>(this, GetCommandName(), async (RankedUserModel rankedUserModel) =>
        {
            NavigationParameters navigationParameters = new NavigationParameters
            {
                { "UserModelNavigationParamName", rankedUserModel }
            };

            await NavigateAsync("ProfilePage", navigationParameters).ConfigureAwait(false);
        });

        public ICommand ShareCommand => _shareCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), () =>
        {
            var title = ResxHelper.Localize("ResultsPageShareTitle");
            // CurrentUser is null when the player is not on the leaderboard, and then a null rank
            // goes into the message.
            var message = ResxHelper.Localize("ResultsPageShareMessage", ResultModel.OverallScore, ResultModel.GeneralTrack.Title, CurrentUser?.Rank);

            return _dynamicLinkShareManager.SendInviteLinkAsync(title, message);
        }, () => ResultModel != null);

        /// <summary>
        /// Goes back to the previous page, flagging a retry instead of continuing onward.
        /// </summary>
        public ICommand TryAgainCommand => _tryAgainCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
        {
            NavigationParameters navigationParameters = new NavigationParameters
            {
                { TryAgainParamKey, true }
            };

            await GoBackAsync(navigationParameters).ConfigureAwait(false);
        });

        /// <summary>
        /// Sends the completed lesson entry two levels back. The referral popup is requested as the
        /// next page only for subscribers who have not seen it yet.
        /// </summary>
        public ICommand ContinueCommand => _continueCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), () =>
        {
            var navParams = new NavigationParameters
            {
                { "CurrentCompletedLessonEntryNavParamKey", LessonDetailPageViewModel.ConvertModelToCompletedLessonEntryParameters(ResultModel) }
            };

            if (_userHasActiveSubscription && !_isFriendReferralPopupAlreadyShown)
            {
                navParams.Add("NextPageParamKey", "FriendReferralPopupPage");
            }

            return NavigateAsync("../../", navParams);
        });

        /// <summary>
        /// Routed through the overridden DefaultGoBackAsync, so closing does nothing while the
        /// animations still block gestures.
        /// </summary>
        public ICommand CloseDialogCommand => _closeDialogCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), DefaultGoBackAsync);

        public ICommand OpenLeaderboardCommand => _openLeaderboardCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
        {
            Guid entryId;
            string paramName;

            // Only challenge entries and general tracks have a leaderboard to open; any other
            // result type, or a null result, matches default and returns without navigating.
            switch (ResultModel.EntryResult)
            {
                case ClientChallengeEntryResult clientChallengeEntryResult:
                    paramName = "LeaderboardChallengeEntryIdNavigationParamName";
                    entryId = clientChallengeEntryResult.ChallengeEntryId;
                    break;

                case ClientGeneralTrackResult clientGeneralTrackResult:
                    paramName = "LeaderboardGeneralTrackIdNavigationParamName";
                    entryId = clientGeneralTrackResult.GeneralTrackId;
                    break;

                default:
                    return;
            }

            var navigationParameters = new NavigationParameters
            {
                { paramName, entryId }
            };

            await NavigateAsync("LeaderboardPage", navigationParameters).ConfigureAwait(false);
        });

        public Task InitializeAsync(INavigationParameters parameters)
        {
            // Both keys must be present; if either is missing, nothing is set and the error branch
            // below runs.
            if (parameters.TryGetValue("ResultModel", out ResultModel resultModel) &&
                parameters.TryGetValue("SettingsModel", out MainPageSettingsModel settingsModel))
            {
                if (settingsModel.WelritoSessionInfo.PlayType == PlayType.FreePlay)
                {
                    // disable scoring gui altogether in freeplay
                    ShowScoringArea = false;
                }

                // Assigned through the property so Headline, Description and the share command's
                // availability refresh.
                ResultModel = resultModel;

                // Failing to record the result for review prompting is only logged, so it never
                // blocks the page from loading.
                try
                {
                    _storeReviewManager.InsertResultForAskingReview(resultModel);
                }
                catch (Exception e)
                {
                    Logger.Error(e, $"Something went wrong adding result model id {resultModel?.Id} to local storage");
                }

                // All four tasks start when the list is built and run together.
                // CreateBarChartAsync and LoadLeaderboardAsync catch their own errors. Failures in
                // LoadDailyGoalAsync or CheckIfUserHasActiveSubscriptionAsync surface through the
                // returned task.
                return Task.WhenAll(new List<Task>
                {
                    CreateBarChartAsync(ResultModel),
                    LoadLeaderboardAsync(ResultModel.EntryResult),
                    LoadDailyGoalAsync(),
                    CheckIfUserHasActiveSubscriptionAsync()
                });
            }

            var message = $"Invalid initialize params for ResultsPage. Required Keys are: ResultModel,SettingsModel. Provided Keys are: {string.Join(",", parameters.Keys)}";

            // The exception is created only to be logged, not thrown, so the page stays up with
            // its default values.
            var exception = new ResultPageInitParametersException(message);
            Logger.Error(exception, message);

            return Task.CompletedTask;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // disable gesture until animation finished
            try
            {
                // Disabled first so back gestures cannot interrupt the animations; the finally
                // block re-enables them on every path, including the early return.
                IsGestureEnabled = false;

                // only execute animation once, not when navigating back to this page
                if (_isAlreadyRunningAnimation || DailyGoalAnimationCommand == null)
                {
                    return;
                }

                _isAlreadyRunningAnimation = true;

                // disable scoring gui altogether in freeplay mode
                if (ShowScoringArea)
                {
                    // Skipped in free play, where the scoring area is hidden.
                    await ScoreAnimationCommand!.ExecuteAsync().ConfigureAwait(false);
                }

                // The percentage comes from LoadDailyGoalAsync; the same flag fills both boolean
                // arguments.
                await DailyGoalAnimationCommand.ExecuteAsync(new GoalGradientBarCommandParameter(
                    DailyGoalPercentage,
                    _isRunningDailyGoalAnimation,
                    _isRunningDailyGoalAnimation)).ConfigureAwait(false);

                await LeaderboardAnimationCommand!.ExecuteAsync().ConfigureAwait(false);

                // Opened after all animations and before gestures return.
                if (_userStatsFetcher.IsWeeklyGoalJustReached() == true)
                {
                    await NavigateAsync("WeeklyGoalPopupPage").ConfigureAwait(false);
                }
            }
            finally
            {
                IsGestureEnabled = true;
            }

            // Runs after the finally block and is not reached on the early return, so a store
            // review is only requested on the visit that plays the animations.
            await _storeReviewManager.RequestReviewFromStoreAsync(true).ConfigureAwait(false);
        }

        protected override Task DefaultGoBackAsync()
        {
            // Ignores the back request while the animations hold gestures off.
            if (!IsGestureEnabled)
            {
                return Task.CompletedTask;
            }

            return base.DefaultGoBackAsync();
        }

        private async Task CreateBarChartAsync(ResultModel resultModel)
        {
            try
            {
                // Star positions load before the bars. If loading them throws, CreateChartEntries
                // is never reached, and the error is shown through HandleError.
                await CreateLegendEntriesAsync().ConfigureAwait(false);
                CreateChartEntries(resultModel);
            }
            catch (Exception e)
            {
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "Something went wrong creating gradientBarChart", e);
            }
        }

        private async Task CheckIfUserHasActiveSubscriptionAsync()
        {
            var hasActiveSubscription = await _subscriptionsStateManager.HasActiveSubscriptionAsync(this).ConfigureAwait(false);

            // Stored only; ContinueCommand reads it later.
            _userHasActiveSubscription = hasActiveSubscription;
        }

        private async Task LoadDailyGoalAsync()
        {
            var playTime = await _userStatsFetcher.GetPlaytimeAsync(this).ConfigureAwait(false);

            // Picks the entry whose date matches today according to the now provider. A null list
            // or no entry for today gives null, which returns early and leaves the daily goal at
            // 0.
            var currPlaytime = playTime?.FirstOrDefault(x => x.Date.Date == _nowProvider.Now().Date);

            if (currPlaytime?.TotalPlaytimeInSeconds == null)
            {
                return;
            }

            int dailyGoalReached = currPlaytime.TotalPlaytimeInSeconds;

            // The cap keeps the bar at most full: with a 600 s goal and 750 s played, the stored
            // value is 600 and the percentage is 1.0.
            if (dailyGoalReached > DailyGoalMission)
            {
                dailyGoalReached = DailyGoalMission;
            }

            _dailyGoalReached = dailyGoalReached;

            // True while the goal is unfinished or was just reached. False when it was already
            // full before this session, for example 600 of 600 s with no fresh completion.
            _isRunningDailyGoalAnimation = _dailyGoalReached < DailyGoalMission || _userStatsFetcher.IsDailyGoalJustReached() == true;
        }

        private void CreateChartEntries(ResultModel resultModel)
        {
            var res = Xamarin.Forms.Application.Current.Resources;

            // Start and end use the same violet, so each bar has no visible gradient.
            var startColor = Resources.ColorLoader.ColorViolet.FormsColor;
            var endColor = Resources.ColorLoader.ColorViolet.FormsColor;

            var baseLabel = res.GetResource<Style>("BaseLabel");
            var labelStyle = new Style(typeof(Label)) { BasedOn = baseLabel };

            // calculate position in overall gradient bar chart
            ScoreBarChartRelativeHighScoreFill = (float)(resultModel.OverallScore / 100);

            var entries = new List<GradientBarEntry>();

            // Each bar is added only when its score is non-null, so the chart has zero to three
            // bars, always in the order intonation, rhythm, quality.
            if (resultModel.IntonationScore != null)
            {
                string intLabel = ResxHelper.Localize("ResultsPageIntonationScoreLabel");
                // Classification and interval recognition tracks relabel the intonation bar as a
                // played-notes score.
                switch (resultModel.GeneralTrack.PlayType)
                {
                    case PlayType.Classification:
                    case PlayType.IntervalRecognition:
                        intLabel = ResxHelper.Localize("ResultsPagePlayedNotesScoreLabel");
                        break;
                }

                entries.Add(new GradientBarEntry
                {
                    StartColor = startColor,
                    EndColor = endColor,
                    Label = intLabel,
                    Percentage = (float)(resultModel.IntonationScore / 100),
                    Style = labelStyle
                });
            }

            if (resultModel.RhythmScore != null)
            {
                entries.Add(new GradientBarEntry
                {
                    StartColor = startColor,
                    EndColor = endColor,
                    Label = ResxHelper.Localize("ResultsPageRhythmScoreLabel"),
                    Percentage = (float)(resultModel.RhythmScore / 100),
                    Style = labelStyle
                });
            }

            if (resultModel.QualityScore != null)
            {
                entries.Add(new GradientBarEntry
                {
                    StartColor = startColor,
                    EndColor = endColor,
                    Label = ResxHelper.Localize("ResultsPageTempoScoreTotalLabel"),
                    Percentage = (float)(resultModel.QualityScore / 100),
                    Style = labelStyle
                });
            }

            // A new list instance is assigned so SetProperty sees a changed reference and notifies
            // the chart.
            GradientBarEntries = new List<GradientBarEntry>(entries);
        }

        private async Task CreateLegendEntriesAsync()
        {
            // Sorting ascending by threshold makes indexes 0, 1 and 2 the first, second and third
            // star.
            List<AccomplishmentModel> accomplishments = (await _accomplishmentFetcher.GetAllCachedAsync(this).ConfigureAwait(false)).Select(a => new AccomplishmentModel(a)).OrderBy(x => x.ScoreThreshold).ToList();

            // calculate position of the 3 stars to put them on the gradient bar chart
            ScoreBarChartRelativeStar1Position = accomplishments[0].ScoreThreshold / 100;
            ScoreBarChartRelativeStar2Position = accomplishments[1].ScoreThreshold / 100;
            ScoreBarChartRelativeStar3Position = accomplishments[2].ScoreThreshold / 100;

            // Raised once here, after all three positions are set, because only the first star
            // setter raises anything itself.
            RaisePropertyChanged(nameof(Headline));
            RaisePropertyChanged(nameof(Description));
        }

        private async Task LoadLeaderboardAsync(object entryResult)
        {
            // Piano instrument groups and play-along tracks return here with ShowLeaderboard still
            // false and LeaderboardLoaded never set.
            if (_currentInstrumentHelper.GetInstrumentGroupInternalName().Equals("piano", StringComparison.OrdinalIgnoreCase)  // don't show for piano
                || ResultModel.GeneralTrack.PlayType == PlayType.PlayAlong)                                                   // don't show for play along
            {
                return;
            }

            // don't show for learn path exercises that are not exams
            if (entryResult is ClientExerciseResult && (ResultModel.ActivitiesEntryBaseModel as LearnPathExerciseEntry)?.IsExam == false)
            {
                return;
            }

            // Starts empty so the error message has a value even when failing before an id is
            // read.
            Guid entryId = Guid.Empty;

            try
            {
                // Shown right away and hidden again below if the leaderboard comes back empty.
                ShowLeaderboard = true;

                IReadOnlyList<LeaderboardEntry> orderedLeaderboardEntries = new List<LeaderboardEntry>();

                // Any other result type keeps the empty list and hides the leaderboard.
                switch (entryResult)
                {
                    case ClientChallengeEntryResult clientChallengeEntryResult:
                        entryId = clientChallengeEntryResult.ChallengeEntryId;
                        orderedLeaderboardEntries = await _leaderboardFetcher.GetChallengeEntryLeaderboardAsync(this, entryId, false).ConfigureAwait(false);

                        break;

                    case ClientGeneralTrackResult clientGeneralTrackResult:
                        entryId = clientGeneralTrackResult.GeneralTrackId;
                        orderedLeaderboardEntries = await _leaderboardFetcher.GetGeneralTrackLeaderboardAsync(this, entryId, false).ConfigureAwait(false);
                        break;
                }

                if (orderedLeaderboardEntries.Count <= 0)
                {
                    ShowLeaderboard = false;
                    return;
                }

                int rank = 1;

                // The fetched order is re-sorted by best score, highest first. The captured rank
                // counter increases as ToList enumerates, giving ranks 1, 2, 3; tied scores get
                // consecutive ranks in their stable sort order.
                var rankedLeaderboardEntries = orderedLeaderboardEntries
                    .OrderByDescending(l => l.HighestOverallScore)
                    .Select(orderedLeaderboardEntry => new RankedUserModel(orderedLeaderboardEntry, rank++))
                    .ToList();

                // Null when the signed-in user has no entry in this leaderboard.
                CurrentUser = rankedLeaderboardEntries.FirstOrDefault(rankedUser => rankedUser.Id == App.User.Id);

                // Always true here, since empty lists returned above; the next two checks leave
                // Silver and Bronze unset for boards with fewer entries.
                if (rankedLeaderboardEntries.Count >= 1)
                {
                    GoldUser = rankedLeaderboardEntries.ElementAt(0);
                }

                if (rankedLeaderboardEntries.Count >= 2)
                {
                    SilverUser = rankedLeaderboardEntries.ElementAt(1);
                }

                if (rankedLeaderboardEntries.Count >= 3)
                {
                    BronzeUser = rankedLeaderboardEntries.ElementAt(2);
                }
            }
            catch (Exception e)
            {
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), $"Something went wrong handling result of {nameof(LoadLeaderboardAsync)} for entry id ({entryId})", e);
            }

            // Set after success or a caught error, but not after the early returns above.
            LeaderboardLoaded = true;
        }

        public Task OnFreeTrialCancellationCheckTriggeredAsync()
        {
            // Passes this view model to the offer manager, which does the check and shows the
            // offer.
            return _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
        }
    }
}
