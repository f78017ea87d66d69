/*
 * Drives a challenge tab: it picks a challenge from navigation parameters or the server, then
 * fills in the user's per-entry results, entry ranks and leaderboard position. Initialization runs
 * LoadDataAsync, which resolves premium status before any ChallengeModel is built.
 * HandleChallengeModel then publishes the challenge, starts a one-second countdown and starts a
 * refresh. The refresh runs accomplishments, entry ranks and the leaderboard in that order. Each
 * later appearance of the page repeats that refresh. Failures set a shared error flag, which only
 * ever becomes true here, and drive hint and tutorial flags kept partly in local storage.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Azure;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.AudioPlayerLifecycle;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Constants;
using Welrito.Mobile.DynamicLinking;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.Model.TabbedPage.Activities.Challenge;
using Welrito.Mobile.Model.User;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.ActivitiesEntry;
using Welrito.Mobile.ViewModels._Helper.LeaderboardFetcher;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;
using Xamarin.Forms.Internals;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.Challenges
{
    public class ChallengesViewModel : TabViewModel
    {
        #region constants

        /// <summary>
        /// Other pages pass a ready ChallengeModel under this key; when it is present,
        /// LoadDataAsync uses it and makes no challenge request.
        /// </summary>
        public const string ChallengeNavigationParamKey = "ChallengeNavigationParamKey";

        /// <summary>
        /// Carries a challenge id as a string; LoadDataAsync checks this key only when no
        /// ChallengeModel was passed.
        /// </summary>
        const string ChallengeIdNavigationParamKey = "ChallengeIdNavigationParamKey";
        /// <summary>
        /// Local storage flag that becomes true once the user confirms the challenge hint; while it
        /// is unset or false the hint is shown.
        /// </summary>
        const string ChallengeHintCacheKey = "ChallengeHintCacheKey";
        /// <summary>
        /// Local storage flag read in HandleChallengeModel; only an explicitly stored false turns
        /// on the leaderboard hint for every entry, while an unset value does not.
        /// </summary>
        const string LeaderboardHintCacheKey = "LeaderboardHintCacheKey";

        #endregion

        #region dataMembers

        readonly IWebRequestManager _webRequestManager;
        readonly IDynamicLinkShareManager _dynamicLinkShareManager;
        readonly ILeaderboardFetcher _leaderboardFetcher;
        readonly ISubscriptionsStateManager _subscriptionsStateManager;
        readonly IAudioPlaybackLivecycleManager _audioPlaybackLivecycleManager;
        readonly IEntryNavigator _entryNavigator;

        /// <summary>
        /// Drives the remaining-time text; StartTimeRemainingCountDown stops the old instance
        /// before creating a new one so only one timer ticks.
        /// </summary>
        StoppableTimer _stoppableTimer;
        /// <summary>
        /// Set at the start of LoadDataAsync and read by CreateChallengeModel, so it must be
        /// resolved before any challenge response is turned into a model.
        /// </summary>
        bool _isUserPremium;
        /// <summary>
        /// Set to true by every failing load step; this class never sets it back to false.
        /// </summary>
        bool _isError;

        #endregion

        #region properties

        /// <summary>
        /// Reports whether any load or refresh step in this class has failed since construction.
        /// </summary>
        public override bool IsError => _isError;

        bool _animateCurrentUserChallengeRank;
        /// <summary>
        /// Set on refreshes after the first when the user's leaderboard rank improves or appears
        /// for the first time.
        /// </summary>
        public bool AnimateCurrentUserChallengeRank
        {
            get => _animateCurrentUserChallengeRank;
            set => SetProperty(ref _animateCurrentUserChallengeRank, value);
        }

        bool _showChallengeHint;
        public bool ShowChallengeHint
        {
            get => _showChallengeHint;
            set => SetProperty(ref _showChallengeHint, value);
        }
        
        ChallengeModel _challenge;
        /// <summary>
        /// Assigned only through HandleChallengeModel, which also restarts the countdown and
        /// triggers the refresh that fills in results and ranks.
        /// </summary>
        public ChallengeModel Challenge
        {
            get => _challenge;
            set => SetProperty(ref _challenge, value);
        }        

        bool _showPlayAllSongsHint;
        /// <summary>
        /// True unless the current user was found on the challenge leaderboard; it is also true
        /// when the challenge or the leaderboard could not be loaded.
        /// </summary>
        public bool ShowPlayAllSongsHint
        {
            get => _showPlayAllSongsHint;
            set => SetProperty(ref _showPlayAllSongsHint, value);
        }        

        RankedUserModel _currentRankedUser;
        public RankedUserModel CurrentRankedUser
        {
            get
            {
                // Until a leaderboard entry for the user is found, a placeholder built from
                // App.User with score 0 and rank 0 is returned; rank 0 is what the animation logic
                // treats as "not yet ranked".
                if (_currentRankedUser == null)
                {
                    var user = App.User;

                    _currentRankedUser = new RankedUserModel(user.Picture, user.Nickname, user.Id, 0, 0,
                        user.IdentityIdentifier);
                }

                return _currentRankedUser;
            }
            private set => SetProperty(ref _currentRankedUser, value);
        }

        #endregion

        #region bindableCommands

        ICommand _itemTappedCommand;
        public ICommand ItemTappedCommand
        {
            get
            {
                // Built on first access and cached; tapping an entry hands it to the entry
                // navigator with this view model as context.
                return _itemTappedCommand ?? (_itemTappedCommand =
                           new BusinessAwareDelegateCommand<ChallengeEntryModel>(this, GetCommandName(),
                               challengeEntryModel => _entryNavigator.NavigateToEntryAsync(challengeEntryModel, this)));
            }
        }

        ICommand _openLeaderboardCommand;
        public ICommand OpenLeaderboardCommand
        {
            get
            {
                return _openLeaderboardCommand ?? (_openLeaderboardCommand = new BusinessAwareDelegateCommand(this,
                           GetCommandName(), () =>
                           {
                               // Without a loaded challenge there is no id to pass to the
                               // leaderboard page, so the tap does nothing.
                               if (Challenge == null)
                                   return Task.CompletedTask;

                               return NavigateAsync("LeaderboardPage",
                                   new NavigationParameters
                                   {
                                       {"LeaderboardChallengeIdNavigationParamName", Challenge.Id}
                                   });
                           }));
            }
        }

        ICommand _openChallengeHistoryCommand;
        public ICommand OpenChallengeHistoryCommand
        {
            get
            {
                return _openChallengeHistoryCommand ?? (_openChallengeHistoryCommand = new BusinessAwareDelegateCommand(
                           this, GetCommandName(), () => NavigateAsync("ChallengeHistoryPage")));
            }
        }

        ICommand _confirmChallengeHintCommand;
        public ICommand ConfirmChallengeHintCommand
        {
            get
            {
                // Confirming stores the flag first, so SetShowChallengeHint reads it back as true
                // and hides the hint. The first entry, if any, then shows its tutorial hint and
                // the tutorial overlay is turned on.
                return _confirmChallengeHintCommand =
                    _confirmChallengeHintCommand ?? new BusinessAwareDelegateCommand(this,
                        GetCommandName(), () =>
                        {
                            MobileStorageFactory.LocalStorage.SetBool(ChallengeHintCacheKey, true);
                            SetShowChallengeHint();

                            var firstEntry = Challenge?.ChallengeEntries?.FirstOrDefault();
                            if (firstEntry != null)
                            {
                                firstEntry.Value.ShowTutorialHint = true;
                            }

                            ShowTutorial = true;
                        });
            }
        }
        
        ICommand _hideChallengeHintCommand;
        public ICommand HideChallengeHintCommand
        {
            get
            {
                // Hides the hint only for the current view model state; nothing is stored, so
                // SetShowChallengeHint shows it again on the next load until it is confirmed.
                return _hideChallengeHintCommand =
                    _hideChallengeHintCommand ?? new TrackableDelegateCommand(this, GetCommandName(),
                        () => { ShowChallengeHint = false; });
            }
        }

        ICommand _inviteFriendCommand;
        public ICommand InviteFriendCommand
        {
            get
            {
                return _inviteFriendCommand ?? (_inviteFriendCommand = new BusinessAwareDelegateCommand(this,
                           GetCommandName(), () =>
                           {
                               // The share message embeds the user's rank text; errors thrown
                               // while building the texts or starting the share go to HandleError.
                               try
                               {
                                   var title = "ChallengePageInviteFriendsShareTitle".Localize();
                                   var message = ResxHelper.Localize("ChallengePageInviteFriendsShareMessage",
                                       CurrentRankedUser?.RankAsString);

                                   return _dynamicLinkShareManager.SendInviteLinkAsync(title, message);
                               }
                               catch (Exception exception)
                               {
                                   HandleError(
                                       "ApplicationAnUnexpectedErrorOccuredMessage".Localize(),
                                       $"Something went wrong on Sharing", exception);
                               }

                               return null;
                           }));
            }
        }

        /// <summary>
        /// Set by ConfirmChallengeHintCommand.
        /// </summary>
        bool _showTutorial;

        public bool ShowTutorial
        {
            get => _showTutorial;
            set => SetProperty(ref _showTutorial, value);
        }

        #endregion

        /// <summary>
        /// The injected services are passed to the base class; the ones this class uses directly
        /// are kept in the readonly fields.
        /// </summary>
        public ChallengesViewModel(INavigationService navigationService, 
                                   IPageDialogService pageDialogService, 
                                   IDeviceService deviceService,
                                   IBehaviorTracker behaviorTracker, 
                                   IAuthManager authManager,
                                   ICurrentInstrumentHelper currentInstrumentHelper,
                                   IWebRequestManager webRequestManager,
                                   IDynamicLinkShareManager dynamicLinkShareManager,
                                   ILeaderboardFetcher leaderboardFetcher,
                                   ISubscriptionsStateManager subscriptionsStateManager,
                                   IMobileStorageFactory mobileStorageFactory,
                                   IAudioPlaybackLivecycleManager audioPlaybackLivecycleManager,
                                   IMainThreadService mainThreadService,
                                   IEntryNavigator entryNavigator,
                                   IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager,
                mobileStorageFactory, currentInstrumentHelper, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _webRequestManager = webRequestManager;
            _dynamicLinkShareManager = dynamicLinkShareManager;
            _leaderboardFetcher = leaderboardFetcher;
            _subscriptionsStateManager = subscriptionsStateManager;
            _audioPlaybackLivecycleManager = audioPlaybackLivecycleManager;
            _entryNavigator = entryNavigator;
        }

        /// <summary>
        /// The initial data load happens here rather than in OnAppearing.
        /// </summary>
        protected override Task TabInternalInitializeAsync(INavigationParameters parameters) => LoadDataAsync(parameters);

        /// <summary>
        /// Lets the first OnAppearing skip the refresh, because initialization already loads and
        /// refreshes the data through HandleChallengeModel.
        /// </summary>
        bool _isFirstPageLoad = true;

        /// <summary>
        /// On every appearance after the first, results, ranks and the leaderboard are reloaded
        /// with isFirstPageLoad false, so a rank improvement can be animated.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();

            if (_isFirstPageLoad)
            {
                _isFirstPageLoad = false;
                return;
            }

            await RefreshDataAsync(false).ConfigureAwait(false);
        }

        public override void OnDisappearing()
        {
            // Leaving the page stops any audio started from the challenge entries.
            _audioPlaybackLivecycleManager.StopPlayback();
        }

        #region private

        /// <summary>
        /// Picks the challenge source in order: a passed ChallengeModel, then a challenge id
        /// string, then the most recent active challenge. A caller may supply isUserPremium to skip
        /// the subscription lookup. Any exception is shown through HandleError and marks the view
        /// model as errored.
        /// </summary>
        async Task LoadDataAsync(INavigationParameters parameters, bool? isUserPremium = null)
        {
            try
            {
                // Premium status has to be known before CreateChallengeModel runs, which is why it
                // is resolved first.
                _isUserPremium = isUserPremium ?? await _subscriptionsStateManager.IsUserPremiumAsync(this)
                                     .ConfigureAwait(false);

                SetShowChallengeHint();

                if (parameters
                    .TryGetValue<ChallengeModel>(ChallengeNavigationParamKey, out var challengeModel))
                {
                    HandleChallengeModel(challengeModel);
                }
                else if (parameters.TryGetValue<string>(ChallengeIdNavigationParamKey, out var challengeId))
                {
                    // Guid.Empty stays in place when parsing fails, so an unparsable id falls back
                    // to the most recent challenge. For example, the id "abc" makes the Guid
                    // constructor throw a FormatException, which is logged, and the method then
                    // loads the most recent challenge. An id made only of zeros also parses to
                    // Guid.Empty and takes the same path.
                    var challengeGuid = Guid.Empty;
                    try
                    {
                        challengeGuid = new Guid(challengeId);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e, "invalid guid provided ({0})", challengeId);
                    }

                    if (challengeGuid == Guid.Empty)
                    {
                        await LoadMostRecentChallengeAsync().ConfigureAwait(false);

                        return;
                    }

                    await LoadChallengeForAsync(challengeGuid).ConfigureAwait(false);
                }
                else
                {
                    await LoadMostRecentChallengeAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                HandleError(
                    "ApplicationAnUnexpectedErrorOccuredMessage".Localize(),
                    "Something went wrong handling OnNavigatedTo", e);

                _isError = true;
            }
        }

        /// <summary>
        /// The order matters: accomplishments set entry results and the current song, ranks come
        /// next, and the leaderboard last decides the user's rank and the play-all hint. Errors
        /// here are logged only and not shown to the user. After the leaderboard step, the ranked
        /// user's picture and nickname are refreshed from App.User.
        /// </summary>
        async Task RefreshDataAsync(bool istFirstPageLoad)
        {
            try
            {
                await LoadAccomplishmentsAsync().ConfigureAwait(false);
                await LoadEntriesRankAsync().ConfigureAwait(false);
                await LoadChallengeLeaderboardAsync(istFirstPageLoad).ConfigureAwait(false);

                var user = App.User;
                if (user == null)
                    throw new NullReferenceException("current user is null");

                var rankedUser = CurrentRankedUser;
                if (rankedUser == null)
                    throw new NullReferenceException("currentRankedUser is null");

                rankedUser.ImagePath = user.Picture;
                rankedUser.Username = user.Nickname;
            }
            catch(Exception e)
            {
                Logger.Error(e, "error during challenges data refresh");
            }
        }

        /// <summary>
        /// Finds the current user in the challenge leaderboard and takes their rank from list
        /// position. For example, a user at index 2 gets rank 3. The finally block always writes
        /// ShowPlayAllSongsHint, so it becomes true on a null list, an empty list, an absent user
        /// or an exception.
        /// </summary>
        async Task LoadChallengeLeaderboardAsync(bool isFirstPageLoad)
        {
            if (Challenge == null)
            {
                Logger.Error(
                    new CurrentChallengeNotLoadedException(
                        "Couldn't load challenge leaderboard, cause current challenge was not loaded"),
                    "Couldn't load challenge leaderboard, cause current challenge was not loaded");

                _isError = true;
                ShowPlayAllSongsHint = true;

                return;
            }

            bool showPlayAllSongsHint = true;

            try
            {
                var leaderboardEntries = await _leaderboardFetcher
                                               .GetChallengeLeaderboardAsync(this, Challenge.Id, suppressActivityIndicator: true)
                                               .ConfigureAwait(false);

                if (leaderboardEntries == null)
                {
                    _isError = true;
                    return;
                }

                if (leaderboardEntries.Count > 0)
                {
                    var rankedEntry =
                        leaderboardEntries.FirstOrDefault(c => c.UserId == App.User.Id);
                    if (rankedEntry != null)
                    {
                        // The rank comes from the entry's position in the returned list, not from
                        // a field of the entry.
                        int rank = leaderboardEntries.IndexOf(rankedEntry) + 1;
                        var rankedUser =
                            new RankedUserModel(rankedEntry.UserPictureUrl, rankedEntry.UserNickname,
                                rankedEntry.UserId, rankedEntry.ChallengeScore, rank,
                                rankedEntry.UserIdentityIdentifier);

                        // The first load never animates. Later loads animate when the user had
                        // rank 0 before, or when the new rank is smaller. For example, a move from
                        // 5 to 3 animates, but a rank that stays at 3 does not. If the new rank is
                        // 0 the previous flag value is kept.
                        if (!isFirstPageLoad)
                        {
                            if (rankedUser.Rank > 0)
                            {
                                if (CurrentRankedUser?.Rank == 0)
                                    AnimateCurrentUserChallengeRank = true;
                                else
                                    AnimateCurrentUserChallengeRank = rankedUser.Rank < CurrentRankedUser?.Rank;
                            }

                            // Raised explicitly because SetProperty does not notify when the value
                            // is unchanged, and the view still needs the signal on every refresh.
                            RaisePropertyChanged(nameof(AnimateCurrentUserChallengeRank));
                        }

                        CurrentRankedUser = rankedUser;
                        showPlayAllSongsHint = false;
                    }
                }
            }
            catch (Exception e)
            {
                HandleError(
                    "ApplicationAnUnexpectedErrorOccuredMessage".Localize(),
                    $"Something went wrong handling result of GetLeaderboardForChallengeAsync",
                    e);

                _isError = true;
            }
            finally
            {
                ShowPlayAllSongsHint = showPlayAllSongsHint;
            }
        }

        async Task LoadChallengeForAsync(Guid challengeId)
        {
            // Fetched through the cache, keyed by this class, this method and the challenge id, so
            // different ids do not share an entry.
            var response = (await _webRequestManager
                .FetchCached(
                    this,
                    (client, cancellationToken) => client.FindChallengeByIdAsync(challengeId, cancellationToken),
                    baseKey: nameof(ChallengesViewModel),
                    specificKey: nameof(LoadChallengeForAsync),
                    challengeId)
                .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage",
                    $"Something went wrong getting most recent challenge")
                .OnExceptionAsync(async ex =>
                {
                    // A 204 status means the server has no challenge to return. The user is then
                    // asked on the main thread whether to reload, and the handler returns their
                    // answer, which is true for the reload button. Any other exception is reported
                    // and returns false.
                    if (ex is RequestFailedException
                        reqException &&
                        reqException.Status == 204)
                    {
                        var retry = await MainThreadService
                            .InvokeOnMainThreadAsync(() =>
                                PageDialogService.DisplayAlertAsync(
                                "ChallengeErrorDialogTitel".Localize(),
                                "ChallengeErrorDialogMessage".Localize(),
                                "ApplicationDialogReloadMessage".Localize(),
                                "ApplicationDialogCancelMessage".Localize())
                            ).ConfigureAwait(false);

                        Logger.Error(new NoActiveChallengeFoundException("No active challenge found"),
                            "No active challenge found");

                        return retry;
                    }

                    HandleError(
                        "ApplicationAnUnexpectedErrorOccuredMessage".Localize(),
                        "Unexpected HttpStatusException", ex);

                    return false;
                })
                .FetchAsync()
                .ConfigureAwait(false)).Value;

            try
            {
                // Both a null response and a response without a challenge end in a logged error
                // and the error flag, and Challenge stays unset.
                if (response?.Challenge != null)
                {
                    HandleChallengeModel(CreateChallengeModel(response));
                }
                else
                {
                    var logErrrorMessage = $"No challenge found with id {challengeId}";
                    Logger.Error(new NoChallengeFoundForIdException(logErrrorMessage), logErrrorMessage);
                    _isError = true;
                }
            }
            catch (Exception e)
            {
                HandleError(
                    "ApplicationAnUnexpectedErrorOccuredMessage".Localize(),
                    $"Something went wrong handling result of FindChallengeByIdAsync, with challenge id {challengeId}",
                    e);
                _isError = true;
            }
        }

        /// <summary>
        /// Mirrors LoadChallengeForAsync but asks for the most recent active challenge. The cache
        /// key therefore has no id part, and a 204 status leads to the same reload dialog.
        /// </summary>
        async Task LoadMostRecentChallengeAsync()
        {
            var response =
                (await _webRequestManager
                    .FetchCached(
                        this,
                        (client, cancellationToken) => client.FindMostRecentActiveChallengeByInstrumentGroupAsync(cancellationToken),
                        baseKey: nameof(ChallengesViewModel),
                        specificKey: nameof(LoadMostRecentChallengeAsync))
                    .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage",
                        $"Something went wrong getting most recent challenge")
                    .OnExceptionAsync(async ex =>
                    {
                        if (ex is RequestFailedException
                            reqException &&
                            reqException.Status == 204)
                        {
                            var retry = await MainThreadService
                                .InvokeOnMainThreadAsync(() =>
                                    PageDialogService.DisplayAlertAsync(
                                    "ChallengeErrorDialogTitel".Localize(),
                                    "ChallengeErrorDialogMessage".Localize(),
                                    "ApplicationDialogReloadMessage".Localize(),
                                    "ApplicationDialogCancelMessage".Localize())
                                ).ConfigureAwait(false);


                            Logger.Error(new NoActiveChallengeFoundException("No active challenge found"),
                                "No active challenge found");

                            return retry;
                        }

                        HandleError(
                            "ApplicationAnUnexpectedErrorOccuredMessage".Localize(),
                            "Unexpected HttpStatusException", ex);

                        return false;
                    })
                    .FetchAsync()
                    .ConfigureAwait(false)).Value;

            try
            {
                // Without a challenge, the later leaderboard step cannot run; the refresh reports
                // that case separately.
                if (response?.Challenge != null)
                {
                    HandleChallengeModel(CreateChallengeModel(response));
                }
                else
                {
                    Logger.Error(new NoActiveChallengeFoundException("No active challenge found"),
                        "No active challenge found");

                    _isError = true;
                }
            }
            catch (Exception e)
            {
                HandleError(
                    "ApplicationAnUnexpectedErrorOccuredMessage".Localize(),
                    $"Something went wrong handling result of FindMostRecentActiveChallengeByInstrumentGroupAsync", e);
                _isError = true;
            }
        }

        /// <summary>
        /// The model is built for the current instrument and the premium status resolved in
        /// LoadDataAsync.
        /// </summary>
        ChallengeModel CreateChallengeModel(
            ClientChallengeWithNow challengeFromWeb) => new ChallengeModel(challengeFromWeb, CurrentInstrument.Id, _isUserPremium);


        /// <summary>
        /// Publishes the challenge, restarts the countdown and applies the stored leaderboard hint
        /// state to every entry. It then starts a refresh with isFirstPageLoad true, which is not
        /// awaited. This method therefore returns before results and ranks arrive, and errors
        /// inside that refresh are only logged by RefreshDataAsync.
        /// </summary>
        void HandleChallengeModel(ChallengeModel challengeModel)
        {
            Challenge = challengeModel;
            StartTimeRemainingCountDown();

            if (MobileStorageFactory.LocalStorage.GetBool(LeaderboardHintCacheKey) is { } hintFinished && !hintFinished)
            {
                // The cast assumes each entry's Value is a ChallengeEntryModel; any other type
                // throws an InvalidCastException here.
                foreach (var challenge in Challenge.ChallengeEntries)
                {
                    ((ChallengeEntryModel)challenge.Value).ShowLeaderboardHint = true;
                }
            }
            RefreshDataAsync(true);
        }

        /// <summary>
        /// Stops any earlier timer so that switching challenges never leaves two timers updating
        /// the text. Each tick reads the current Challenge, refreshes its remaining-time string and
        /// stops the timer once the challenge is no longer active.
        /// </summary>
        void StartTimeRemainingCountDown()
        {
            _stoppableTimer?.Stop();
            _stoppableTimer = new StoppableTimer(TimeSpan.FromSeconds(1), () =>
            {
                Challenge.SetRemainingTimeString();

                if (!Challenge.IsChallengeActive)
                {
                    _stoppableTimer?.Stop();
                }
            }, DeviceService);

            _stoppableTimer.Start();
        }

        /// <summary>
        /// Entry ranks are fetched uncached and without the default busy indicator, so the refresh
        /// runs in the background. Each rank is matched to an entry by id. A rank whose entry is
        /// missing, or whose Value is not a ChallengeEntryModel, is skipped through the
        /// null-conditional chain.
        /// </summary>
        async Task LoadEntriesRankAsync()
        {
            if (Challenge == null || !(Challenge.ChallengeEntries?.Count > 0))
            {
                return;
            }

            var response = (await _webRequestManager
                .FetchUncached(this, (client, cancellationToken) => client.GetChallengeEntryRanksAsync(Challenge.Id, cancellationToken))
                .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", $"Something went wrong getting ranks for challenge with id ({Challenge.Id})")
                .RemoveDefaultBusyHandling()
                .FetchAsync()
                .ConfigureAwait(false)).Value;
            
            try
            {
                if (response == null)
                {
                    _isError = true;
                    return;
                }

                foreach (var challengeEntryRankInfo in response)
                {
                    (Challenge.ChallengeEntries.FirstOrDefault(c => c.Value.Id == challengeEntryRankInfo.ChallengeEntryId)
                             ?.Value as ChallengeEntryModel)
                       ?.SetRank(challengeEntryRankInfo);
                }
            }
            catch (Exception e)
            {
                HandleError("ApplicationAnUnexpectedErrorOccuredMessage".Localize(),
                    $"Something went wrong handling result of GetChallengeEntryRanksAsync", e);

                _isError = true;
            }
        }

        /// <summary>
        /// Results are fetched uncached, so every refresh sees new accomplishments. Each result is
        /// written to the entry with the same id, and results without a matching entry are ignored.
        /// The song to play next is then chosen from the updated results.
        /// </summary>
        async Task LoadAccomplishmentsAsync()
        {
            if (Challenge?.ChallengeEntries == null || Challenge.ChallengeEntries.Count <= 0)
            {
                return;
            }

            var response = (await _webRequestManager
                .FetchUncached(this,
                    (client, cancellationToken) => client.FindChallengeEntryIdsWithAccomplishmentsAsync(Challenge.Id, cancellationToken))
                .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", $"Something went wrong getting accomplishments for challenge with id {Challenge.Id}")
                .RemoveDefaultBusyHandling()
                .FetchAsync()
                .ConfigureAwait(false)).Value;

            try
            {
                if (response == null)
                {
                    _isError = true;
                    return;
                }

                foreach (var challengeEntryIdWithAccomplishment in
                    response)
                {
                    Challenge.ChallengeEntries
                             .FirstOrDefault(ce =>
                                 ce.Value.Id ==
                                 challengeEntryIdWithAccomplishment.ChallengeEntryId)
                             ?.Value.SetResult(challengeEntryIdWithAccomplishment);
                }

                // Runs after all results are applied, because the choice depends on
                // HasAccomplishment.
                SetCurrentSongToPlay();
            }
            catch (Exception e)
            {
                HandleError("ApplicationAnUnexpectedErrorOccuredMessage".Localize(),
                    $"Something went wrong handling result of FindChallengeEntryIdsWithAccomplishmentsAsync with challenge Id {Challenge.Id}",
                    e);

                _isError = true;
            }
        }

        /// <summary>
        /// Marks only the first entry without an accomplishment as the song to play and clears the
        /// flag on all others. For example, with entries A done, B open and C open, only B is
        /// marked. When every entry is done, none is marked.
        /// </summary>
        void SetCurrentSongToPlay()
        {
            if (Challenge?.ChallengeEntries == null || Challenge.ChallengeEntries.Count <= 0)
            {
                return;
            }

            var entryToPlay = Challenge.ChallengeEntries
                                                        .FirstOrDefault(
                                                            c => !c.Value.HasAccomplishment);

            // Clearing every entry first ensures an entry marked on an earlier refresh does not
            // stay marked after it is accomplished.
            Challenge.ChallengeEntries.ForEach(c => c.Value.IsCurrentSongToPlay = false);
            if (entryToPlay != null)
            {
                entryToPlay.Value.IsCurrentSongToPlay = true;
            }
        }

        #endregion

        /// <summary>
        /// Stays visible while the stored flag is unset or false, and only a stored true, written
        /// by ConfirmChallengeHintCommand, hides it.
        /// </summary>
        void SetShowChallengeHint()
        {
            ShowChallengeHint =
                MobileStorageFactory.LocalStorage.GetBool(ChallengeHintCacheKey) != true;
        }

        ICommand _songItemTappedCommand;
        public ICommand SongItemTappedCommand
        {
            get
            {
                // Song items wrap the entry; only its Value is passed to the entry navigator, the
                // same way ItemTappedCommand passes challenge entries.
                return _songItemTappedCommand ?? (_songItemTappedCommand =
                           new BusinessAwareDelegateCommand<SongWithPositionInfo>(this, GetCommandName(),
                               generalTrackEntryModel => _entryNavigator
                                   .NavigateToEntryAsync(generalTrackEntryModel.Value, this)));
            }
        }
    }
}
