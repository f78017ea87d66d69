/*
 * Backs a profile tab that shows either the signed-in user's profile or another user's: nickname,
 * picture, follower and following counts, accomplishment totals and total playtime, plus daily and
 * weekly playtime charts with goal progress for the own profile. TabInternalInitializeAsync picks
 * the profile's user model from navigation parameters or from the app user. LoadDataAsync then
 * sets the identity fields at once and runs the stats, counts and premium loads together with
 * either the goal load or the follow-state load. Later appearances reload through OnAppearing,
 * which always runs the two goal animation commands afterwards with the computed percentages. Most
 * loaders record a missing result in a shared error flag, and a pub/sub subscription keeps the
 * premium flag current until SafeDestroyAsync disposes it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.NowProvider;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CustomControls.GradientBarCharts;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model.TabbedPage.Profile;
using Welrito.Mobile.Model.User;
using Welrito.Mobile.Model.UserStats;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.Resources;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels._Helper.UserStatsFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement;
using Welrito.Mobile.WebRequestManagement.Api;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.TabbedPage.Profile
{
    public class ProfileViewModel : TabViewModel
    {
        public static string FriendsListChangedMessage = "ProfileViewModelFriendsListChangedMessage";

        /// <summary>
        /// Key for passing a whole UserModel; TabInternalInitializeAsync checks it first, so it
        /// wins over the four string keys below.
        /// </summary>
        public const string UserModelNavigationParamName = "UserModelNavigationParamName";


        /// <summary>
        /// These four keys form an alternative route: all four must be present as strings, and the
        /// id must parse as a Guid, before a UserModel is built from them.
        /// </summary>
        private const string ImagePathNavigationParamKey = "ImagePathNavigationParamKey";
        private const string UsernameNavigationParamKey = "UsernameNavigationParamKey";
        private const string IdNavigationParamKey = "IdNavigationParamKey";
        private const string IdentityIdentifierNavigationParamKey = "IdentityIdentifierNavigationParamKey";

        private readonly IWebRequestManager _webRequestManager;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly IPubSubEventManager _pubSubEventManager;
        private readonly INowProvider _nowProvider;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        private readonly IUserStatsFetcher _userStatsFetcher;

        /// <summary>
        /// Set at the end of TabInternalInitializeAsync so the first OnAppearing skips its reload;
        /// that first appearance clears it, and every later appearance reloads.
        /// </summary>
        private bool _isFirstPageLoad;
        /// <summary>
        /// The user whose profile is shown; it stays null if no parameter route produced a model,
        /// and OnAppearing then logs and returns early.
        /// </summary>
        private UserModel _currentUserModel;
        /// <summary>
        /// Chart data for the current week's days and for past weeks; ActiveBars picks one by
        /// IsDaysDiagramActive. Only LoadGoalsAsync builds them, so they stay null on another
        /// user's profile.
        /// </summary>
        private PlaytimeBarModel? _dailyBars;
        private PlaytimeBarModel? _weeklyBars;
        /// <summary>
        /// Header texts matching the two charts: a day range for the current week and an ISO week
        /// range for the weekly chart.
        /// </summary>
        private string _minutesPlayedDescriptionForDays;
        private string _minutesPlayedDescriptionForWeeks;
        /// <summary>
        /// Returned by the premium-state subscription and disposed in SafeDestroyAsync.
        /// </summary>
        private SubscriptionToken _subscriptionToken;

        /// <summary>
        /// Set to true by the loaders when a fetch yields no result or throws, and surfaced through
        /// IsError.
        /// </summary>
        private bool _isError;

        private ICommand _navigateToSettingsPageCommand;

        #region Profile Properties

        private bool _isCurrentUsersProfile;
        private string _profilePictureSource;
        private string _nickname;
        private int _followersCount;
        private int _followingCount;
        private int _totalHoursPlaytime;
        private int _totalMinutesPlaytime;
        private bool _showFollowButton;
        private bool _showUnfollowButton;
        private Guid _userIdOfProfile;
        private UserStatsModel _activeUserStats;
        private bool _isCurrentUserPremium;
        /// <summary>
        /// Starts true, so the daily chart is shown first.
        /// </summary>
        private bool _isDaysDiagramActive = true;
        /// <summary>
        /// Today's playtime in seconds, written by CalculateCurrentWeekDiagram when it reaches
        /// today's entry.
        /// </summary>
        private int _dailyGoalReachedInSeconds;
        /// <summary>
        /// Number of current-week days that met the daily goal, capped at WeeklyGoalMission.
        /// </summary>
        private int _weeklyGoalReached;

        private ICommand _followCommand;
        private ICommand _loginCommand;
        private ICommand _createAccountCommand;
        private ICommand _unfollowCommand;
        private ICommand _editNicknameCommand;
        private ICommand _navigateToFriendsFollowingCommand;
        private ICommand _navigateToFriendsFollowerCommand;

        /// <summary>
        /// Assigned from outside through the public setters and executed in OnAppearing without a
        /// null check, so both must be set before the page appears.
        /// </summary>
        private AsyncCommand<GoalGradientBarCommandParameter> _dailyGoalAnimationCommand;
        private AsyncCommand<GoalGradientBarCommandParameter> _weeklyGoalAnimationCommand;

        #endregion
        
        /// <summary>
        /// Falls back to 300 seconds when no configuration is loaded.
        /// </summary>
        private static int DailyGoalMissionInSeconds => App.Configuration?.DailyPlayTimeGoalInSeconds ?? 300;

        /// <summary>
        /// Integer division truncates, so 330 seconds gives 5 minutes; LoadGoalsAsync multiplies
        /// this back by 60, which gives a 300-second threshold for past weeks.
        /// </summary>
        private static int DailyGoalMissionInMinutes => DailyGoalMissionInSeconds / 60;

        /// <summary>
        /// Number of goal days per week; falls back to 3.
        /// </summary>
        private static int WeeklyGoalMission => App.Configuration?.WeeklyGoalNumberOfDays ?? 3;


        public override bool IsError => _isError;

        public ICommand NavigateToSettingsPageCommand => _navigateToSettingsPageCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToSettingsPageCommand)),
            () => NavigateAsync("SettingsPage"));

        public bool IsCurrentUsersProfile
        {
            get => _isCurrentUsersProfile;
            set
            {
                // Both hint properties depend on this flag, so their bindings are told to re-read
                // them only when the value actually changed.
                if (SetProperty(ref _isCurrentUsersProfile, value))
                {
                    RaisePropertyChanged(nameof(ShowCreateAccountHint));
                    RaisePropertyChanged(nameof(IsShowGetPremiumHint));
                }
            }
        }

        public string ProfilePictureSource
        {
            get => _profilePictureSource;
            set => SetProperty(ref _profilePictureSource, value);
        }

        public string Nickname
        {
            get => _nickname;
            set => SetProperty(ref _nickname, value);
        }

        public int FollowersCount
        {
            get => _followersCount;
            private set => SetProperty(ref _followersCount, value);
        }

        public int FollowingCount
        {
            get => _followingCount;
            private set => SetProperty(ref _followingCount, value);
        }

        public int TotalHoursPlaytime
        {
            get => _totalHoursPlaytime;
            private set => SetProperty(ref _totalHoursPlaytime, value);
        }

        public int TotalMinutesPlaytime
        {
            get => _totalMinutesPlaytime;
            private set => SetProperty(ref _totalMinutesPlaytime, value);
        }

        public bool ShowFollowButton
        {
            get => _showFollowButton;
            set => SetProperty(ref _showFollowButton, value);
        }

        public bool ShowUnfollowButton
        {
            get => _showUnfollowButton;
            set => SetProperty(ref _showUnfollowButton, value);
        }

        public Guid UserIdOfProfile
        {
            get => _userIdOfProfile;
            set => SetProperty(ref _userIdOfProfile, value);
        }

        public UserStatsModel ActiveUserStats
        {
            get => _activeUserStats;
            private set => SetProperty(ref _activeUserStats, value);
        }

        public bool IsCurrentUserPremium
        {
            get => _isCurrentUserPremium;
            private set
            {
                if (SetProperty(ref _isCurrentUserPremium, value))
                {
                    RaisePropertyChanged(nameof(IsShowGetPremiumHint));
                }
            }
        }

        /// <summary>
        /// Shown only on the own profile when the user is not premium; the constructor starts
        /// premium at true, so the hint stays hidden until a premium load returns false.
        /// </summary>
        public bool IsShowGetPremiumHint => IsCurrentUsersProfile && !IsCurrentUserPremium;

        /// <summary>
        /// App.User.IsAnonymous raises no change here, so bindings re-read this only when
        /// IsCurrentUsersProfile changes.
        /// </summary>
        public bool ShowCreateAccountHint => App.User.IsAnonymous && IsCurrentUsersProfile;

        private int DailyGoalReachedInSeconds
        {
            get => _dailyGoalReachedInSeconds;
            set
            {
                // DailyGoalPercentage is computed from this value, so its binding is refreshed
                // whenever the seconds change.
                if (SetProperty(ref _dailyGoalReachedInSeconds, value))
                {
                    RaisePropertyChanged(nameof(DailyGoalPercentage));
                }
            }
        }

        /// <summary>
        /// With the default goal this reads as 5 followed by the localized minute unit.
        /// </summary>
        public string DailyGoalDescription => $"{DailyGoalMissionInMinutes} {ResxHelper.Localize("ProfilePageMinuteDescription")}";

        // this is a percentage between 0.0 and 1.0
        private float DailyGoalPercentage
        {
            get
            {
                // The division is done in float before clamping: 150 of 300 seconds gives 0.5,
                // while 600 seconds gives 2 and is clamped to 1, so the bar never overfills.
                float goalReached = (float) DailyGoalReachedInSeconds / DailyGoalMissionInSeconds;
                if (goalReached > 1)
                {
                    goalReached = 1f;
                }

                return goalReached;
            }
        }

        /// <summary>
        /// The weekly percentage has no clamp of its own and stays within 0 to 1 because
        /// CalculateCurrentWeekDiagram, the only writer, caps the count; 2 of 3 days gives about
        /// 0.667.
        /// </summary>
        private int WeeklyGoalReached
        {
            get => _weeklyGoalReached;
            set
            {
                if (SetProperty(ref _weeklyGoalReached, value))
                {
                    RaisePropertyChanged(nameof(WeeklyGoalPercentage));
                }
            }
        }

        public string WeeklyGoalDescription => $"{WeeklyGoalMission} {ResxHelper.Localize("WeeklyGoalPopupPageDaysDescription")}";

        // this is a percentage between 0.0 and 1.0

        private float WeeklyGoalPercentage => (float)WeeklyGoalReached / (float)WeeklyGoalMission;

        /// <summary>
        /// Switches with IsDaysDiagramActive; LoadGoalsAsync fills both texts, so on another user's
        /// profile this stays null.
        /// </summary>
        public string MinutesPlayedDescription
        {
            get
            {
                if (IsDaysDiagramActive)
                {
                    return _minutesPlayedDescriptionForDays;
                }

                return _minutesPlayedDescriptionForWeeks;
            }
        }

        public PlaytimeBarModel? ActiveBars
        {
            get
            {
                if (IsDaysDiagramActive)
                {
                    return _dailyBars;
                }

                return _weeklyBars;
            }
        }

        /// <summary>
        /// Toggling the chart swaps the bound bars and header text, so both dependent properties
        /// are raised.
        /// </summary>
        public bool IsDaysDiagramActive
        {
            get => _isDaysDiagramActive;
            set
            {
                if (SetProperty(ref _isDaysDiagramActive, value))
                {
                    RaisePropertyChanged(nameof(ActiveBars));
                    RaisePropertyChanged(nameof(MinutesPlayedDescription));
                }
            }
        }

        /// <summary>
        /// Following needs a profile other than the own one; the own-profile case is logged as an
        /// error and completes without a request.
        /// </summary>
        public ICommand FollowCommand => _followCommand ??=
            new TrackableDelegateCommand(this, GetCommandName(nameof(FollowCommand)),
                () =>
                {
                    if (UserIdOfProfile != App.User.Id)
                    {
                        return FollowAsync(UserIdOfProfile);
                    }

                    string logMessage = $"Unable to follow myself. User with id '{UserIdOfProfile}'";
                    Logger.Error(new SelfFollowUnsupportedException(logMessage), logMessage);

                    return Task.CompletedTask;
                });

        public ICommand LoginCommand => _loginCommand ??= new BusinessAwareDelegateCommand(
            this, GetCommandName(nameof(LoginCommand)),
            () => NavigateAsync("PWLessLoginPage"));

        public ICommand CreateAccountCommand => _createAccountCommand ??= new BusinessAwareDelegateCommand(
            this, GetCommandName(nameof(CreateAccountCommand)),
            () => NavigateAsync("PWLessSignUpPage"));

        /// <summary>
        /// Mirrors FollowCommand: the own id is logged and rejected instead of sent.
        /// </summary>
        public ICommand UnFollowCommand => _unfollowCommand ??= new TrackableDelegateCommand(
            this, GetCommandName(nameof(UnFollowCommand)),
            () =>
            {
                if (UserIdOfProfile != App.User.Id)
                {
                    return UnfollowAsync(UserIdOfProfile);
                }

                var logMessage = $"Unable to unfollow myself. User with id '{UserIdOfProfile}'";
                Logger.Error(new SelfUnfollowUnsupportedException(logMessage), logMessage);

                return Task.CompletedTask;
            });

        public ICommand EditNicknameCommand => _editNicknameCommand ??= new BusinessAwareDelegateCommand(
            this, GetCommandName(nameof(EditNicknameCommand)),
            () => NavigateAsync("EditProfilePage"));

        /// <summary>
        /// The friends page receives tab index 1 for the following list; the followers command
        /// below passes 0.
        /// </summary>
        public ICommand NavigateToFriendsFollowingCommand => _navigateToFriendsFollowingCommand ??= new BusinessAwareDelegateCommand(
            this, GetCommandName(nameof(NavigateToFriendsFollowingCommand)),
            () =>
                NavigateAsync(
                    "FriendsPage",
                    new NavigationParameters
                    {
                        {"SelectedIndex", 1}
                    }));

        public ICommand NavigateToFriendsFollowerCommand => _navigateToFriendsFollowerCommand ??= new BusinessAwareDelegateCommand(
            this, GetCommandName(nameof(NavigateToFriendsFollowerCommand)),
            () =>
                NavigateAsync(
                    "FriendsPage",
                    new NavigationParameters
                    {
                        {"SelectedIndex", 0}
                    }));

        public AsyncCommand<GoalGradientBarCommandParameter> DailyGoalAnimationCommand
        {
            get => _dailyGoalAnimationCommand;
            set => SetProperty(ref _dailyGoalAnimationCommand, value);
        }

        public AsyncCommand<GoalGradientBarCommandParameter> WeeklyGoalAnimationCommand
        {
            get => _weeklyGoalAnimationCommand;
            set => SetProperty(ref _weeklyGoalAnimationCommand, value);
        }

        public ProfileViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IWebRequestManager webRequestManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMobileStorageFactory mobileStorageFactory,
            IPubSubEventManager pubSubEventManager,
            INowProvider nowProvider,
            ISubscriptionsStateManager subscriptionsStateManager,
            IUserStatsFetcher userStatsFetcher,
            IMainThreadService mainThreadService,
            IEnvironmentProvider environmentProvider)
            : base(navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                mobileStorageFactory,
                currentInstrumentHelper,
                mainThreadService,
                NLog.LogManager.GetCurrentClassLogger(),
                environmentProvider)
        {
            _webRequestManager = webRequestManager;
            _currentInstrumentHelper = currentInstrumentHelper;
            _pubSubEventManager = pubSubEventManager;
            _nowProvider = nowProvider;
            _subscriptionsStateManager = subscriptionsStateManager;
            _userStatsFetcher = userStatsFetcher;
            // Starts with an empty stats model so bindings have an object before
            // LoadUserStatsAsync replaces it.
            ActiveUserStats = new UserStatsModel();
            // Starting as premium keeps the premium hint hidden until the real state is known.
            IsCurrentUserPremium = true;
            IsCurrentUsersProfile = false; // Assume it's someones else profile. when the file is read and this is my profile, it gets properly set
            
        }

        protected override async Task TabInternalInitializeAsync(INavigationParameters parameters)
        {
            // Three sources in priority order: a full UserModel, then the four string keys, then
            // the app's own user. The last applies only when no model exists yet, so a repeated
            // initialization keeps the earlier profile.
            if (parameters.TryGetValue(UserModelNavigationParamName, out UserModel userModel))
            {
                _currentUserModel = userModel;
            }
            else if (parameters.TryGetValue(UsernameNavigationParamKey, out string username)
                     && parameters.TryGetValue(ImagePathNavigationParamKey, out string imagePath)
                     && parameters.TryGetValue(IdNavigationParamKey, out string idAsString)
                     && parameters.TryGetValue(IdentityIdentifierNavigationParamKey, out string identityIdentifier))
            {
                try
                {
                    // new Guid throws on a malformed id. The catch only logs and leaves
                    // _currentUserModel as it was, and since the final branch is part of the same
                    // else chain, the app user is not used as a fallback here.
                    _currentUserModel = new UserModel(imagePath, username, new Guid(idAsString), identityIdentifier);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "Something went wrong handling navigation paramter. username({0}), imagePath({1}), idAsString({2}), identityIdentifier({3})", username, imagePath, idAsString, identityIdentifier);
                }
            }
            else if (_currentUserModel == null)
            {
                _currentUserModel = new UserModel(App.User);
            }

            if (_currentUserModel != null)
            {
                // The data load finishes before the subscription and the first-load flag are set.
                await LoadDataAsync(_currentUserModel).ConfigureAwait(false);
            }

            // Premium changes are applied only while the own profile is shown; for other users the
            // flag comes from LoadPublicUserPremiumAsync.
            _subscriptionToken = _pubSubEventManager.SubscribeTo<SubscriptionStateChangedEvent, bool>(isUserPremium =>
            {
                if (!IsCurrentUsersProfile)
                {
                    return;
                }

                IsCurrentUserPremium = isUserPremium;
            });

            // Set last, so the first OnAppearing after this initialization doesn't load the data a
            // second time.
            _isFirstPageLoad = true;
        }

        /// <summary>
        /// Runs as async void on each appearance; the goal animations always run after any reload,
        /// so they use the fresh percentages.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();

            // Stops on a missing profile model, for example when the id parameter failed to parse,
            // so that nothing is loaded or animated.
            if (_currentUserModel == null)
            {
                string message = $"Something is fucked up with our initialization flow";
                Logger.Fatal(new ProfileFlowInitException(message), message);
                return;
            }

            if (_isFirstPageLoad)
            {
                // don't reload, because its the first load and was already reloaded with TabInternalInitialize
                _isFirstPageLoad = false;
            }
            else
            {
                // only reload the data when it's not the first page load
                await LoadDataAsync(_currentUserModel).ConfigureAwait(false);
            }

            // Animate
            await Task.WhenAll(
                DailyGoalAnimationCommand.ExecuteAsync(new GoalGradientBarCommandParameter(DailyGoalPercentage, true, false)),
                WeeklyGoalAnimationCommand.ExecuteAsync(new GoalGradientBarCommandParameter(WeeklyGoalPercentage, true, false))).ConfigureAwait(false);
        }

        protected override Task SafeDestroyAsync()
        {
            // Disposing the token ends the premium subscription, so its handler no longer changes
            // this view model.
            _subscriptionToken?.QuietDispose();
            return base.SafeDestroyAsync();
        }

        #region Loading

        private Task LoadDataAsync(UserModel userModel)
        {
            // The identity fields are set synchronously before any request starts, so the header
            // can show them at once.
            UserIdOfProfile = userModel.Id;
            // Comparing with App.User.Id decides which loaders run below and drives both hint
            // properties.
            IsCurrentUsersProfile = UserIdOfProfile == App.User.Id;
            Nickname = IsCurrentUsersProfile ? App.User.Nickname : userModel.Username;
            // The own profile prefers the app user's picture and falls back to the model's path
            // when that is null; other users always use the model's path.
            ProfilePictureSource = IsCurrentUsersProfile ? App.User.Picture ?? userModel.ImagePath : userModel.ImagePath;
            // Raised explicitly so the image binding refreshes even when SetProperty found an
            // equal string.
            RaisePropertyChanged(nameof(ProfilePictureSource));

            // Stats and follower counts load for every profile; the two branches below add the
            // premium source and either the goals or the follow buttons.
            List<Task> tasks = new List<Task>
            {
                LoadUserStatsAsync(UserIdOfProfile),
                GetFollowingFollowersAsync(userModel.IdentityIdentifier)
            };

            if (IsCurrentUsersProfile)
            {
                // Both follow buttons are hidden on the own profile.
                ShowFollowButton = ShowUnfollowButton = false;
                tasks.Add(LoadCurrentUserPremiumAsync());
                tasks.Add(LoadGoalsAsync());
            }
            else // this is not my profile, is the profile of another user
            {
                tasks.Add(LoadPublicUserPremiumAsync(UserIdOfProfile));
                tasks.Add(LoadShowFollowUnfollowButtonAsync(UserIdOfProfile));
            }

            // The loads run concurrently, and the returned task completes only when all of them
            // have finished, which OnAppearing waits for before animating.
            return Task.WhenAll(tasks);
        }

        private async Task LoadGoalsAsync()
        {
            try
            {
                // A null result sets the error flag and leaves both charts unchanged.
                var result = await this._userStatsFetcher.GetPlaytimeAsync(this);

                if (result == null)
                {
                    _isError = true;
                    return;
                }

                // The playtime list is grouped with SplitIntoChunks(7). Each group becomes one
                // weekly bar, and the last group is treated as the current week.
                List<List<PlaytimeModel>> playTimes = result.ToList().SplitIntoChunks(7);

                List<PlaytimeBarEntry> barEntries =new List<PlaytimeBarEntry>();

                int startWeek = 0, endWeek = 0;
                for (int i = 0; i < playTimes.Count; i++)
                {
                    List<PlaytimeModel>? playTimesOfSingleDay = playTimes[i];
                    var weekOfPeriod = 0;
                    // An empty group keeps week number 0 as its label.
                    var firstPlaytime = playTimesOfSingleDay.FirstOrDefault();
                    if (firstPlaytime != null)
                    {
                        // The ISO 8601 week number (1 to 53) of the group's first date labels the
                        // bar.
                        weekOfPeriod = ISOWeek.GetWeekOfYear(firstPlaytime.Date);
                    }

                    // The week numbers of the first and last groups form the range in the weekly
                    // header.
                    if (i == 0)
                    {
                        startWeek = weekOfPeriod;
                    }

                    Color barColor = ColorLoader.ColorSlateGray.FormsColor;

                    // The last group also builds the daily chart and sets today's and this week's
                    // goal progress; its weekly bar is pale violet.
                    if (i == playTimes.Count - 1)
                    {
                        // we are inside the current week
                        this.CalculateCurrentWeekDiagram(playTimesOfSingleDay);
                        barColor = ColorLoader.ColorPaleViolet.FormsColor;
                        endWeek = weekOfPeriod;
                    }
                    else
                    {
                        // Past weeks count days at or above the goal in whole minutes times 60:
                        // with 330 configured seconds the threshold is 300, so a 310-second day
                        // counts. A week with at least WeeklyGoalMission such days turns purple.
                        var goalReachedCount = playTimesOfSingleDay.Count(x => x.TotalPlaytimeInSeconds >= DailyGoalMissionInMinutes * 60);
                        if (goalReachedCount >= WeeklyGoalMission)
                        {
                            barColor = ColorLoader.ColorPurple.FormsColor;
                        }
                    }

                    // Bar height is the group's total in minutes: seven days of 600 seconds give
                    // 70.
                    barEntries.Add(new PlaytimeBarEntry(weekOfPeriod.ToString(), playTimesOfSingleDay.Sum(x => x.TotalPlaytimeInSeconds) / 60d, barColor));
                }

                // The goal line for a weekly bar is the weekly day count times the daily minutes,
                // 3 × 5 = 15 with the defaults.
                _weeklyBars = new PlaytimeBarModel(WeeklyGoalMission * DailyGoalMissionInMinutes, barEntries);

                // The localized text receives the first and last week numbers, for example 10 and
                // 14.
                _minutesPlayedDescriptionForWeeks = ResxHelper.Localize(
                    "ProfilePageWeekMinutesDescriptionLabel",
                    startWeek,
                    endWeek);

                // refresh the view because of the new method of _minutesPlayedDescriptionForWeeks
                RaisePropertyChanged(nameof(ActiveBars));
                RaisePropertyChanged(nameof(MinutesPlayedDescription));
            }
            catch (Exception ex)
            {
                // Any exception shows a localized error through HandleError and sets the error
                // flag; the charts keep their previous values.
                this.HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    "Something went wrong handling result of loading user stats",
                    ex);

                _isError = true;
            }
        }

        private void CalculateCurrentWeekDiagram(List<PlaytimeModel> dailyPlayTimes)
        {
            // Only the date part of now is kept, so it can be compared with each entry's date.
            DateTime now = this._nowProvider.Now().Date;
            var barEntries = new List<PlaytimeBarEntry>();
            var weeklyGoalReached = 0;

            foreach (var playTime in dailyPlayTimes)
            {
                // remove the time part from the api and now
                var playTimeDate = playTime.Date.Date;
                
                // "ddd" gives the current culture's short day name, upper-cased for the axis
                // label.
                var localizedShortDayName = playTimeDate.ToString("ddd")
                    .ToUpperInvariant();
                var totalPlayTimeInSeconds = playTime.TotalPlaytimeInSeconds;
                
                Color barColor = ColorLoader.ColorSlateGray.FormsColor;
                double convertedPlayTimeInMinutes = totalPlayTimeInSeconds / 60.0;

                // Today's entry is highlighted and supplies the daily goal progress; other days
                // turn purple once they reach the goal.
                if (playTimeDate == now)
                {
                    // it's today
                    barColor = ColorLoader.ColorPaleViolet.FormsColor;
                    this.DailyGoalReachedInSeconds = totalPlayTimeInSeconds;
                }
                else if (convertedPlayTimeInMinutes >= DailyGoalMissionInMinutes)
                {
                    barColor = ColorLoader.ColorPurple.FormsColor;
                }

                barEntries.Add(new PlaytimeBarEntry(localizedShortDayName, convertedPlayTimeInMinutes, barColor));

                // Today also counts toward the weekly goal once it reaches the minute target.
                if (convertedPlayTimeInMinutes >= DailyGoalMissionInMinutes)
                {
                    weeklyGoalReached++;
                }
            }

            
            // Capped so WeeklyGoalPercentage never exceeds 1: four goal days against a goal of
            // three count as three.
            if (weeklyGoalReached > WeeklyGoalMission)
            {
                weeklyGoalReached = WeeklyGoalMission;
            }

            WeeklyGoalReached = weeklyGoalReached;

            if (barEntries.Count > 7)
            {
                //remove last enty because it's 8th day, the first call from backend is 7 days before today and today
                barEntries = barEntries.Take(7).ToList();
            }

            // Pads the chart to seven bars with zero-minute light-gray days whose labels count
            // forward from today: with four entries, three bars for the next three days are
            // appended.
            int delta = 7 - barEntries.Count;
            if (delta > 0)
            {
                for(int i = 1; i <= delta; i++)
                {
                    barEntries.Add(new PlaytimeBarEntry(now.AddDays(i).ToString("ddd")
                        .ToUpperInvariant(), 0, ColorLoader.ColorLightGray.FormsColor));
                }                
            }

            // The header shows the week that contains today, as computed by
            // GetStartAndEndDateOfWeek, formatted as day and short month.
            var (firstDayOfWeek, lastDayOfWeek) = DateTimeExtensions.GetStartAndEndDateOfWeek(now);
            this._minutesPlayedDescriptionForDays = firstDayOfWeek.ToString("dd MMM") + " - " + lastDayOfWeek.ToString("dd MMM");
            // The daily chart's goal line is the daily goal in minutes.
            this._dailyBars = new PlaytimeBarModel(DailyGoalMissionInMinutes, barEntries);
        }

        private async Task LoadUserStatsAsync(Guid userId)
        {
            try
            {
                // Runs for every profile, using the profile's id rather than the app user's.
                var result = await this._userStatsFetcher.GetUserStatsAsync(userId, this);

                if (result == null)
                {
                    _isError = true;
                    return;
                }

                // Without a cached instrument the method sets the error flag and returns before
                // updating any stats or playtime.
                var instrumentInfos = this._currentInstrumentHelper.GetCurrentCachedInstrument();
                if (instrumentInfos == null)
                {
                    _isError = true;
                    return;
                }

                // With no instrument groups, ActiveUserStats keeps its previous model, which
                // starts as the empty one from the constructor.
                if (result.StatEntriesByInstrumentGroup.Count > 0)
                {
                    // Accomplishment counts from all instrument groups are summed into one model.
                    var counts = result.StatEntriesByInstrumentGroup
                        .Values.Select(stats => stats.NumbersOfAccomplishedSongsPerAccomplishment);

                    var activeStats = new UserStatsModel();
                    foreach (var statGroup in counts)
                    {
                        foreach (var (accomplishmentName, count) in statGroup)
                        {
                            // Matching uses case-sensitive substring checks in this order, so a
                            // name containing both "bronze" and "gold" counts as bronze; names
                            // that match none are logged and skipped.
                            if (accomplishmentName.Contains("bronze"))
                            {
                                activeStats.NumberOfBronzeAccomplishments += count;
                            }
                            else if (accomplishmentName.Contains("silver"))
                            {
                                activeStats.NumberOfSilverAccomplishments += count;
                            }
                            else if (accomplishmentName.Contains("gold"))
                            {
                                activeStats.NumberOfGoldAccomplishments += count;
                            }
                            else
                            {
                                string logMessageInner = $"UI is not prepared for accomplishment with name '{accomplishmentName}'";
                                Logger.Error(new AccomplishNameUnsupportedException(logMessageInner), logMessageInner);
                            }
                        }
                    }

                    ActiveUserStats = activeStats;
                }

                // Display the total playtime 
                var playedTime = TimeSpan.FromSeconds(result.PlayedSeconds);
                // Hours are truncated and minutes are the remainder: 5430 seconds give 1 hour and
                // 30 minutes.
                TotalHoursPlaytime = (int)playedTime.TotalHours;
                TotalMinutesPlaytime = playedTime.Minutes;
            }
            catch (Exception ex)
            {
                this.HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    "Something went wrong handling result of loading user stats",
                    ex);

                _isError = true;
            }
        }

        private async Task LoadShowFollowUnfollowButtonAsync(Guid userIdOfProfile)
        {
            // Fetched uncached, unlike the premium and follower requests, and with the default
            // busy handling removed.
            var doIFollow = await this._webRequestManager.FetchUncached<BoolHolder>(this,
                    (client, cancellationToken) => client.DoIFollowAsync(userIdOfProfile, cancellationToken))
                .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong executing DoIFollow")
                .RemoveDefaultBusyHandling()
                .FetchAsync()
                .ConfigureAwait(false);

            // A missing response or value sets the error flag and leaves both buttons as they
            // were.
            if (doIFollow?.Value == null)
            {
                _isError = true;
                return;
            }

            var isFollowed = doIFollow.Value.Value;

            // If a user is already following ShowFollowButton must be false
            ShowUnfollowButton = isFollowed;
            ShowFollowButton = !isFollowed;
        }

        private async Task LoadPublicUserPremiumAsync(Guid leaderId)
        {
            // The cached request is parameterised by the class name, the method name and the
            // leader's id.
            var premiumModel = await this._webRequestManager.FetchCached<UserPremiumInfo>(this,
                    (client, cancellationToken) => client.GetUserPremiumInfoForUserAsync(leaderId, cancellationToken), nameof(ProfileViewModel), nameof(LoadPublicUserPremiumAsync), leaderId)
                .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong executing Is User Premium")
                .RemoveDefaultBusyHandling()
                .FetchAsync()
                .ConfigureAwait(false);

            if (premiumModel?.Value == null)
            {
                _isError = true;
                return;
            }

            // On another user's profile the flag describes that user; the premium hint stays
            // hidden there anyway, because it requires the own profile.
            IsCurrentUserPremium = premiumModel.Value.IsPremium;
        }

        private async Task LoadCurrentUserPremiumAsync()
        {
            // The own profile asks the subscriptions state manager; later changes arrive through
            // the subscription set up in TabInternalInitializeAsync.
            IsCurrentUserPremium = await _subscriptionsStateManager.IsUserPremiumAsync(this);
        }

        private async Task GetFollowingFollowersAsync(string userIdentifier)
        {
            // Counts are looked up by the identity identifier string, not by the Guid used by the
            // other loaders.
            var info = await this._webRequestManager.FetchCached<FollowersAndLeadersInfo>(this,
                    (client, cancellationToken) => client.GetFollowersAndLeadersInfoAsync(userIdentifier, cancellationToken), nameof(ProfileViewModel), nameof(GetFollowingFollowersAsync), userIdentifier)
                .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong executing Followers and Leaders Info")
                .RemoveDefaultBusyHandling()
                .FetchAsync()
                .ConfigureAwait(false);

            if (info?.Value == null)
            {
                _isError = true;
                return;
            }

            // The leader count feeds FollowingCount and the follower count feeds FollowersCount.
            FollowingCount = info.Value.NumberOfLeaders;
            FollowersCount = info.Value.NumberOfFollowers;
        }

        #endregion


        #region Event Handling

        private async Task FollowAsync(Guid leaderId)
        {
            // Tracked before the request, so the event is recorded even if the request fails.
            Track(new Dictionary<string, object>
            {
                {"LeaderId", leaderId}
            });

            try
            {
                // Hiding the follow button first means it can't be pressed again while the request
                // runs. The unfollow button appears only after the call returns, and if it throws,
                // both buttons stay hidden.
                ShowFollowButton = false;

                // Goes through the web request manager with default failure handlers, while
                // UnfollowAsync calls the auth manager directly.
                await this._webRequestManager.FetchUncachedWithoutCancellation(
                        client => client.FollowUsersAsync("profile-view", new List<Guid> {leaderId}))
                    .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong following friends")
                    .RemoveDefaultBusyHandling()
                    .FetchAsync();

                ShowUnfollowButton = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "following failed. User:'{0}', Friend:'{1}'", App.User?.Id, leaderId);
            }
        }

        private async Task UnfollowAsync(Guid leaderId)
        {
            Track(new Dictionary<string, object>
            {
                {"LeaderId", leaderId}
            });

            try
            {
                // Same button order as FollowAsync: unfollow is hidden first, and follow is shown
                // only after the call completes without an exception.
                ShowUnfollowButton = false;
                await AuthManager.ExecuteServiceAsync(client => client.UnfollowUsersAsync(new List<Guid> {leaderId}))
                    .ConfigureAwait(false);
                ShowFollowButton = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "unfollowing failed. User:'{0}', Leader:'{1}'", App.User?.Id, leaderId);
            }
        }
        #endregion
    }
}
