/*
 * Backs the track detail page. InitializeAsync takes the entry model from the navigation
 * parameters, records which of four entry kinds it is and sets the high-score bar chart's star
 * positions. OnNavigatedTo then loads a global leaderboard and a friends leaderboard and handles
 * any action returned from the popup menu. The friends list comes from a cached web request. A
 * messaging-center subscription clears that cache when the friends list changes, and Destroy
 * removes the subscription. The bar-chart properties are fractions of a score out of 100, and the
 * leaderboard properties swap between two prepared collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Rest;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Favorites;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Helper.SendEmailHelper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.Leaderboard;
using Welrito.Mobile.Model.PopupMenuItem;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Model.TabbedPage.Activities.Campaign;
using Welrito.Mobile.Model.User;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.AccomplishmentFetcher;
using Welrito.Mobile.ViewModels._Helper.LeaderboardFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Base.PopupMenu;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.TabbedPage.Profile;
using Welrito.Mobile.WebRequestManagement.Api;
using Welrito.Mobile.WebRequestManagement.Impl;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.TrackDetailPage
{
    public class TrackDetailPageViewModel : PrismViewModelBase, IInitializeAsync, INavigatedAware, IPopupMenuNavigationAwareAsync, IDestructible
    {
        #region Private members

        private readonly WebRequestManager _webRequestManager;
        private readonly IAccomplishmentFetcher _accomplishmentFetcher;
        private readonly ILeaderboardFetcher _leaderboardFetcher;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly IFavoritesManager _favoritesManager;
        private readonly IMailSender _mailSender;
        /// <summary>
        /// The four entry-kind flags are set once in InitializeAsync. They choose which leaderboard
        /// fetch LoadLeaderboardAsync uses.
        /// </summary>
        private bool _isChallengeEntry;
        private bool _isGeneralTrack;
        private bool _isLearnPathExercise;
        private bool _isLevelEntry;
        private bool _loadingLeaderboard;
        private bool _showGlobalLeaderboard;
        private ICommand _openPopupMenuCommand;
        private ObservableCollection<ILeaderboardEntry> _leaderboardUsers;
        /// <summary>
        /// The friends and global collections start empty and non-null. LeaderboardUsers points at
        /// one of them, and LoadLeaderboardAsync replaces both after each load.
        /// </summary>
        private ObservableCollection<ILeaderboardEntry> _friendsLeaderboard = new ObservableCollection<ILeaderboardEntry>();
        private ObservableCollection<ILeaderboardEntry> _globalLeaderboard = new ObservableCollection<ILeaderboardEntry>();
        /// <summary>
        /// Star positions are fractions from 0 to 1 and stay 0 if the accomplishments cannot be
        /// loaded or are not exactly three.
        /// </summary>
        private double _highScoreBarChartRelativeStar1Position;
        private double _highScoreBarChartRelativeStar2Position;
        private double _highScoreBarChartRelativeStar3Position;
        private ICommand _navigateToProfileCommand;
        private ICommand _navigateToFriendsPageCommand;
        private ActivitiesEntryBaseModel _entryModel;
        private ICommand _navigateToMainPageCommand;

        #endregion
        #region Public properties

        public bool LoadingLeaderboard
        {
            get => _loadingLeaderboard;
            set => SetProperty(ref _loadingLeaderboard, value);
        }
        public bool ShowGlobalLeaderboard
        {
            get => _showGlobalLeaderboard;
            // The setter always re-points LeaderboardUsers, even when SetProperty sees no change,
            // so toggling shows the collection built by the latest load.
            set
            {
                SetProperty(ref _showGlobalLeaderboard, value);
                LeaderboardUsers = value ? _globalLeaderboard : _friendsLeaderboard;
            }
        }

        /// <summary>
        /// The command is created lazily on first access and reused afterwards, as are the other
        /// commands below. The popup opens modally with the current entry. Its chosen action comes
        /// back through OnNavigatedTo and HandlePopupMenuBackNavigationAsync.
        /// </summary>
        public ICommand OpenPopupMenuCommand => _openPopupMenuCommand
                                                ?? (_openPopupMenuCommand = new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
                                                    {
                                                        await NavigateAsync(ActivePageKeys.TrackDetailPagePopupMenu.ToString(), new NavigationParameters
                                                        {
                                                            {"CurrentEntryModel", EntryModel}
                                                        }, useModalNavigation: true);
                                                    }));

        public ObservableCollection<ILeaderboardEntry> LeaderboardUsers
        {
            get => _leaderboardUsers;
            set => SetProperty(ref _leaderboardUsers, value);
        }

        public double HighScoreBarChartRelativeStar1Position
        {
            get => _highScoreBarChartRelativeStar1Position;
            set => SetProperty(ref _highScoreBarChartRelativeStar1Position, value);
        }

        public double HighScoreBarChartRelativeStar2Position
        {
            get => _highScoreBarChartRelativeStar2Position;
            set => SetProperty(ref _highScoreBarChartRelativeStar2Position, value);
        }

        public double HighScoreBarChartRelativeStar3Position
        {
            get => _highScoreBarChartRelativeStar3Position;
            set => SetProperty(ref _highScoreBarChartRelativeStar3Position, value);
        }

        /// <summary>
        /// Converts a score out of 100 into a bar fill fraction, for example a highscore of 85
        /// gives 0.85. The fill is 0 when no positive highscore exists.
        /// </summary>
        public double HighScoreBarChartRelativeHighScoreFill => IsHighScoreAvailable ? EntryModel.Highscore / 100d : 0;

        /// <summary>
        /// The null-conditional gives null when EntryModel is null, and null &gt; 0 is false, so
        /// this is false before initialization.
        /// </summary>
        public bool IsHighScoreAvailable => EntryModel?.Highscore > 0;

        public ICommand NavigateToProfileCommand => _navigateToProfileCommand
                                                    ?? (_navigateToProfileCommand = new BusinessAwareDelegateCommand<RankedUserModel>(this, GetCommandName(), async rankedUserModel =>
                                                    {
                                                        await NavigateAsync(ActivePageKeys.ProfilePage.ToString(), new NavigationParameters
                                                        {
                                                            {"UserModelNavigationParamName", rankedUserModel}
                                                        });
                                                    }));

        public ICommand NavigateToFriendsPageCommand => _navigateToFriendsPageCommand
                                                        ?? (_navigateToFriendsPageCommand = new BusinessAwareDelegateCommand(this, GetCommandName(), async () =>
                                                            {
                                                                await NavigateAsync(ActivePageKeys.FriendsPage.ToString(), new NavigationParameters
                                                                {
                                                                    {FriendsPageParameterKeys.IsExploreActive.ToString(), true}
                                                                });
                                                            }));

        public ActivitiesEntryBaseModel EntryModel
        {
            get => _entryModel;
            // Both derived properties depend on EntryModel, so they are raised whenever the model
            // is replaced.
            set
            {
                SetProperty(ref _entryModel, value);
                RaisePropertyChanged(nameof(HighScoreBarChartRelativeHighScoreFill));
                RaisePropertyChanged(nameof(IsHighScoreAvailable));
            }
        }

        public ICommand NavigateToMainPageCommand => _navigateToMainPageCommand
                                                                 ?? (_navigateToMainPageCommand =
                                                                     new BusinessAwareDelegateCommand(this, GetCommandName(), async () => await NavigateAsync(ActivePageKeys.MainPage.ToString(),
                                                                         new NavigationParameters
                                                                         {
                                                                             {"EntryModel", EntryModel}
                                                                         })));

        #endregion

        public TrackDetailPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            WebRequestManager webRequestManager,
            IAccomplishmentFetcher accomplishmentFetcher,
            ILeaderboardFetcher leaderboardFetcher,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMobileStorageFactory mobileStorageFactory,
            IFavoritesManager favoritesManager,
            IMainThreadService mainThreadService,
            IEnvironmentProvider environmentProvider,
            IMailSender mailSender)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _webRequestManager = webRequestManager;
            _accomplishmentFetcher = accomplishmentFetcher;
            _leaderboardFetcher = leaderboardFetcher;
            _currentInstrumentHelper = currentInstrumentHelper;
            _favoritesManager = favoritesManager;
            _mailSender = mailSender;
            // The value is already false, so SetProperty raises nothing. The setter still binds
            // LeaderboardUsers to the empty friends collection, so the list starts non-null.
            ShowGlobalLeaderboard = false;
            // When any view model reports a friends-list change, the cached friends are dropped.
            // This subscription stays active until Destroy unsubscribes it.
            MessagingCenter.Subscribe<PrismViewModelBase>(this, ProfileViewModel.FriendsListChangedMessage, sender => ClearFriendsCache());
        }

        private async void ClearFriendsCache()
        {
            try
            {
                // These keys must match the ones used in GetFriendsAsync, or the cached friends
                // would survive the clear.
                await _webRequestManager.ClearCacheAsync(nameof(TrackDetailPageViewModel), nameof(GetFriendsAsync));
            }
            catch (Exception e)
            {
                Logger.Error(e, "Something went fron clearing friends cache");
            }
        }

        /// <summary>
        /// Returns at once when no entry model was passed, leaving the flags false and EntryModel
        /// unset. Otherwise the returned task is the star-position load.
        /// </summary>
        public Task InitializeAsync(INavigationParameters parameters)
        {
            if (!parameters.TryGetValue(NavigationParameterKeys.EntryModel.ToString(), out ActivitiesEntryBaseModel entryModel))
            {
                return Task.CompletedTask;
            }

            // Each flag is an independent type test on the same model.
            _isChallengeEntry = entryModel is ChallengeEntryModel;
            _isGeneralTrack = entryModel is GeneralTrackEntryModel;
            _isLearnPathExercise = entryModel is LearnPathExerciseEntry;
            _isLevelEntry = entryModel is LevelEntryWithAccomplishmentModel;
            EntryModel = entryModel;
            // Keeps the highscore-derived properties in step when the model's Highscore changes
            // after the page was built.
            EntryModel.PropertyChanged += EntryModelOnPropertyChanged;
            return SetHighScoreBarChartStarPositionsAsync();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Nothing to do here but interface enforces implementation
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
           // Started without awaiting, so the popup-menu handling below runs while the leaderboard
           // loads. Errors are handled inside LoadLeaderboardAsync.
           LoadLeaderboardAsync(EntryModel.Id);
           await HandlePopupMenuBackNavigationAsync(parameters);
        }

        public async Task HandlePopupMenuBackNavigationAsync(INavigationParameters parameters)
        {
            // Only present when coming back from the popup menu. Ordinary navigation returns here.
            if (!parameters.TryGetValue(PopupMenuViewModelBase.GoBackActionNavParamKey, out PopupMenuItem popupMenuItem))
            {
                return;
            }

            if (popupMenuItem is PopupMenuActionItem popupMenuActionItem)
            {
                if (popupMenuActionItem.Identifier == TrackDetailPagePopupMenuViewModel.PopupMenuActionReportAProblemIdentifier)
                {
                    await ReportAProblemAsync();
                }

                // Toggles the favorite state of the entry's general track. It checks the current
                // state first, then adds the track if it is not a favorite and removes it if it
                // is.
                if (popupMenuActionItem.Identifier == TrackDetailPagePopupMenuViewModel.PopupMenuActionAddToFavoritesIdentifier)
                {
                    var isSongFavorite = await _favoritesManager.IsSongFavoriteAsync(EntryModel.GeneralTrack.Id, this);

                    if (!isSongFavorite)
                    {
                        await _favoritesManager.AddFavoriteSongAsync(EntryModel.GeneralTrack.Id, this);
                    }
                    else
                    {
                        await _favoritesManager.RemoveFavoriteSongAsync(EntryModel.GeneralTrack.Id, this);
                    }
                }
            }
        }

        private void EntryModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only highscore changes affect the bar fill and availability properties. Other
            // property changes are ignored.
            if (e.PropertyName == nameof(EntryModel.Highscore))
            {
                RaisePropertyChanged(nameof(HighScoreBarChartRelativeHighScoreFill));
                RaisePropertyChanged(nameof(IsHighScoreAvailable));
            }
        }

        private async Task SetHighScoreBarChartStarPositionsAsync()
        {
            try
            {
                var accomplishments = await _accomplishmentFetcher.GetAllCachedAsync(this);
                // The chart has exactly three star markers. Any other count is logged and the
                // positions keep their previous values.
                if (accomplishments.Count != 3)
                {
                    Logger.Error(new InvalidOperationException($"HighscoreBarchart is only compatible with 3 different accomplishments"), $"HighscoreBarchart is only compatible with 3 different accomplishments");
                    return;
                }

                // Stars are placed in ascending threshold order. For example, thresholds 90, 50
                // and 75 give positions 0.5, 0.75 and 0.9.
                var orderedAccomplishments = accomplishments.OrderBy(a => a.ScoreThreshold).ToArray();
                HighScoreBarChartRelativeStar1Position = orderedAccomplishments[0].ScoreThreshold / 100d;
                HighScoreBarChartRelativeStar2Position = orderedAccomplishments[1].ScoreThreshold / 100d;
                HighScoreBarChartRelativeStar3Position = orderedAccomplishments[2].ScoreThreshold / 100d;
            }
            catch (Exception e)
            {
                Logger.Fatal(e, $"error during legend entries loading");
            }
        }

        private async Task LoadLeaderboardAsync(Guid entryId)
        {
            try
            {
                LoadingLeaderboard = true;

                // Starts empty so that, if no entry-kind flag is set, the Count check below skips
                // all rebuilding and the previous leaderboards stay.
                IReadOnlyList<LeaderboardEntry> leaderboardEntries = new List<LeaderboardEntry>();
                
                // The friends request starts before the leaderboard fetch so both run at the same
                // time. It is awaited further down.
                var getFriendsTask = GetFriendsAsync();

                // The checks are separate ifs, not else-ifs, so if several flags were true the
                // last matching fetch would win.
                if (_isChallengeEntry)
                {
                    leaderboardEntries = await _leaderboardFetcher.GetChallengeEntryLeaderboardAsync(this, entryId, true);
                }

                if (_isGeneralTrack)
                {
                    leaderboardEntries = await _leaderboardFetcher.GetGeneralTrackLeaderboardAsync(this, entryId, true);
                }

                if (_isLearnPathExercise)
                {
                    leaderboardEntries = await _leaderboardFetcher.GetExerciseEntryLeaderboardAsync(this, entryId, true);
                }

                if (_isLevelEntry)
                {
                    leaderboardEntries = await _leaderboardFetcher.GetLevelEntryLeaderboardAsync(this, entryId, true);
                }

                if (leaderboardEntries.Count > 0)
                {
                    var orderedLeaderboardEntries = leaderboardEntries.OrderByDescending(l => l.HighestOverallScore);

                    var rank = 1;
                    // Ranks come from a counter captured by the lambda and run in sorted order by
                    // ToList. For example, scores 90, 75 and 60 get ranks 1, 2 and 3. Equal scores
                    // still get distinct consecutive ranks.
                    var tmpLeaderboardUsers = orderedLeaderboardEntries.Select(orderedLeaderboardEntry => new RankedUserModel(orderedLeaderboardEntry, rank++)).ToList();

                    // Null when the signed-in user has no score on this leaderboard.
                    var currentUser = tmpLeaderboardUsers.FirstOrDefault(rankedUser => rankedUser.Id == App.User.Id);
                    var rankedUserModelComparer = new LeaderboardEntryComparer();
                    
                    ObservableCollection<ILeaderboardEntry> tmpGlobalLeaderboard =
                        new ObservableCollection<ILeaderboardEntry>(TrackDetailLeaderboardHelper.GetTrackDetailLeaderboard(currentUser, tmpLeaderboardUsers,
                            rankedUserModelComparer, NavigateToProfileCommand));

                    var friends = await getFriendsTask;

                    // leaders that are also in the global leaderboard
                    var friendsInGlobalLeaderboard = tmpLeaderboardUsers.Where(u => friends.Any(f => f.Id == u.Id)).ToList();

                    // With no friends in the leaderboard, the current user is not added and the
                    // friends leaderboard is built from an empty list.
                    if (friendsInGlobalLeaderboard.Any())
                    {
                        // add current user to leaderboard
                        if (currentUser != null)
                        {
                            var friendsCurrentUser = currentUser.ShallowCopy();
                            friendsInGlobalLeaderboard.Add(friendsCurrentUser);
                        }

                        // Ranks are reassigned on the ShallowCopy results, not on the instances
                        // held in tmpLeaderboardUsers. For example, a friend at global rank 4 with
                        // score 80 and the current user at rank 7 with score 65 become ranks 1 and
                        // 2 here.
                        friendsInGlobalLeaderboard = friendsInGlobalLeaderboard.Select(f => f.ShallowCopy()).OrderByDescending(rankedUser => rankedUser.HighestOverallScore).ToList();

                        rank = 1;
                        friendsInGlobalLeaderboard.ForEach(rankedUserModel => rankedUserModel.Rank = rank++);
                    }

                    ObservableCollection<ILeaderboardEntry> tmpFriendsLeaderboard = new ObservableCollection<ILeaderboardEntry>(TrackDetailLeaderboardHelper.GetTrackDetailLeaderboard(
                        currentUser,
                        friendsInGlobalLeaderboard,
                        rankedUserModelComparer, NavigateToProfileCommand));

                    // Only the leaderboard currently on screen is compared. Both collections are
                    // still replaced below.
                    bool leaderBoardChanged;
                    if (ShowGlobalLeaderboard)
                    {
                        leaderBoardChanged = !AreLeaderboardsEqual(_globalLeaderboard, tmpGlobalLeaderboard, rankedUserModelComparer);
                    }
                    else
                    {
                        leaderBoardChanged = !AreLeaderboardsEqual(_friendsLeaderboard, tmpFriendsLeaderboard, rankedUserModelComparer);
                    }

                    // Padding is set after the comparison, so edge paddings do not affect whether
                    // a change is detected.
                    SetMarginsForEdges(tmpFriendsLeaderboard);
                    SetMarginsForEdges(tmpGlobalLeaderboard);

                    _friendsLeaderboard = tmpFriendsLeaderboard;
                    _globalLeaderboard = tmpGlobalLeaderboard;
                    
                    // LeaderboardUsers is reassigned only when the visible content differs, so an
                    // unchanged list is not rebound. Toggling ShowGlobalLeaderboard still picks up
                    // the new collections.
                    if (leaderBoardChanged)
                    {
                        LeaderboardUsers = ShowGlobalLeaderboard ? _globalLeaderboard : _friendsLeaderboard;
                    }
                }
            }
            catch (Exception e)
            {
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), $"something went wrong creating friends or global leaderBoard", e);
            }
            finally
            {
                // Runs on success, empty results and errors alike, so the loading indicator is
                // always cleared.
                LoadingLeaderboard = false;
            }
        }


        /// <summary>
        /// First is applied before last, so in a one-entry list the last-entry padding wins: 20
        /// left and 50 right.
        /// </summary>
        private static void SetMarginsForEdges(ObservableCollection<ILeaderboardEntry> leaderboardEntries)
        {
            SetMarginsForFirst(leaderboardEntries);
            SetMarginsForLast(leaderboardEntries);
        }

        private static void SetMarginsForFirst(ObservableCollection<ILeaderboardEntry> leaderboardEntries)
        {
            var leaderboardEntry = leaderboardEntries.FirstOrDefault();
            if (leaderboardEntry != null)
            {
                // Thickness takes left, top, right, bottom: the first entry gets extra space on
                // its left.
                leaderboardEntry.Padding = new Thickness(50d, 0d, 20d, 0d);
            }
        }

        private static void SetMarginsForLast(ObservableCollection<ILeaderboardEntry> leaderboardEntries)
        {
            var leaderboardEntry = leaderboardEntries.LastOrDefault();
            if (leaderboardEntry != null)
            {
                // The last entry gets the extra space on its right.
                leaderboardEntry.Padding = new Thickness(20d, 0d, 50d, 0d);
            }
        }

        private bool AreLeaderboardsEqual(ObservableCollection<ILeaderboardEntry> oldList, ObservableCollection<ILeaderboardEntry> newList, LeaderboardEntryComparer leaderboardEntryComparer)
        {
            try
            {
                if (oldList == null)
                {
                    return newList != null && newList.Count > 0;
                }

                // Equality is order-sensitive and uses the leaderboard entry comparer for each
                // pair.
                return newList.SequenceEqual(oldList, leaderboardEntryComparer);
            }
            catch
            {
                // Any exception during comparison counts as not equal, which makes the caller
                // refresh the displayed list.
                return false;
            }
        }

        private Task<IReadOnlyList<User>> GetFriendsAsync()
        {
            // The result is cached under the class and method names, which ClearFriendsCache uses
            // to invalidate it. Failures go through the default handlers with the given message.
            // The busy state for this load is tracked by LoadingLeaderboard in
            // LoadLeaderboardAsync.
            return _webRequestManager
                   .FetchCached(this, (client, cancellationToken) => client.GetMyLeadersAsync(null, cancellationToken), nameof(TrackDetailPageViewModel), nameof(GetFriendsAsync))
                   .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong loading leaders")
                   .RemoveDefaultBusyHandling()
                   .FetchAndGetAsync(new List<User>(), true);
        }

        private async Task ReportAProblemAsync()
        {
            // Opens a support contact with app information. The subject carries the entry's title
            // and Id, and the body text is empty.
            await _mailSender.ContactSupportWithAppInfoAsync(
                this,
                $"Problem with song ({EntryModel.Title}| {EntryModel.Id} )",
                string.Empty);
        }

        public override void Destroy()
        {
            base.Destroy();
            // Removes the friends-list subscription made in the constructor, so this instance no
            // longer receives those messages after it is destroyed.
            MessagingCenter.Unsubscribe<PrismViewModelBase>(this, ProfileViewModel.FriendsListChangedMessage);
        }
    }
}
