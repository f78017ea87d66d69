/*
 * Turns the base song list's favourite toggle into a remove-only action. Reading
 * UpdateFavoritesTrackCommand builds the command the first time. Each run passes the tapped entry
 * to an async handler, and the handler does three things in order. It asks the favourites manager
 * whether the entry's GeneralTrack.Id is still a favourite. If so, it removes it. It then calls
 * ResetSong. The favourites manager kept here is the same instance that is handed to the base
 * constructor.
 */
using System;
using Welrito.Common;
using Welrito.Mobile.CanvasComponents;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.AudioPlayerLifecycle;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.LearnPath.Exercises;
using Welrito.Mobile.ViewModels._Helper.SongNavigator;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Favorites;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.Helper.Songs
{
    /// <summary>
    /// A song list of the user's favourites, in which the favourite toggle can only remove songs.
    /// </summary>
    public class SongCollectionFavoritesViewModel : SongCollectionViewModel
    {
        /// <summary>
        /// Used only for the check and the removal in UpdateFavoritesTrackAsync. The base class
        /// receives the same instance through its constructor.
        /// </summary>
        private readonly IFavoritesManager _favoritesManager;

        private ICommand _updateFavoritesTrackCommand;
        public override ICommand UpdateFavoritesTrackCommand
        {
            get
            {
                // The ?? assignment creates the command on first access and returns that same
                // instance every time after. Each execution receives the tapped entry as its
                // command parameter.
                return _updateFavoritesTrackCommand
                       ?? (_updateFavoritesTrackCommand = new TrackableDelegateCommand<ActivitiesEntryBaseModel>(this, GetCommandName(), (generalTrackEntryModel) =>
                       {
                           // UpdateFavoritesTrackAsync is async void and isn't awaited. The
                           // command therefore returns as soon as the handler reaches its first
                           // await, before the check and the removal have finished.
                           UpdateFavoritesTrackAsync(generalTrackEntryModel);
                       }));
            }
        }

        /// <summary>
        /// Every dependency is forwarded unchanged to the base class. Only favoritesManager is also
        /// stored here.
        /// </summary>
        public SongCollectionFavoritesViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager 
            , IMobileStorageFactory mobileStorageFactory
            , ISongNavigator songNavigator
            , IAudioPlaybackLivecycleManager audioPlaybackLivecycleManager
            , IWebRequestManager webRequestManager
            , ISubscriptionsStateManager subscriptionsStateManager
            , ICurrentInstrumentHelper currentInstrumentHelper
            , IFavoritesManager favoritesManager
            , IMainThreadService mainThreadService
            , IEnvironmentProvider environmentProvider
            )
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, songNavigator, audioPlaybackLivecycleManager, webRequestManager, subscriptionsStateManager, currentInstrumentHelper, favoritesManager, mainThreadService, environmentProvider)
        {
            _favoritesManager = favoritesManager;
        }

        private async void UpdateFavoritesTrackAsync(ActivitiesEntryBaseModel currentActiveSongInfo)
        {
            // Only OperationCanceledException is caught and ignored. If the check is cancelled,
            // nothing changes. If the removal is cancelled, ResetSong isn't reached.
            try
            {
                // The current state is read first, so a song that is no longer a favourite is left
                // alone. This command never adds a favourite.
                bool isSongFavorite = await _favoritesManager.IsSongFavoriteAsync(currentActiveSongInfo.GeneralTrack.Id, this);
                if (isSongFavorite)
                {
                    await _favoritesManager.RemoveFavoriteSongAsync(currentActiveSongInfo.GeneralTrack.Id, this);
                    // The active song is reset only after a removal actually happened.
                    ResetSong();
                }
            }
            catch (OperationCanceledException)
            {
            }
        }
    }
}
