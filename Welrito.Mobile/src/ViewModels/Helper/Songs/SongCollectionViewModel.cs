/*
 * View model for song lists that turns item taps, play, stop, favorite and see-all gestures into
 * navigation, audio previews and favorite updates. A tapped item is either already an entry model
 * or a search result; a search result becomes a GeneralTrackEntryModel by fetching the track from
 * the web and combining it with the cached instrument and the premium state. Previews go through
 * the audio lifecycle manager, and the single _activeSongInfo field lets ResetSong stop the
 * current preview and clear its listen flag. Leaving the page or the app going to sleep calls
 * ResetSong. Toggling a favorite flips the flag at once and then re-reads the stored state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.AppModel;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.AudioPlayerLifecycle;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Favorites;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Interfaces.UI;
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

namespace Welrito.Mobile.ViewModels.Helper.Songs
{
    public class SongCollectionViewModel : PrismViewModelBase, IPageLifecycleAware, IApplicationLifecycleAware
    {
        private readonly ISongNavigator _songNavigator;
        private readonly IAudioPlaybackLivecycleManager _audioPlaybackLivecycleManager;
        private readonly IWebRequestManager _webRequestManager;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;
        private readonly IFavoritesManager _favoritesManager;
        /// <summary>
        /// The entry whose preview was started most recently. It stays set after stopping so
        /// ResetSong can clear its listen flag, and it is never reset to null.
        /// </summary>
        private IHasSongInfo? _activeSongInfo;

        public SongCollectionViewModel(INavigationService navigationService,
                       IPageDialogService pageDialogService,
                       IDeviceService deviceService,
                       IBehaviorTracker behaviorTracker,
                       IAuthManager authManager,
                       IMobileStorageFactory mobileStorageFactory,
                       ISongNavigator songNavigator,
                       IAudioPlaybackLivecycleManager audioPlaybackLivecycleManager,
                       IWebRequestManager webRequestManager,
                       ISubscriptionsStateManager subscriptionsStateManager,
                       ICurrentInstrumentHelper currentInstrumentHelper,
                       IFavoritesManager favoritesManager,
                       IMainThreadService mainThreadService,
                       IEnvironmentProvider environmentProvider) :
            base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _songNavigator = songNavigator;
            _audioPlaybackLivecycleManager = audioPlaybackLivecycleManager;
            _webRequestManager = webRequestManager;
            _subscriptionsStateManager = subscriptionsStateManager;
            _currentInstrumentHelper = currentInstrumentHelper;
            _favoritesManager = favoritesManager;
        }

        /// <summary>
        /// Each command is created on first access and the same instance is reused afterwards.
        /// </summary>
        private ICommand? _itemTappedCommand;

        public ICommand ItemTappedCommand => _itemTappedCommand ?? (_itemTappedCommand = new BusinessAwareDelegateCommand<IHasSongInfo>(this, GetCommandName(nameof(ItemTappedCommand)), async hasSongInfo =>
        {
            // Entry models are used as they are. Search results need a web fetch and resolve to
            // null when the track or its fetch is missing. Any other parameter type throws.
            var activitiesModel = hasSongInfo switch
            {
                ActivitiesEntryBaseModel activitiesEntryBaseModel => activitiesEntryBaseModel,
                GeneralTrackSearchResultModel searchResult => await GetGeneralTrackModelForSearchResultAsync(searchResult),
                _ => throw new Exception("no IHasSongInfo was given to SongCollectionViewModel.ItemTappedCommand")
            };

            // SongNavigator picks the track detail page or the subscription page from the entry's
            // IsUserAllowedToPlaySong flag.
            await _songNavigator.NavigateToTrackDetailPageAsync(activitiesModel, this);
        }));

        private ICommand? _playSongTrackCommand;

        public ICommand PlaySongTrackCommand => _playSongTrackCommand ??
                                                (_playSongTrackCommand =
                                                    new TrackableDelegateCommand<ActivitiesEntryBaseModel>(this,
                                                        GetCommandName(nameof(PlaySongTrackCommand)),
                                                        async generalTrackEntryModel =>
                                                        {
                                                            await PlaySongTrackAsync(generalTrackEntryModel);
                                                        }));

        private ICommand? _stopSongTrackCommand;

        public ICommand StopSongTrackCommand => _stopSongTrackCommand ??
                                                (_stopSongTrackCommand =
                                                    new TrackableDelegateCommand<ActivitiesEntryBaseModel>(this,
                                                        GetCommandName(nameof(StopSongTrackCommand)),
                                                        generalTrackEntryModel => StopSongTrack()));

        private ICommand? _updateFavoritesTrackCommand;

        /// <summary>
        /// Virtual, so derived view models can supply their own favorite command.
        /// </summary>
        public virtual ICommand UpdateFavoritesTrackCommand => _updateFavoritesTrackCommand ??
                                                       (_updateFavoritesTrackCommand =
                                                           new TrackableDelegateCommand<ActivitiesEntryBaseModel>(
                                                               this,
                                                               GetCommandName(nameof(UpdateFavoritesTrackCommand)),
                                                               async generalTrackEntryModel =>
                                                               {
                                                                   await UpdateFavoritesTrackAsync(
                                                                       generalTrackEntryModel);
                                                               }));
        
        private ICommand? _seeAllSongsCommand;

        public ICommand SeeAllSongsCommand => _seeAllSongsCommand ??
                                                       (_seeAllSongsCommand =
                                                           new BusinessAwareDelegateCommand<PlaylistWithGeneralTracksModel>(
                                                               this,
                                                               GetCommandName(nameof(SeeAllSongsCommand)), playlistWithGeneralTracksModel =>
                                                               {
                                                                   // The playlist is passed as a navigation parameter
                                                                   // keyed by this string, so the receiving page has to
                                                                   // look it up by the same key.
                                                                   var navParams = new NavigationParameters
                                                                   {
                                                                       {"PlaylistWithSongsModelNavigationParamName",
                                                                           playlistWithGeneralTracksModel}
                                                                   };

                                                                   // The navigation task is not awaited, so the command
                                                                   // delegate returns before navigation finishes.
                                                                   NavigateAsync("PlaylistDetailsPage",
                                                                       navParams);
                                                               }));

        public void OnAppearing()
        {
        }

        /// <summary>
        /// Stops the preview when the page goes away, so audio does not keep playing on other
        /// pages.
        /// </summary>
        public void OnDisappearing()
        {
            ResetSong();
        }

        public void OnResume()
        {
        }

        /// <summary>
        /// Going to the background also stops the preview; OnResume does not restart it.
        /// </summary>
        public void OnSleep()
        {
            ResetSong();
        }

        /// <summary>
        /// Returns null for a null result or a failed fetch, and logs the failure. It throws when
        /// no instrument is cached, because the entry model needs the instrument id.
        /// </summary>
        private async Task<GeneralTrackEntryModel?> GetGeneralTrackModelForSearchResultAsync(GeneralTrackSearchResultModel searchResult)
        {
            if (searchResult == null)
            {
                return null;
            }

            var generalTrackFromWeb = await GetGeneralTrackFromWebByIdAsync(searchResult.GeneralTrackId);
            if (generalTrackFromWeb == null)
            {
                var errorMessage = $"Opening GeneralTrackSearchResult failed. GeneralTrackId: {searchResult.GeneralTrackId}";
                Logger.Error(new InvalidOperationException(errorMessage), errorMessage);
                return null;
            }

            var currentInstrument = _currentInstrumentHelper.GetCurrentCachedInstrument();
            if (currentInstrument == null)
            {
                throw new Exception("instrument has to be selected before the use of SongCollection (but was not)");
            }

            var isUserPremium = await _subscriptionsStateManager.IsUserPremiumAsync(this);
            // The instrument id and the premium flag are fixed in the entry at creation time, so a
            // later subscription change is not reflected in this entry.
            return new GeneralTrackEntryModel(generalTrackFromWeb, currentInstrument.Id, isUserPremium);
        }

        private Task<ClientGeneralTrack?> GetGeneralTrackFromWebByIdAsync(Guid generalTrackId)
        {
            // The class name, method name and track id are passed to FetchCached as key parts.
            // Failures use the default handlers with the generic error message, and busy
            // indication is turned off for this request.
            var generalTrackWebRequestTask = _webRequestManager
                                             .FetchCached(this, (client, cancellationToken) => client.GetGeneralTrackByIdAsync(generalTrackId, cancellationToken), nameof(SongCollectionViewModel), nameof(GetGeneralTrackFromWebByIdAsync), generalTrackId)
                                             .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", $"Something went wrong getting general track from web by id ({generalTrackId})")
                                             .RemoveDefaultBusyHandling();

            return generalTrackWebRequestTask.FetchAndGetAsync();
        }

        private async Task PlaySongTrackAsync(ActivitiesEntryBaseModel currentActiveSongInfo)
        {
            try
            {
                // Stops any earlier preview first, so only one entry is in listen mode at a time.
                ResetSong();
                _activeSongInfo = currentActiveSongInfo;

                // Refreshes the favorite state before playback, so the entry's favorite icon
                // matches storage while it plays.
                currentActiveSongInfo.IsSongFavorite = await _favoritesManager.IsSongFavoriteAsync(currentActiveSongInfo.GeneralTrack.Id, this);

                // The downloading flag stays on until PlayAsync invokes the callback, which
                // switches the entry from downloading to listen mode.
                currentActiveSongInfo.IsDownloadingAudio = true;
                // The solo and backing track URLs are both handed to the lifecycle manager, and
                // whatever span the returned task covers, the finally block clears both flags when
                // it ends.
                await _audioPlaybackLivecycleManager.PlayAsync(currentActiveSongInfo.GeneralTrack.SoloTrackUrl, currentActiveSongInfo.GeneralTrack.BackingTrackUrl, () =>
                {
                    currentActiveSongInfo.IsDownloadingAudio = false;
                    currentActiveSongInfo.ListenModeIsActive = true;
                });
            }
            catch (OperationCanceledException)
            {
                // ignored
            }
            finally
            {
                // Runs after normal completion, cancellation and failure alike. Exceptions other
                // than OperationCanceledException still reach the command after the flags are
                // reset.
                currentActiveSongInfo.ListenModeIsActive = false;
                currentActiveSongInfo.IsDownloadingAudio = false;
            }
        }

        private void StopSongTrack()
        {
            ResetSong();
        }

        /// <summary>
        /// Works when nothing has played yet: StopPlayback is still called, and the null check
        /// skips the flag update. It is protected, so derived view models can call it.
        /// </summary>
        protected void ResetSong()
        {
            _audioPlaybackLivecycleManager.StopPlayback();
            if (_activeSongInfo != null)
            {
                _activeSongInfo.ListenModeIsActive = false;
            }
        }

        private async Task UpdateFavoritesTrackAsync(ActivitiesEntryBaseModel currentActiveSongInfo)
        {
            try
            {
                // Marks the entry as busy for the whole add or remove and re-read sequence.
                currentActiveSongInfo.IsUpdatingAsFavorite = true;
                var isCurrentlyFavorite = currentActiveSongInfo.IsSongFavorite;
                // Flips the flag before the call so the UI reacts immediately. For example, false
                // becomes true, AddFavoriteSongAsync runs, and then the stored state is read back.
                currentActiveSongInfo.IsSongFavorite = !isCurrentlyFavorite;

                if (!isCurrentlyFavorite)
                {
                    await _favoritesManager.AddFavoriteSongAsync(currentActiveSongInfo.GeneralTrack.Id, this);
                }
                else
                {
                    await _favoritesManager.RemoveFavoriteSongAsync(currentActiveSongInfo.GeneralTrack.Id, this);
                }

                // Reading the stored state after the change overwrites the flipped value with
                // whatever the favorites manager actually holds.
                currentActiveSongInfo.IsSongFavorite = await _favoritesManager.IsSongFavoriteAsync(currentActiveSongInfo.GeneralTrack.Id, this);
            }
            catch (OperationCanceledException)
            {
                // ignored
            }
            finally
            {
                // Cleared on every exit path, including cancellation and failure.
                currentActiveSongInfo.IsUpdatingAsFavorite = false;
            }
        }
    }
}
