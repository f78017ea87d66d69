/*
 * Shows a leaderboard as a podium of the top three plus the full ranked list. OnNavigatedTo
 * chooses the source from the navigation parameters, checked in this order: challenge entry id,
 * challenge id, general track entry id. The chosen id is stored so that a refresh can reuse it.
 * Each loader fetches entries, sorts them by score from highest to lowest, and numbers them from
 * 1. SetPodiumAndLeaderboardEntries then fills the current user, the three podium slots and the
 * list. The refresh command reloads only challenge and challenge-entry leaderboards, passing the
 * refresh flag.
 */
namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.Challenges.Leaderboard
{
    using Prism.Navigation;
    using Prism.Services;
    using Prism.Services.Dialogs;
    using Welrito.Common;
    using Welrito.Mobile.Auth;
    using Welrito.Mobile.CanvasComponents;
    using Welrito.Mobile.Helper.CurrentInstrumentHelper;
    using Welrito.Mobile.Model.User;
    using Welrito.Mobile.MobileStorage;
    using Welrito.Mobile.RestClient.Proxy.Models;
    using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
    using Welrito.Mobile.ViewModels.Base;
    using Welrito.Mobile.ViewModels.Commands;
    using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
    using Welrito.Mobile.ViewModels._Helper.LeaderboardFetcher;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using static Welrito.Mobile.Helper.ResxHelper;

    public class LeaderboardPageViewModel : PrismViewModelBase,
        INavigatedAware,
        IFreeTrialCancellationOfferAware
    {
        public const string LeaderboardChallengeEntryIdNavigationParamName = "LeaderboardChallengeEntryIdNavigationParamName";
        public const string LeaderboardChallengeIdNavigationParamName = "LeaderboardChallengeIdNavigationParamName";
        public const string LeaderboardGeneralTrackEntryIdNavigationParamName = "LeaderboardGeneralTrackIdNavigationParamName";

        private readonly ILeaderboardFetcher _leaderboardFetcher;
        private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;

        /// <summary>
        /// OnNavigatedTo sets at most one of these ids per navigation; a non-empty id tells
        /// RefreshCommand which leaderboard to reload.
        /// </summary>
        private Guid _challengeEntryId;
        private Guid _generalTrackEntryId;
        private Guid _exerciseEntryId;
        private ObservableCollection<RankedUserModel> _leaderboardUsers;
        private RankedUserModel _currentUser;
        private RankedUserModel _goldUser;
        private RankedUserModel _silverUser;
        private RankedUserModel _bronzeUser;
        private bool _isRefreshing;
        private ICommand _refreshCommand;
        private ICommand _openProfilePageCommand;
        private Guid _challengeId;

        public ObservableCollection<RankedUserModel> LeaderboardUsers
        {
            get => this._leaderboardUsers;
            set => this.SetProperty(ref _leaderboardUsers, value);
        }

        public RankedUserModel CurrentUser
        {
            get => this._currentUser;
            set => this.SetProperty(ref this._currentUser, value);
        }

        public RankedUserModel GoldUser
        {
            get => this._goldUser;
            set => this.SetProperty(ref this._goldUser, value);
        }

        public RankedUserModel SilverUser
        {
            get => this._silverUser;
            set => this.SetProperty(ref this._silverUser, value);
        }

        public RankedUserModel BronzeUser
        {
            get => this._bronzeUser;
            set => this.SetProperty(ref this._bronzeUser, value);
        }
         
        public bool IsRefreshing
        {
            get => this._isRefreshing;
            set => this.SetProperty(ref this._isRefreshing, value);
        }

        /// <summary>
        /// While IsRefreshing is true the command cannot run, because its can-execute check
        /// observes IsRefreshing and IsBusy; this prevents overlapping refreshes. The finally block
        /// clears the flag even if a load throws. A general-track leaderboard has no branch here,
        /// so refreshing it only toggles the indicator.
        /// </summary>
        public ICommand RefreshCommand => this._refreshCommand ?? (this._refreshCommand = new TrackableDelegateCommand(this, GetCommandName(), async () =>
        {
            try
            {
                this.IsRefreshing = true;

                // The challenge id is checked before the challenge entry id, unlike the order used
                // in OnNavigatedTo.
                if (this._challengeId != Guid.Empty)
                {
                    await TrySetChallengeLeaderboard(this._challengeId, true);
                }
                else if (this._challengeEntryId != Guid.Empty)
                {
                    await TrySetChallengeEntryLeaderboard(this._challengeEntryId, true);
                }
            }
            finally
            {
                this.IsRefreshing = false;
            }
        }, () => !(this.IsRefreshing || this.IsBusy))
        .ObservesProperty(() => this.IsRefreshing)
        .ObservesProperty(() => this.IsBusy));

        /// <summary>
        /// Created on first access and reused. It passes the tapped RankedUserModel to ProfilePage
        /// and returns the navigation task, so the command can await it.
        /// </summary>
        public ICommand OpenProfilePageCommand => this._openProfilePageCommand ?? (this._openProfilePageCommand =
            new BusinessAwareDelegateCommand<RankedUserModel>(this,
            GetCommandName(),
            rankedUserModel =>
            {
                const string pageName = "ProfilePage";
                var navigationParams = new NavigationParameters
                {
                    { Profile.ProfilePageViewModel.UserModelNavigationParamName, rankedUserModel }
                };

                return this.NavigateAsync(pageName, navigationParams);
            }));

        public LeaderboardPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            ILeaderboardFetcher leaderboardFetcher,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            this._leaderboardFetcher = leaderboardFetcher;
            this._freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;

            Title = Localize("LeaderboardPageTitle");
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// If several parameters are present, the first matching branch wins. If none match,
        /// nothing is loaded and the bound properties keep their current values, which are null on
        /// a first visit. Each loader catches its own exceptions, so nothing escapes this async
        /// void method.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.TryGetValue(LeaderboardChallengeEntryIdNavigationParamName, out Guid challengeEntryId))
            {
                this._challengeEntryId = challengeEntryId;

                // The first load passes false for the refresh flag; RefreshCommand passes true.
                await TrySetChallengeEntryLeaderboard(this._challengeEntryId, isRefreshRequested: false).ConfigureAwait(false);
            }
            else if (parameters.TryGetValue(LeaderboardChallengeIdNavigationParamName, out Guid challengeId))
            {
                this._challengeId = challengeId;

                await TrySetChallengeLeaderboard(challengeId, isRefreshRequested: false).ConfigureAwait(false);
            }
            else if (parameters.TryGetValue(LeaderboardGeneralTrackEntryIdNavigationParamName, out Guid generalTrackEntryId))
            {
                this._generalTrackEntryId = generalTrackEntryId;

                await TrySetGeneralTrackEntryLeaderboard(this._generalTrackEntryId, isRefreshRequested: false).ConfigureAwait(false);
            }
        }

        private async Task TrySetChallengeEntryLeaderboard(Guid challengeEntryId, bool isRefreshRequested)
        {
            try
            {
                var leaderboardEntries = await this._leaderboardFetcher.GetChallengeEntryLeaderboardAsync(this, challengeEntryId, isRefreshRequested).ConfigureAwait(false);
                // OrderByDescending is a stable sort, so entries with equal HighestOverallScore
                // keep the order the fetcher returned them in.
                var orderedLeaderboardEntries = leaderboardEntries.OrderByDescending(l => l.HighestOverallScore);

                // The lambda captures rank and increments it once per element. ToList enumerates
                // the query only once, so ranks run 1, 2, 3 in sorted order. For example, scores
                // 90, 75, 75 get ranks 1, 2, 3, so tied scores still get different ranks.
                // Enumerating the query again would keep counting from 4.
                var rank = 1;
                var orderedRankedUsers = orderedLeaderboardEntries
                    .Select(orderedLeaderboardEntry => new RankedUserModel(orderedLeaderboardEntry, rank++))
                    .ToList();

                SetPodiumAndLeaderboardEntries(orderedRankedUsers);
            }
            catch (Exception ex)
            {
                HandleError(Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    $"Something went wrong handling result of GetLeaderboardForChallengeEntryAsync for challenge entry id ({this._challengeEntryId})",
                    ex);
            }
        }

        private async Task TrySetGeneralTrackEntryLeaderboard(Guid generalTrackId, bool isRefreshRequested)
        {
            try
            {
                var leaderboardEntries = await this._leaderboardFetcher.GetGeneralTrackLeaderboardAsync(this, generalTrackId, isRefreshRequested).ConfigureAwait(false);
                var orderedLeaderboardEntries = leaderboardEntries.OrderByDescending(l => l.HighestOverallScore);

                var rank = 1;
                var orderedRankedUsers = orderedLeaderboardEntries
                    .Select(orderedLeaderboardEntry => new RankedUserModel(orderedLeaderboardEntry, rank++))
                    .ToList();

                SetPodiumAndLeaderboardEntries(orderedRankedUsers);
            }
            catch (Exception ex)
            {
                HandleError(Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    "Something went wrong handling result of GetLeaderboardForGeneralTrackAsync " +
                    $"for general track entry id ({this._generalTrackEntryId})",
                    ex);
            }
        }

        private async Task TrySetChallengeLeaderboard(Guid challengeId, bool isRefreshRequested)
        {
            try
            {
                var leaderboardEntries = await this._leaderboardFetcher.GetChallengeLeaderboardAsync(this, challengeId, isRefreshRequested).ConfigureAwait(false);
                // Challenge leaderboards are ranked by ChallengeScore, whereas the entry and
                // general-track loaders rank by HighestOverallScore.
                var orderedLeaderboardEntries = leaderboardEntries.OrderByDescending(l => l.ChallengeScore);

                var rank = 1;
                var orderedRankedUsers = orderedLeaderboardEntries
                    .Select(orderedLeaderboardEntry => new RankedUserModel(orderedLeaderboardEntry, rank++))
                    .ToList();

                SetPodiumAndLeaderboardEntries(orderedRankedUsers);
            }
            catch (Exception ex)
            {
                HandleError(Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                    $"Something went wrong sett ({this._challengeEntryId})",
                    ex);
            }
        }

        /// <summary>
        /// The input must already be sorted and ranked, so positions 0 to 2 are gold, silver and
        /// bronze. Slots that have no entry are left untouched. For example, with two entries Gold
        /// and Silver are set and Bronze keeps its earlier value. CurrentUser likewise keeps its
        /// earlier value when the signed-in user is not in the list.
        /// </summary>
        private void SetPodiumAndLeaderboardEntries(List<RankedUserModel> orderedRankedUsers)
        {
            var currentUser = orderedRankedUsers.FirstOrDefault(rankedUser => rankedUser.Id == App.User.Id);
            if (currentUser != null)
            {
                this.CurrentUser = currentUser;
                // The signed-in user's row shows the locally stored nickname and picture, not the
                // values returned by the fetch. The podium checks below apply the same override
                // when the user holds a podium place.
                this.CurrentUser.Username = App.User.Nickname;
                this.CurrentUser.ImagePath = App.User.Picture;
            }

            if (orderedRankedUsers.Count >= 1)
            {
                this.GoldUser = orderedRankedUsers.ElementAt(0);
                if (this.GoldUser.Id == App.User.Id)
                {
                    this.GoldUser.Username = App.User.Nickname;
                    this.GoldUser.ImagePath = App.User.Picture;
                }
            }

            if (orderedRankedUsers.Count >= 2)
            {
                this.SilverUser = orderedRankedUsers.ElementAt(1);
                if (this.SilverUser.Id == App.User.Id)
                {
                    this.SilverUser.Username = App.User.Nickname;
                    this.SilverUser.ImagePath = App.User.Picture;
                }
            }

            if (orderedRankedUsers.Count >= 3)
            {
                this.BronzeUser = orderedRankedUsers.ElementAt(2);
                if (this.BronzeUser.Id == App.User.Id)
                {
                    this.BronzeUser.Username = App.User.Nickname;
                    this.BronzeUser.ImagePath = App.User.Picture;
                }
            }

            // The list is assigned last and includes all entries, the top three among them, so the
            // podium and the list share the same model objects.
            this.LeaderboardUsers = new ObservableCollection<RankedUserModel>(orderedRankedUsers);
        }

        /// <summary>
        /// Delegates to the offer manager, passing this view model so that manager can act on it.
        /// </summary>
        public Task OnFreeTrialCancellationCheckTriggeredAsync()
            => this._freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
    }
}
