/*
 * View model for a page that lists a playlist's tracks and marks which of them have
 * accomplishments. On the first navigation it reads the playlist from the navigation parameters.
 * If a preloaded track list was passed, it shows that list directly. Otherwise it fetches the
 * tracks by the playlist's internal name through a cached request and then fetches the
 * accomplishment ids in a second, uncached request. Later navigations only reload accomplishments,
 * while a change in subscription state or the refresh command rebuilds the whole list.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels._Helper.SongNavigator;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.WebRequestManagement.Api;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs
{
    public class PlaylistDetailsPageViewModel : PrismInstrumentRequiredBaseViewModel, INavigatedAware
    {
        public const string PlaylistModelNavigationParamName = "GenreModelNavigationParamName";
        public const string PlaylistWithSongsModelNavigationParamName = "PlaylistWithSongsModelNavigationParamName";

        private readonly IWebRequestManager _webRequestManager;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        private readonly ISongNavigator _songNavigator;
        private PlaylistModel _playlistModel;
        private PlaylistWithGeneralTracksModel _playlistWebSongsModel;
        /// <summary>
        /// Premium state passed into each entry built from web data. It is set during
        /// initialization and updated by the subscription event, and it is not used for preloaded
        /// songs.
        /// </summary>
        private bool _isUserPremium;

        private ObservableCollection<GeneralTrackEntryModel> _songs;

        public ObservableCollection<GeneralTrackEntryModel> Songs
        {
            get => _songs;
            set => SetProperty(ref _songs, value);
        }

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        /// <summary>
        /// Stays true until a first load has run, so if the parameters were missing, the next
        /// navigation to this page tries to read them again.
        /// </summary>
        private bool _isFirstPageLoad = true;
        private ICommand _itemTappedCommand;

        /// <summary>
        /// Created once on first access. A tapped entry is passed to the song navigator, with this
        /// view model as context.
        /// </summary>
        public ICommand ItemTappedCommand =>
            _itemTappedCommand ??= new BusinessAwareDelegateCommand<GeneralTrackEntryModel>(this, GetCommandName(),
                generalTrackEntryModel => _songNavigator.NavigateToTrackDetailPageAsync(generalTrackEntryModel, this));

        private ICommand _refreshCommand;

        public ICommand RefreshCommand
        {
            // Passes isRefreshRequested true, so the pull-to-refresh indicator is shown instead of
            // the busy overlay. ObservesProperty re-evaluates CanExecute whenever IsRefreshing or
            // IsBusy changes, which blocks a second refresh while one is running.
            get { return _refreshCommand ??= new TrackableDelegateCommand(this, GetCommandName(), () => LoadSongsAsync(true, true), () => !IsRefreshing && !IsBusy)
                .ObservesProperty(() => IsRefreshing)
                .ObservesProperty(() => IsBusy); }
        }

        /// <summary>
        /// Requires a <see cref="PlaylistModel"/> or a <see cref="PlaylistWithGeneralTracksModel"/> in the navigation parameters
        /// </summary>
        public PlaylistDetailsPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IWebRequestManager webRequestManager,
            IAuthManager authManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            ISubscriptionsStateManager subscriptionsStateManager,
            ISongNavigator songNavigator,
            IMobileStorageFactory mobileStorageFactory,
            IEventAggregator eventAggregator) :
            base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, currentInstrumentHelper, mobileStorageFactory)
        {
            _webRequestManager = webRequestManager;
            _subscriptionsStateManager = subscriptionsStateManager;
            _songNavigator = songNavigator;
            eventAggregator.GetEvent<SubscriptionStateChangedEvent>().Subscribe(isUserPremium =>
            {
                // Ignores events that repeat the known state. A real change forces a reload
                // because each entry stores the premium flag when it is built. The reload is
                // started without being awaited.
                if (isUserPremium == _isUserPremium)
                    return;

                _isUserPremium = isUserPremium;
                LoadSongsAsync(true, true);
            });
        }

        protected override async Task InternalInitializeAsync(INavigationParameters parameters)
        {
            await base.InternalInitializeAsync(parameters);
            _isUserPremium = await _subscriptionsStateManager.IsUserPremiumAsync(this);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Only the first navigation reads parameters and loads songs; any later navigation to
            // this page only refreshes accomplishment data on the existing entries.
            if (_isFirstPageLoad)
            {
                if (parameters.TryGetValue(PlaylistModelNavigationParamName, out PlaylistModel playlistModel))
                {
                    _playlistModel = playlistModel;
                }

                // Both parameters may be present; LoadSongsAsync then prefers the preloaded songs.
                if (parameters.TryGetValue(PlaylistWithSongsModelNavigationParamName, out PlaylistWithGeneralTracksModel playlistWebSongsModel))
                {
                    _playlistWebSongsModel = playlistWebSongsModel;
                }

                if (_playlistModel == null && _playlistWebSongsModel == null)
                {
                    const string errorMessage = "Song for playlist could not be loaded because playlist is null";
                    Logger.Error(new MessageOnlyException(errorMessage), errorMessage);
                    return;
                }

                // The title comes only from PlaylistModel, so a page opened with just preloaded
                // songs has an empty title.
                Title = _playlistModel?.Title ?? "";

                // isRefreshRequested false selects the busy overlay rather than the refresh
                // spinner for the initial load.
                await LoadSongsAsync(false, true);
                _isFirstPageLoad = false;
                return;
            }

            await LoadAccomplishmentsAsync();
        }

        /// <summary>
        /// Returns a completed task when no playlist is known. With preloaded songs it copies them
        /// without busy handling or an accomplishment fetch, whatever loadAccomplishmentsBlocking
        /// says. Otherwise it runs a cached fetch keyed by class, method and internal name, with
        /// busy state toggled around the request.
        /// </summary>
        private Task LoadSongsAsync(bool isRefreshRequested, bool loadAccomplishmentsBlocking)
        {
            if (_playlistModel == null && _playlistWebSongsModel == null)
                return Task.CompletedTask;

            if (_playlistWebSongsModel != null)
            {
                Songs = new ObservableCollection<GeneralTrackEntryModel>(_playlistWebSongsModel.Songs);
                return Task.CompletedTask;
            }

            var internalName = _playlistModel?.InternalName ?? "";

            return _webRequestManager.FetchCached(this, (client, cancellationToken) => client.GetGeneralTracksByPlaylistNameWithHttpMessagesAsync(internalName, default, cancellationToken), nameof(PlaylistDetailsPageViewModel), nameof(LoadSongsAsync), internalName)
                .WithDefaultFailureHandlers(this, details: "Something went wrong getting general tracks filtered by genre (" + internalName + ")")
                .OnNewDataAsync(async generalTracks =>
                {
                    try
                    {
                        // Invalid tracks are dropped. The Select is deferred, so the entries are
                        // built inside the main-thread call below, using CurrentInstrument.Id and
                        // _isUserPremium as they are at that moment.
                        var generalTrackEntries = generalTracks.Where(GeneralTrackModel.IsGeneralTrackFromWebValid)
                            .Select(generalTrackFromWeb =>
                                new GeneralTrackEntryModel(generalTrackFromWeb, CurrentInstrument.Id, _isUserPremium));

                        // Songs is replaced on the main thread because it is a bound property.
                        // Replacing rather than mutating the collection swaps the whole list in
                        // one notification.
                        await MainThread.InvokeOnMainThreadAsync(() =>
                            Songs = new ObservableCollection<GeneralTrackEntryModel>(generalTrackEntries));

                        // Must run after Songs is assigned, because LoadAccomplishmentsAsync reads
                        // the ids from Songs.
                        if (loadAccomplishmentsBlocking)
                        {
                            await LoadAccomplishmentsAsync();
                        }
                    }
                    catch (Exception e)
                    {
                        // Shows a localized generic message while the details string records which
                        // playlist's result failed.
                        HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "Something went wrong handling result of GetGeneralTracksByPlaylistNameWithHttpMessagesAsync with parameter value " + internalName, e);
                    }
                })
                .OnStartSynchronous(() => HandleBusyIndicator(isRefreshRequested, true))
                .OnFinallySynchronous(() => HandleBusyIndicator(isRefreshRequested, false))
                .FetchAsync();
        }

        /// <summary>
        /// Chooses the indicator by request kind. For example, (true, true) sets IsRefreshing;
        /// (false, true) calls NotifyBusyStart with an indicator; (false, false) calls
        /// NotifyBusyEnd.
        /// </summary>
        private void HandleBusyIndicator(bool isRefreshRequested, bool isBusy)
        {
            if (isRefreshRequested)
            {
                IsRefreshing = isBusy;
                return;
            }

            if (isBusy)
            {
                NotifyBusyStart(withIndicatorIfOnPage: true);
                return;
            }

            NotifyBusyEnd();
        }

        private Task LoadAccomplishmentsAsync()
        {
            // Covers both null and empty Songs: a null Count makes the comparison false, so the
            // method returns without a request.
            if (!(Songs?.Count > 0))
                return Task.CompletedTask;

            // The ids are captured once, so the error message below lists exactly the set that was
            // sent.
            var generalTrackIds = Songs.Select(c => (Guid?)c.Id).ToList();

            return _webRequestManager
                .FetchUncached(this, (client, cancellationToken) => client.GetGeneralTrackIdsWithAccomplishmentsWithHttpMessagesAsync(generalTrackIds, default, cancellationToken))
                .WithDefaultFailureHandlers(this, details: "Something went wrong getting GeneralTrack ids with accomplishment")
                .OnNewDataSynchronous(generalTrackIdWithAccomplishments =>
                {
                    try
                    {
                        // Each returned id is matched by a linear search through Songs; a match
                        // gets its result applied in place, and an id with no matching entry is
                        // only logged.
                        generalTrackIdWithAccomplishments.ForEach(g =>
                        {
                            var generalTrackEntryModel =
                                Songs.FirstOrDefault(c => c.Id == g.GeneralTrackId);

                            if (generalTrackEntryModel != null)
                            {
                                generalTrackEntryModel.SetResult(g);
                            }
                            else
                            {
                                var message = $"No general track found with id ({g.GeneralTrackId}) although there's an accomplishment for it. Was looking for accomplishment for generalTracks with ids: {string.Join(",", generalTrackIds)}";
                                Logger.Error(new MessageOnlyException(message), message);
                            }
                        });
                    }
                    catch (Exception e)
                    {
                        HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "Something went wrong handling result of GetGeneralTrackIdsWithAccomplishmentsWithHttpMessagesAsync", e);
                    }
                })
                .RemoveDefaultBusyHandling()
                .FetchAsync();
        }
    }

}
