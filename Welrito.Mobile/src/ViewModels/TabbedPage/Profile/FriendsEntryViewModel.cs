/*
 * Backs one friend row: a lazily built command reads the shared FriendModel's Following flag and
 * picks the follow or unfollow path, and each path sets the flag first and then calls the server.
 * Following goes through the web request manager with default failure handlers and no default busy
 * handling. Unfollowing goes through the auth manager and restores the flag if the call throws.
 * Exceptions that reach either catch block are logged with the user and friend ids and not
 * rethrown.
 */
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.User;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;
using Welrito.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Welrito.Mobile.ViewModels.TabbedPage.Profile
{
    /// <summary>
    /// One row in the friends list, toggling follow state for a single friend.
    /// </summary>
    public class FriendsEntryViewModel : PrismViewModelBase
    {
        /// <summary>
        /// Both paths change this model in place, so anything bound to FriendModel sees each change
        /// to Following.
        /// </summary>
        private readonly FriendModel _friendModel;
        private readonly IWebRequestManager _webRequestManager;
        private ICommand _followUnfollowCommand;

        /// <summary>
        /// Built on first access and then reused. The lambda ignores its FriendModel argument and
        /// checks _friendModel when the command runs: if Following is true it unfollows, otherwise
        /// it follows.
        /// </summary>
        public ICommand FollowUnfollowCommand =>
            _followUnfollowCommand ?? (_followUnfollowCommand = new BusinessAwareDelegateCommand<FriendModel>(this, GetCommandName(nameof(FollowUnfollowCommand)), friend => _friendModel.Following ? UnfollowAsync() : FollowAsync()));

        public FriendModel FriendModel => _friendModel;

        public FriendsEntryViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, FriendModel friendModel, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, IWebRequestManager webRequestManager, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _friendModel = friendModel;
            _webRequestManager = webRequestManager;
        }

        private async Task FollowAsync()
        {
            Track($"{nameof(FollowAsync)}");

            // Flag flips before the request so the UI updates immediately. On failure it is not
            // reverted, so the row can show a state the server does not have.
            _friendModel.Following = true;
            try
            {
                // Sends a one-element id list with the "facebook" argument. ConfigureAwait(false)
                // means the code after the await, including the catch block, may not run on the UI
                // thread.
                await _webRequestManager
                    .FetchUncachedWithoutCancellation<IReadOnlyList<Fellowship>>(client => client.FollowUsersAsync("facebook", new List<Guid> { _friendModel.Id }))
                    .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong following friends")
                    .RemoveDefaultBusyHandling()
                    .FetchAsync()
                    .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // App.User?.Id logs null when there is no current user.
                Logger.Error(e, "Adding facebook friend failed. User:'{0}', Friend:'{1}'", App.User?.Id, _friendModel.Id);
            }
        }

        private async Task UnfollowAsync()
        {
            Track($"{nameof(UnfollowAsync)}");

            _friendModel.Following = false;
            try
            {
                // Unfollow goes through AuthManager directly rather than the web request manager,
                // so the default failure handlers used for following do not apply here.
                await AuthManager.ExecuteServiceAsync(_ =>
                    _.UnfollowUsersAsync(new List<Guid> { _friendModel.Id }));
            }
            catch (Exception e)
            {
                // Sets Following back to true so the row again shows the state it had before the
                // failed unfollow.
                _friendModel.Following = true;
                Logger.Error(e, "removing facebook friend failed. User:'{0}', Friend:'{1}'", App.User?.Id, _friendModel.Id);
            }
        }
    }
}
