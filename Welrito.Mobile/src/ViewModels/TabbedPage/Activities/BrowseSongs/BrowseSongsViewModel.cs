/*
 * Loads the playlists that have valid general-track groups into Songs and routes taps on songs,
 * see-all tiles, favorites, song requests and search to other pages. TabInternalInitializeAsync
 * calls LoadAllPlaylistGroupsAsync, which fetches through _webRequestManager, filters each
 * playlist's groups and builds one SongWithCategory per remaining playlist. The _dataLoaded flag
 * is shared by the loader and IsError: it stops repeat fetches after a success and keeps the error
 * state on until a load succeeds. The commands read Songs, so their lookups and search lists
 * depend on the loader having run.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Common;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.Navigation;
using Welrito.Mobile.Model;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Common;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;
using System.Linq;
using System.Collections.ObjectModel;
using Welrito.Mobile.RestClient;
using Welrito.Mobile.ViewModels._Helper.TabNotificationManager;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs
{
    public class BrowseSongsViewModel : TabViewModel
    {
        private readonly IWebRequestManager _webRequestManager;
        private readonly INewSongsNotificationFetcher _newSongsNotificationFetcher;

        private bool _dataLoaded;

        /// <summary>
        /// True both before the first load finishes and after a failed one, because _dataLoaded
        /// becomes true only at the end of a successful LoadAllPlaylistGroupsAsync.
        /// </summary>
        public override bool IsError => !_dataLoaded;

        private ObservableCollection<SongWithCategory> _songs;

        public ObservableCollection<SongWithCategory> Songs
        {
            get => _songs;
            private set => SetProperty(ref _songs, value);
        }

        private ICommand _openSongDetailCommand;

        public ICommand OpenSongDetailCommand => _openSongDetailCommand ?? (_openSongDetailCommand = new BusinessAwareDelegateCommand<SongGroupModel>(this, GetCommandName(nameof(OpenSongDetailCommand)), song =>
            {
                if (!song.IsSeeAll)
                {
                    return NavigateAsync("SongDetailSheet", new NavigationParameters { { "SelectedSongNavigationParam", song } }, animated:true);
                }

                // Matches the item's CategoryId against the playlist Id each SongWithCategory was
                // built with, so the see-all tile opens the playlist its category came from.
                var category = _songs.FirstOrDefault(x => x.Id == song.CategoryId);
                if (category != null)
                {
                    return NavigateAsync("PlaylistDetailsPage", new NavigationParameters { { "PlaylistNavigationParam", category } });
                }
                // Reached only when no loaded category carries that Id; the command logs, reports
                // a localized error and completes without navigating.
                Logger.Error("can't get playlist id. should not happen");
                HandleError("ApplicationAnUnexpectedErrorOccuredMessage", "can't get playlist id. should not happen");

                return Task.CompletedTask;
            }));

        private ICommand _seeAllSongsCommand;

        public ICommand SeeAllSongsCommand => _seeAllSongsCommand ?? (_seeAllSongsCommand = new BusinessAwareDelegateCommand<SongWithCategory>(this, GetCommandName(nameof(SeeAllSongsCommand)), playlist =>
        {
            return NavigateAsync("PlaylistDetailsPage", new NavigationParameters { { "PlaylistNavigationParam", playlist } });
        }));

        private ICommand _openFavoritesCommand;

        public ICommand OpenFavoritesCommand => _openFavoritesCommand ?? (_openFavoritesCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(OpenFavoritesCommand)), () =>
        {
            return NavigateAsync("FavoriteDetailsPage");
        }));

        private ICommand _songRequestCommand;

        public ICommand SongRequestCommand => _songRequestCommand ?? (_songRequestCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SongRequestCommand)), () =>
        {
            return NavigateAsync("RequestSongPage");
        }));

        private ICommand _openSearchCommand;

        public ICommand OpenSearchCommand => _openSearchCommand ?? (_openSearchCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(OpenSearchCommand)), async () =>
        {
            // Suggestions are at most the first five songs of the first category: with categories
            // of 8 and 3 songs, this gives songs 1 to 5 of the first. If Songs is null, both
            // parameters are null.
            var songs = Songs?.FirstOrDefault()?.AllSongs?.Take(5).ToList();
            // Flattens every category into one list; Distinct drops songs that compare equal, so a
            // song listed in two playlists appears once.
            var all = Songs?.SelectMany(x => x.AllSongs).Distinct().ToList();
            await NavigateAsync("SearchSongsPage", 
                new NavigationParameters 
                { 
                    { "SuggestionSongsParam", songs },
                    { "AllSongsParam", all }
                });
        }));

        public BrowseSongsViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
            IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IMainThreadService mainThreadService,
            IWebRequestManager webRequestManager, INewSongsNotificationFetcher newSongsNotificationFetcher, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService,
                behaviorTracker, authManager, mobileStorageFactory, currentInstrumentHelper, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _webRequestManager = webRequestManager;
            _newSongsNotificationFetcher = newSongsNotificationFetcher;
        }

        protected override Task TabInternalInitializeAsync(INavigationParameters parameters)
        {
            return LoadAllPlaylistGroupsAsync();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the fetcher's notifications are hidden whenever this
            // tab is shown.
            _newSongsNotificationFetcher.HideNotifications();
        }

        private async Task LoadAllPlaylistGroupsAsync()
        {
            // After a successful load, later initializations return at once and keep the current
            // Songs; after a failure the flag is false, so the next initialization fetches again.
            if(_dataLoaded)
            {
                return;
            }

            try
            {
                NotifyBusyStart(showActivityIndicator: true);

                var songs = new List<SongWithCategory>();

                // Keeps only groups passing IsGeneralTrackGroupFromWebValid and drops playlists
                // whose Groups are null or end up empty: playlists A with 2 valid groups, B with
                // none and C with 1 leave A and C.
                var groups = (await GetPlaylistGeneralTracks().ConfigureAwait(false)).
                    Select(p => new { Playlist = p, Groups = p.Groups?.Where(GeneralTrackModel.IsGeneralTrackGroupFromWebValid).ToList() }).
                    Where(x => x.Groups != null && x.Groups.Count > 0).
                    ToList();

                if (groups != null && groups.Count > 0)
                {
                    // The index counts the filtered list, so the last argument is true only for
                    // the first kept playlist: in the A, B, C example A gets true and C false.
                    songs.AddRange(groups.Select((playlistsWithTrack, i) => new SongWithCategory(playlistsWithTrack.Playlist.Id, playlistsWithTrack.Playlist.LocalizedName, playlistsWithTrack.Groups, CurrentInstrument.Id, i == 0)));
                }

                // A new collection replaces the old one instead of being filled in place; an empty
                // result still gives an empty collection, not null.
                Songs = new ObservableCollection<SongWithCategory>(songs);

                _dataLoaded = true;
            }
            catch (Exception ex)
            {
                HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "ViewModel BrowseSongsViewModel", ex);
                // Leaves IsError true so the next initialization retries the fetch.
                _dataLoaded = false;
            }
            finally
            {
                // Runs on success and failure alike, balancing the NotifyBusyStart at the top of
                // the try.
                NotifyBusyEnd();
            }
        }

        private async Task<IReadOnlyList<ClientGeneralTrackGroupPlaylist>> GetPlaylistGeneralTracks()
        {
            // The caller already brackets this fetch with NotifyBusyStart and NotifyBusyEnd, so
            // the chain calls RemoveDefaultBusyHandling; if the returned Value is null, the
            // caller's Select throws and the load ends in its catch block.
            return (await _webRequestManager.FetchCached(this, (client, cancellationToken) => client.GetAllPlaylistsWithGeneralTrackGroupsAsync(cancellationToken), nameof(BrowseSongsViewModel), nameof(GetPlaylistGeneralTracks))
                .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong executing GetPlaylistGeneralTracks")
                .RemoveDefaultBusyHandling()
                .FetchAsync().ConfigureAwait(false)).Value;
        }
    }
}
