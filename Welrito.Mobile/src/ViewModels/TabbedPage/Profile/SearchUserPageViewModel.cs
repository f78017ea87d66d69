/*
 * View model for a page that searches users by term and shows the matches. A term from
 * ReturnCommand or SearchCommand goes to SearchSongAsync, which drops repeats, clears on empty
 * input, tracks the search and fetches results through GetSearchResultAsync. The results are
 * stored as an observable collection. The SearchResult setter also refreshes the flags the view
 * uses to tell the no-search, nothing-found and results states apart. Tapping a user opens the
 * profile page with that model, ClearCommand resets the term and results, and the first navigation
 * to the page focuses the search bar.
 */
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using NLog;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.User;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.TabbedPage.Profile
{
    public class SearchUserPageViewModel : PrismViewModelBase, INavigatedAware, IFreeTrialCancellationOfferAware
    {
        #region Fields

        private readonly IWebRequestManager _webRequestManager;
        private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;

        /// <summary>
        /// Last term that passed the duplicate check, empty ones included. It starts as null, so a
        /// first search with a null term also stops at that check.
        /// </summary>
        private string _prevSearchTerm;
        private bool _searchBarIsFocused;
        private string _searchTerm;
        private ObservableCollection<UserModel> _searchResult;
        private ICommand _itemTappedCommand;
        private ICommand _returnCommand;
        private ICommand _searchCommand;
        private ICommand _clearCommand;
        /// <summary>
        /// Cleared in the first OnNavigatedTo, so the search bar is focused automatically only once
        /// per instance.
        /// </summary>
        private bool _isFirstOnAppearing = true;

        #endregion

        #region Properties

        public bool SearchBarIsFocused
        {
            get => _searchBarIsFocused;
            set => SetProperty(ref _searchBarIsFocused, value);
        }

        /// <summary>
        /// The text is built from the current SearchTerm. It is announced only when SearchResult is
        /// assigned, not when SearchTerm changes.
        /// </summary>
        public string NothingFoundDescription =>
            ResxHelper.Localize("SearchUserNothingFoundDescription", SearchTerm);

        public string SearchTerm
        {
            get => _searchTerm;
            set => SetProperty(ref _searchTerm, value);
        }

        /// <summary>
        /// These three flags are exclusive: a null SearchResult means no search or a cleared one,
        /// an empty collection means nothing found, and a non-empty one shows results. For example,
        /// Count 0 gives SearchResultEmpty true and ShowSearchResult false.
        /// </summary>
        public bool SearchResultEmpty => SearchResult != null && SearchResult.Count <= 0;
        public bool NoSearchTriggered => SearchResult == null;
        public bool ShowSearchResult => !SearchResultEmpty && !NoSearchTriggered;

        public ObservableCollection<UserModel> SearchResult
        {
            get => _searchResult;
            set
            {
                SetProperty(ref _searchResult, value);

                // The derived flags have no setters, so their notifications are raised here on
                // every assignment. Adding to or removing from the existing collection does not
                // refresh them.
                RaisePropertyChanged(nameof(SearchResultEmpty));
                RaisePropertyChanged(nameof(NoSearchTriggered));
                RaisePropertyChanged(nameof(ShowSearchResult));
                RaisePropertyChanged(nameof(NothingFoundDescription));
            }
        }

        /// <summary>
        /// The command is built on first access and reused. It passes the tapped user under the
        /// "UserModelNavigationParamName" key.
        /// </summary>
        public ICommand ItemTappedCommand =>
            _itemTappedCommand ??=
                new BusinessAwareDelegateCommand<UserModel>(this, GetCommandName(), async userModel =>
                {
                    await NavigateAsync("ProfilePage",
                            new NavigationParameters { { "UserModelNavigationParamName", userModel } }).
                        ConfigureAwait(false);
                });

        public ICommand ReturnCommand =>
            _returnCommand ??= new BusinessAwareDelegateCommand<string>(this, GetCommandName(), async searchTerm =>
            {
                // Both search commands end in SearchSongAsync, so firing both with the same term
                // fetches only once.
                await SearchSongAsync(searchTerm).
                    ConfigureAwait(false);
            });

        public ICommand SearchCommand =>
            _searchCommand ??= new TrackableDelegateCommand<string>(this, GetCommandName(), async searchTerm =>
            {
                await SearchSongAsync(searchTerm).
                    ConfigureAwait(false);
            });

        public ICommand ClearCommand =>
            _clearCommand ??= new TrackableDelegateCommand(this, GetCommandName(), () =>
            {
                SearchTerm = string.Empty;
                // Setting SearchResult to null returns the page to the no-search state.
                // _prevSearchTerm is left as it was, so searching the last term again stops at the
                // duplicate check.
                SearchResult = null;
            });

        #endregion

        #region Constructors

        public SearchUserPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IWebRequestManager webRequestManager,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager,
            IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager,
                  mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _webRequestManager = webRequestManager;
            _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;
        }

        #endregion

        #region Override

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (_isFirstOnAppearing)
            {
                _isFirstOnAppearing = false;

                // Only the first navigation to the page sets focus; later returns leave it
                // unchanged.
                SearchBarIsFocused = true;
            }
        }

        #endregion

        #region Private Methods

        private async Task SearchSongAsync(string searchTerm)
        {
            if (_prevSearchTerm == searchTerm)
            {
                return;
            }

            // This runs for every new term, an empty one included, before any result is assigned.
            CancelPendingRequests();

            _prevSearchTerm = searchTerm;

            // Null or empty input resets to the no-search state with no request and no tracking
            // event.
            if (string.IsNullOrEmpty(searchTerm))
            {
                SearchResult = null;
                return;
            }

            Track(new Dictionary<string, object>
            {
                { "SearchTerm", searchTerm },
            }, "SearchedForUser");

            // ConfigureAwait(false) means the assignment below may run off the UI thread.
            var searchResult = await GetSearchResultAsync(searchTerm).ConfigureAwait(false);
            // A null result maps to the no-search state, not to nothing found; only an empty list
            // shows the nothing-found text.
            SearchResult = searchResult != null ? new ObservableCollection<UserModel>(searchResult) : null;
        }

        private async Task<IList<UserModel>> GetSearchResultAsync(string searchTerm)
        {
            // The cached fetch is keyed by class name, method name and the term. Failures go to
            // the default handlers with a localized message key and a log text that includes the
            // term, and the default busy handling is removed.
            var result = (await _webRequestManager.FetchCached(this, (client, cancellationToken) =>
                    client.SearchUsersAsync(searchTerm, cancellationToken),
                    nameof(SearchUserPageViewModel), nameof(GetSearchResultAsync),
                    new object[] { searchTerm }).
                WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage",
                    "Something went wrong searching user. SearchTerm: (" + searchTerm + ")").
                RemoveDefaultBusyHandling().
                FetchAsync().
                ConfigureAwait(false)).Value;

            // Each returned user becomes a UserModel built from its picture, nickname, id and
            // identity identifier. A null response stays null.
            return result?.Select(u => new UserModel(u.Picture, u.Nickname, u.Id, u.IdentityIdentifier)).ToList();
        }

        #endregion

        #region Interface Implementation

        #region IFreeTrialCancellationOfferAware

        public Task OnFreeTrialCancellationCheckTriggeredAsync()
        {
            // The check and offer display are handed to the manager, which receives this view
            // model.
            return _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
        }

        #endregion

        #endregion
    }
}
