/*
 * Searches an in-memory song list, given at navigation, as the user types. Initialize stores the
 * full list and an optional suggestion list. Each change to SearchText restarts a 300 ms one-shot
 * timer. When it fires, DoSearch runs on a timer thread: it puts songs whose localized or composer
 * name starts with the text ahead of songs that merely contain it, caps the result at 25 and posts
 * it to the main thread. Commands clear the text, search a trending term, open a song's detail
 * sheet or open the song request page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs
{
    public class SearchSongsPageViewModel : PrismNextPageAwareViewModelBase, IInitialize
    {
        public const string AllSongsParam = nameof(AllSongsParam);
        public const string SuggestionSongsParam = nameof(SuggestionSongsParam);
        private const int MinimumLengthToSearch = 1;
        /// <summary>
        /// Replaced by DoSearch on each run. The main-thread callback reads this field when it runs
        /// and skips applying results if the current source reports cancellation.
        /// </summary>
        private CancellationTokenSource _searchToken = new CancellationTokenSource();
        private bool _emptySearchVisible = true;
        /// <summary>
        /// Snapshot taken in Initialize and read by DoSearch. It stays null if Initialize navigates
        /// back.
        /// </summary>
        private IReadOnlyList<SongGroupModel> _allSongs;
        private Timer _searchTimer;
        private string _searchText;
        private IList<SongGroupModel> _songs;
        private ICommand _clearTextCommand;
        private ICommand _openSongDetailCommand;
        private ICommand _trendingSearchCommand;
        private ICommand _songRequestCommand;
        private IReadOnlyList<SongGroupModel> _suggestionSongs;

        public SearchSongsPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, IEnvironmentProvider environmentProvider)
            : base(navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                mobileStorageFactory,
                mainThreadService,
                LogManager.GetCurrentClassLogger(),
                environmentProvider)
        {
            // Fixed, localized terms that TrendingSearchCommand feeds into SearchText.
            TrendingItems = new List<string>
            {
                ResxHelper.Localize("SearchSongsTrending1"),
                ResxHelper.Localize("SearchSongsTrending2"),
                ResxHelper.Localize("SearchSongsTrending3"),
                ResxHelper.Localize("SearchSongsTrending4"),
                ResxHelper.Localize("SearchSongsTrending5")
            };
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // SetProperty returns false for an unchanged value, so setting the same text again
                // does not restart the search.
                if (!SetProperty(ref _searchText, value)) return;
                // Stops any pending timer, so text changes within 300 ms of each other lead to a
                // single search for the latest text.
                _searchTimer?.Change(Timeout.Infinite, Timeout.Infinite);
                // Clearing the text resets results at once without waiting for the timer.
                if (value.Length < 1)
                {
                    EmptySearchVisible = true;
                    Songs = null;
                    return;
                }
                // Due in 300 ms with period Infinite, so it fires once. DoSearch then runs off the
                // UI thread, which is why it marshals its results back.
                _searchTimer = new Timer(_ => DoSearch(), null, 300, Timeout.Infinite);
            }
        }

        public IList<SongGroupModel> Songs
        {
            get { return _songs; }
            private set { SetProperty(ref _songs, value); }
        }

        public bool EmptySearchVisible
        {
            get { return _emptySearchVisible; }
            private set { SetProperty(ref _emptySearchVisible, value); }
        }

        public ICommand ClearTextCommand
        {
            get
            {
                // Created on first access and cached, so bindings always see the same command
                // instance.
                return _clearTextCommand ?? (_clearTextCommand = new BusinessAwareDelegateCommand<Entry>(this,
                    GetCommandName(),
                    entry =>
                    {
                        // Runs on the main thread because it changes bound state and focuses the
                        // Entry. The empty text goes through the setter's reset branch.
                        DeviceService.BeginInvokeOnMainThread(() =>
                        {
                            SearchText = string.Empty;
                            entry.Focus();
                        });
                    }));
            }
        }

        public ICommand OpenSongDetailCommand
        {
            get
            {
                return _openSongDetailCommand ?? (_openSongDetailCommand = new BusinessAwareDelegateCommand<SongGroupModel>(this,
                    GetCommandName(),
                    value =>
                    {
                        var navigationParameters = new NavigationParameters
                        {
                            {SongDetailSheetViewModel.SelectedSongNavigationParam, value}
                        };
                        return NavigateAsync("SongDetailSheet", navigationParameters);
                    }));
            }
        }

        public ICommand TrendingSearchCommand
        {
            get
            {
                return _trendingSearchCommand ?? (_trendingSearchCommand = new BusinessAwareDelegateCommand<string>(this,
                    GetCommandName(),
                    value =>
                    {
                        // Goes through the setter, so a trending term triggers the same debounced
                        // search as typing.
                        SearchText = value;
                    }));
            }
        }

        public ICommand SongRequestCommand
        {
            get
            {
                return _songRequestCommand ?? (_songRequestCommand = new BusinessAwareDelegateCommand(this,
                    GetCommandName(),
                    () => NavigateAsync("RequestSongPage")));
            }
        }

        public IReadOnlyList<SongGroupModel> SuggestionSongs
        {
            get { return _suggestionSongs; }
            private set { SetProperty(ref _suggestionSongs, value); }
        }

        public IReadOnlyList<string> TrendingItems { get; }

        public void Initialize(INavigationParameters parameters)
        {
            // A missing or empty all-songs list sends the user back and leaves _allSongs unset.
            if (!parameters.TryGetValue<IList<SongGroupModel>>(AllSongsParam, out var allSongs) || allSongs.Count == 0)
            {
                Logger.Error("not passing allsongs param. Should never happen");
                DefaultGoBackAsync();
                return;
            }

            // Suggestions are optional. SuggestionSongs stays null when none or an empty list is
            // passed.
            if (parameters.TryGetValue<IList<SongGroupModel>>(SuggestionSongsParam, out var suggestionSongs) && suggestionSongs.Count > 0)
            {
                SuggestionSongs = new List<SongGroupModel>(suggestionSongs);
            }

            // ToList makes a separate list, so later changes to the caller's list do not affect
            // searching.
            _allSongs = allSongs.ToList();
        }

        protected override async Task SafeDestroyAsync()
        {
            if (_searchTimer != null)
            {
                // Disposes the timer before cancelling the token and destroying the base.
                await _searchTimer.DisposeAsync()
                    .ConfigureAwait(false);
            }
            _searchToken.QuietCancelAndDispose();
            await base.SafeDestroyAsync().ConfigureAwait(false);
        }

        private void DoSearch()
        {
            IList<SongGroupModel> songs = null;
            var noNeedToSearch = false;

            try
            {
                // Cancels the previous source and starts a new one for this run.
                _searchToken.QuietCancelAndDispose();
                _searchToken = new CancellationTokenSource();
                // Blank or whitespace-only text shows the empty-search state with Songs set to
                // null, and is not logged.
                if (string.IsNullOrWhiteSpace(SearchText) || SearchText.Length < MinimumLengthToSearch)
                {
                    noNeedToSearch = true;
                    return;
                }

                BehaviorTracker.LogEvent("SearchSongs",
                    new Dictionary<string, object> { { "keyword", SearchText } });

                // Prefix matches come first, ignoring case. For example, "mo" matches a name
                // starting with "Mo" or a composer starting with "Mo".
                var startsWithSongs = _allSongs
                    .Where(x => x.LocalizedName.StartsWith(SearchText, StringComparison.OrdinalIgnoreCase) ||
                                x.ComposerName.StartsWith(SearchText, StringComparison.OrdinalIgnoreCase))
                    .Take(25)
                    .ToList();

                // A full set of 25 prefix matches skips the substring pass entirely.
                if (startsWithSongs.Count == 25)
                {
                    songs = startsWithSongs;
                    return;
                }

                // Fills the remaining slots with substring matches, using Except to drop those
                // already found as prefixes. With 10 prefix matches, at most 15 are added here.
                var otherSongs = _allSongs.Where(x => x.LocalizedName.Contains(SearchText, StringComparison.OrdinalIgnoreCase) ||
                                                      x.ComposerName.Contains(SearchText, StringComparison.OrdinalIgnoreCase))
                    .Except(startsWithSongs)
                    .Take(25 - startsWithSongs.Count);

                songs = startsWithSongs.Concat(otherSongs).ToList();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                // Runs on every path, including the early returns and caught exceptions, so the UI
                // is always updated on the main thread.
                DeviceService.BeginInvokeOnMainThread(() =>
                {
                    if (_searchToken.IsCancellationRequested)
                    {
                        return;
                    }
                    // noNeedToSearch is true only for blank text. After an exception Songs becomes
                    // null and the empty-search state is hidden.
                    EmptySearchVisible = noNeedToSearch;
                    Songs = songs;
                });
            }
        }
    }
}
