/*
 * Loads and shows three lists for a friends screen: the user's followers, the users they follow,
 * and friend suggestions matched from their Facebook friends. Both InitializeAsync and
 * RefreshCommand go through LoadFriendsInfoAsync. It first asks the Facebook manager whether the
 * friends permission still has to be requested, then runs the three loaders in parallel and
 * cross-marks Leading and Following flags by user Id. The results replace the bound collections as
 * a whole. Each loader turns a web request's synchronous data callback into an awaitable list
 * through a TaskCompletionSource and returns an empty list when the fetch is unsuccessful.
 * Requesting the Facebook permission updates the hint flag and reloads everything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.FacebookApi;
using Welrito.Mobile.Helper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.User;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.WebRequestManagement.Api;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.TabbedPage.Profile
{
    public class FriendsPageViewModel : PrismViewModelBase, IInitializeAsync, IFreeTrialCancellationOfferAware
    {
        private readonly IFacebookManager _facebookManager;
        private readonly IWebRequestManager _webRequestManager;
        private readonly INavigationService _navigationService;
        private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;

        /// <summary>
        /// Becomes true only after a full load completes. While it is false, a load that is not a
        /// pull-to-refresh shows the busy indicator; once it is true, such loads run without it.
        /// </summary>
        private bool _loadingDataSucceeded;

        private bool _isRefreshing;
        private int _selectedIndex;

        private ICommand _navigateToSearchUserPageCommand;
        private ICommand _refreshCommand;
        private ObservableCollection<FriendsEntryViewModel> _follower;
        private ObservableCollection<FriendsEntryViewModel> _following;
        private ObservableCollection<FriendsEntryViewModel> _friendSuggestions;
        private ICommand _requestUserFriendsPermissionCommand;
        private ICommand _openProfilePageCommand;

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        public int SelectedIndex
        {
            get => _selectedIndex;
            set => SetProperty(ref _selectedIndex, value);
        }

        /// <summary>
        /// Opens "SearchUserPage" with no navigation parameters.
        /// </summary>
        public ICommand NavigateToSearchUserPageCommand
            => _navigateToSearchUserPageCommand
               ?? (_navigateToSearchUserPageCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(NavigateToSearchUserPageCommand)), () => NavigateAsync("SearchUserPage")));

        /// <summary>
        /// The command can run only while neither IsRefreshing nor IsBusy is set. The two
        /// ObservesProperty calls re-evaluate that condition whenever either property changes, so
        /// the command is disabled during any load. Passing true makes the load drive IsRefreshing
        /// rather than the busy indicator.
        /// </summary>
        public ICommand RefreshCommand
            => _refreshCommand
               ?? (_refreshCommand = new TrackableDelegateCommand(this, GetCommandName(nameof(RefreshCommand)), () => LoadFriendsInfoAsync(true), () => !IsRefreshing && !IsBusy).ObservesProperty(() => IsRefreshing)
                   .ObservesProperty(() => IsBusy));

        public ObservableCollection<FriendsEntryViewModel> Follower
        {
            get => _follower;
            set => SetProperty(ref _follower, value);
        }

        public ObservableCollection<FriendsEntryViewModel> Following
        {
            get => _following;
            set => SetProperty(ref _following, value);
        }

        public ObservableCollection<FriendsEntryViewModel> FriendSuggestions
        {
            get => _friendSuggestions;
            set => SetProperty(ref _friendSuggestions, value);
        }

        public ICommand RequestUserFriendsPermissionCommand
            => _requestUserFriendsPermissionCommand
               ?? (_requestUserFriendsPermissionCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(RequestUserFriendsPermissionCommand)), async () =>
               {
                   // The result is nullable: true turns the Facebook hint on, while false or null
                   // turns it off.
                   var userPermissionRequestResult = await _facebookManager.RequestUserFriendsPermissionAsync(RequestsCancellationToken).ConfigureAwait(false);
                   ShowConnectWithFacebookHint = userPermissionRequestResult ?? false;

                   // A null result is tracked as the string "null", so the event can tell it apart
                   // from an explicit true or false.
                   var userPermissionRequestResultValue = userPermissionRequestResult != null
                       ? userPermissionRequestResult.ToString()
                       : "null";
                   Track(new Dictionary<string, object>
                   {
                       {"PermissionResult", userPermissionRequestResultValue}
                   }, nameof(RequestUserFriendsPermissionCommand));

                   // Reloads with the hint value that was just set. LoadFriendsInfoAsync asks the
                   // Facebook manager again before loading suggestions, so the hint may change
                   // again here.
                   await LoadFriendsInfoAsync(false).ConfigureAwait(false);
               }));

        public ICommand OpenProfilePageCommand
            => _openProfilePageCommand ?? (_openProfilePageCommand = new BusinessAwareDelegateCommand<FriendModel>(this, GetCommandName(nameof(OpenProfilePageCommand)), friendUserModel =>
            {
                // The tapped FriendModel is passed to "ProfilePage" under the key
                // "UserModelNavigationParamName".
                var navigationParameters = new NavigationParameters
                {
                    {"UserModelNavigationParamName", friendUserModel}
                };
                return NavigateAsync("ProfilePage", navigationParameters);
            }));

        private bool _showConnectWithFacebookHint;

        public bool ShowConnectWithFacebookHint
        {
            get => _showConnectWithFacebookHint;
            set => SetProperty(ref _showConnectWithFacebookHint, value);
        }

        public FriendsPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IFacebookManager facebookManager,
            IWebRequestManager webRequestManager,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _facebookManager = facebookManager;
            _webRequestManager = webRequestManager;
            _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;
            _navigationService = navigationService;
            Title = "FriendsPageTitle".Localize();
            // Starts on the first tab; InitializeAsync may override this from a navigation
            // parameter.
            SelectedIndex = 0;
        }

        private async Task LoadFriendsInfoAsync(bool isPullToRefreshRequested)
        {
            // Records whether this call started the busy indicator, so the finally block ends only
            // an indicator that this call started.
            var isNotifyBusyStart = false;
            try
            {
                if (isPullToRefreshRequested)
                {
                    IsRefreshing = true;
                }
                else
                {
                    if (!_loadingDataSucceeded)
                    {
                        isNotifyBusyStart = true;
                        NotifyBusyStart(true);
                    }
                }

                // Awaited before the loaders start because LoadFriendSuggestionsAsync reads
                // ShowConnectWithFacebookHint. While the permission request is still required,
                // suggestions come back empty without calling Facebook.
                var userPermissionRequestRequiredResult = _facebookManager.IsUserFriendsPermissionRequestRequiredAsync(RequestsCancellationToken).ConfigureAwait(false);
                ShowConnectWithFacebookHint = await userPermissionRequestRequiredResult;

                var tmpFollowersTask = LoadFollowersAsync();
                var tmpLeadersTask = LoadLeadersAsync();
                var tmpFriendSuggestionsTask = LoadFriendSuggestionsAsync();

                // The three loads run at the same time. Each loader returns an empty list when its
                // fetch is unsuccessful, so in that case WhenAll completes normally. An exception
                // that escapes a loader fails WhenAll and is handled by the catch below.
                await Task.WhenAll(tmpFollowersTask, tmpLeadersTask, tmpFriendSuggestionsTask).ConfigureAwait(false);

                var tmpFollowers = tmpFollowersTask.Result;
                var tmpLeaders = tmpLeadersTask.Result;
                var tmpFriendSuggestions = tmpFriendSuggestionsTask.Result;

                // Copies usernames from the suggestions onto leader and follower entries with the
                // same Id, before the entries are marked and published.
                SetFacebookUsernameForUsers(tmpFollowers, tmpLeaders, tmpFriendSuggestions);

                // Example: followers with Ids {1, 2} and leaders with Ids {2, 3}. Follower 1 gets
                // Leading only, and follower 2 gets Leading and Following. Leader 3 gets Following
                // only, and leader 2 gets Following and Leading. Each lookup is a linear search,
                // so the cost grows with followers times leaders.
                foreach (var friendsEntryViewModel in tmpFollowers)
                {
                    friendsEntryViewModel.FriendModel.Leading = true;
                    if (tmpLeaders.FirstOrDefault(leader => leader.FriendModel.Id == friendsEntryViewModel.FriendModel.Id) != null)
                    {
                        friendsEntryViewModel.FriendModel.Following = true;
                    }
                }

                foreach (var friendsEntryViewModel in tmpLeaders)
                {
                    friendsEntryViewModel.FriendModel.Following = true;
                    if (tmpFollowers.FirstOrDefault(follower => follower.FriendModel.Id == friendsEntryViewModel.FriendModel.Id) != null)
                    {
                        friendsEntryViewModel.FriendModel.Leading = true;
                    }
                }

                // Drops suggestions for users already in the leaders list. For example,
                // suggestions {3, 4} with leaders {2, 3} leave {4}. The query is deferred and runs
                // when the ObservableCollection is built below.
                var tmpFriendSuggestionsFiltered = tmpFriendSuggestions.Where(f => tmpLeaders.All(leader => leader.FriendModel.Id != f.FriendModel.Id));

                // New collections replace the old ones, so each list raises a single property
                // change instead of one notification per item.
                Follower = new ObservableCollection<FriendsEntryViewModel>(tmpFollowers);
                Following = new ObservableCollection<FriendsEntryViewModel>(tmpLeaders);
                FriendSuggestions = new ObservableCollection<FriendsEntryViewModel>(tmpFriendSuggestionsFiltered);

                // Reached only when every step above succeeded. After an exception it stays as it
                // was, so if no load has completed yet, the next non-refresh load shows the busy
                // indicator again.
                _loadingDataSucceeded = true;
            }
            catch (Exception e)
            {
                // On failure, the three collections keep whatever they held before this call.
                HandleError("ApplicationAnUnexpectedErrorOccuredMessage".Localize(), "Something went wrong in LoadFriendsInfoAsync", e);
            }
            finally
            {
                // Clears whichever indicator the start of this method turned on.
                if (isPullToRefreshRequested)
                {
                    IsRefreshing = false;
                }
                else
                {
                    if (isNotifyBusyStart)
                    {
                        NotifyBusyEnd();
                    }
                }
            }
        }

        /// <summary>
        /// For each suggestion, overwrites the Username of the first leader and the first follower
        /// with the same Id. The FriendModel objects are changed in place, and suggestion usernames
        /// come from the user's Nickname, set in LoadFriendSuggestionsAsync.
        /// </summary>
        private void SetFacebookUsernameForUsers(
            IList<FriendsEntryViewModel> tmpFollowers,
            IList<FriendsEntryViewModel> tmpLeaders,
            IList<FriendsEntryViewModel> tmpFriendSuggestions)
        {
            foreach (var facebookUser in tmpFriendSuggestions)
            {
                var tmpLeader = tmpLeaders.FirstOrDefault(l => l.FriendModel.Id == facebookUser.FriendModel.Id);

                if (tmpLeader != null)
                {
                    tmpLeader.FriendModel.Username = facebookUser.FriendModel.Username;
                }

                var tmpFollower = tmpFollowers.FirstOrDefault(f => f.FriendModel.Id == facebookUser.FriendModel.Id);

                if (tmpFollower != null)
                {
                    tmpFollower.FriendModel.Username = facebookUser.FriendModel.Username;
                }
            }
        }

        /// <summary>
        /// Builds leader entries inside the synchronous data callback and hands them out through
        /// the TaskCompletionSource. Default busy handling is removed so that only
        /// LoadFriendsInfoAsync controls the indicators. When the fetch is unsuccessful, a new
        /// empty list is returned without awaiting the completion source.
        /// </summary>
        private async Task<IList<FriendsEntryViewModel>> LoadLeadersAsync()
        {
            var leadersFriendsEntryViewModelTaskCompletionSource = new TaskCompletionSource<IList<FriendsEntryViewModel>>();

            var fetchResult = await _webRequestManager
                .FetchUncached<IReadOnlyList<User>>(this, (client, cancellationToken) => client.GetMyLeadersAsync(null, cancellationToken))
                .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong loading leaders")
                .OnNewDataSynchronous(leaders =>
                {
                    IList<FriendsEntryViewModel> models = new List<FriendsEntryViewModel>();
                    try
                    {
                        foreach (var leader in leaders)
                        {
                            var friendsEntryViewModel = CreateFriendsEntryViewModel(leader);
                            models.Add(friendsEntryViewModel);
                        }
                    }
                    catch (Exception e)
                    {
                        HandleError(
                            "ApplicationAnUnexpectedErrorOccuredMessage".Localize(),
                            "Something went wrong handling result of loading leaders",
                            e);
                    }
                    finally
                    {
                        // Set in finally, so a failure while building entries still completes the
                        // task, with the entries created before the failure.
                        leadersFriendsEntryViewModelTaskCompletionSource.TrySetResult(models);
                    }
                })
                .RemoveDefaultBusyHandling()
                .FetchAsync()
                .ConfigureAwait(false);

            if (!fetchResult.IsSuccess())
            {
                return new List<FriendsEntryViewModel>();
            }

            return await leadersFriendsEntryViewModelTaskCompletionSource.Task.ConfigureAwait(false);
        }

        /// <summary>
        /// Works the same way as LoadLeadersAsync, but for followers: the list is built in the data
        /// callback, handed out through the completion source, and replaced by an empty list when
        /// the fetch is unsuccessful.
        /// </summary>
        private async Task<IList<FriendsEntryViewModel>> LoadFollowersAsync()
        {
            var followerFriendsEntryViewModelTaskCompletionSource = new TaskCompletionSource<IList<FriendsEntryViewModel>>();

            var fetchResult = await _webRequestManager
                .FetchUncached<IReadOnlyList<User>>(this, (client, cancellationToken) => client.GetMyFollowersAsync(null, cancellationToken))
                .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong loading followers")
                .OnNewDataSynchronous(followers =>
                {
                    IList<FriendsEntryViewModel> models = new List<FriendsEntryViewModel>();
                    try
                    {
                        foreach (var follower in followers)
                        {
                            var friendsEntryViewModel = CreateFriendsEntryViewModel(follower);
                            models.Add(friendsEntryViewModel);
                        }
                    }
                    catch (Exception e)
                    {
                        HandleError(
                            "ApplicationAnUnexpectedErrorOccuredMessage".Localize(),
                            "Something went wrong handling result of loading followers",
                            e);
                    }
                    finally
                    {
                        // As with leaders, a failure partway through still completes the task with
                        // the entries built so far.
                        followerFriendsEntryViewModelTaskCompletionSource.TrySetResult(models);
                    }
                })
                .RemoveDefaultBusyHandling()
                .FetchAsync()
                .ConfigureAwait(false);

            if (!fetchResult.IsSuccess())
            {
                return new List<FriendsEntryViewModel>();
            }

            return await followerFriendsEntryViewModelTaskCompletionSource.Task.ConfigureAwait(false);
        }

        private async Task<IList<FriendsEntryViewModel>> LoadFriendSuggestionsAsync()
        {
            try
            {
                // While the Facebook hint is shown, no Facebook or server call is made and there
                // are no suggestions.
                if (ShowConnectWithFacebookHint)
                {
                    return new List<FriendsEntryViewModel>();
                }

                var friendsEntryViewModelTaskCompletionSource = new TaskCompletionSource<IList<FriendsEntryViewModel>>();

                var facebookFriendResult = await _facebookManager.GetFacebookFriendsAsync(RequestsCancellationToken).ConfigureAwait(false);
                var facebookFriends = facebookFriendResult.ToList();
                // Each Facebook friend becomes a FellowshipRequest carrying its Facebook Id and
                // name. These requests, together with the user's own Facebook name, are sent to
                // the server, which returns the matching users.
                var facebookFriendRequests = facebookFriends.Select(f => new FellowshipRequest(f.Id, f.Name)).ToList();

                var myFacebookNameResult = await _facebookManager.GetMyFacebookNameAsync(RequestsCancellationToken).ConfigureAwait(false);
                var myFacebookName = myFacebookNameResult;

                var fetchResult = await _webRequestManager
                    .FetchUncached<IReadOnlyList<User>>(this,
                        (client, cancellationToken) => client.GetUsersForFellowshipRequestsAsync(myFacebookName, facebookFriendRequests, cancellationToken))
                    .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong loading friends suggestions")
                    .OnNewDataSynchronous(users =>
                    {
                        IList<FriendsEntryViewModel> models = new List<FriendsEntryViewModel>();
                        try
                        {
                            foreach (var user in users)
                            {
                                var friendsEntryViewModel = CreateFriendsEntryViewModel(user);
                                // The suggestion's Username is taken from the returned Nickname.
                                // SetFacebookUsernameForUsers later copies it onto matching
                                // leaders and followers.
                                friendsEntryViewModel.FriendModel.Username = user.Nickname;
                                models.Add(friendsEntryViewModel);
                            }
                        }
                        catch (Exception e)
                        {
                            HandleError(
                                "ApplicationAnUnexpectedErrorOccuredMessage".Localize(),
                                "Something went wrong handling result of loading friends suggestions",
                                e);
                        }
                        finally
                        {
                            // Completes the task even if building an entry throws, returning the
                            // entries created before the failure.
                            friendsEntryViewModelTaskCompletionSource.TrySetResult(models);
                        }
                    })
                    .RemoveDefaultBusyHandling()
                    .FetchAsync()
                    .ConfigureAwait(false);

                if (!fetchResult.IsSuccess())
                {
                    return new List<FriendsEntryViewModel>();
                }

                return await friendsEntryViewModelTaskCompletionSource.Task.ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Catches exceptions from the Facebook calls and from the fetch, reports them, and
                // falls through to an empty list.
                HandleError(
                    "ApplicationAnUnexpectedErrorOccuredMessage".Localize(),
                    "Something went wrong loading facebook friends",
                    e);
            }

            return new List<FriendsEntryViewModel>();
        }

        /// <summary>
        /// Each entry gets its own FriendModel wrapping the User, plus the services this view model
        /// already holds.
        /// </summary>
        private FriendsEntryViewModel CreateFriendsEntryViewModel(User user)
            => new FriendsEntryViewModel(
                _navigationService,
                PageDialogService,
                DeviceService,
                BehaviorTracker,
                AuthManager,
                new FriendModel(user),
                MobileStorageFactory, MainThreadService, _webRequestManager, EnvironmentProvider);

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// A "SelectedIndex" parameter picks the tab; the data is loaded with or without it.
        /// </summary>
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // The parameter is read as an int. When it is absent, the tab stays at 0.
            if (parameters.TryGetValue("SelectedIndex", out int selectedIndex))
            {
                SelectedIndex = selectedIndex;
            }

            // Not a pull-to-refresh, so the first load shows the busy indicator.
            await LoadFriendsInfoAsync(false).ConfigureAwait(false);
        }

        /// <summary>
        /// Passes this view model to the manager, which decides whether to show the free trial
        /// cancellation offer.
        /// </summary>
        public Task OnFreeTrialCancellationCheckTriggeredAsync()
            => _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
    }
}
