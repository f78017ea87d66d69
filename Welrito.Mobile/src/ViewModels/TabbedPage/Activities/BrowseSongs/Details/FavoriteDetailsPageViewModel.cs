/*
 * Loads the user's favorite songs through the favorites group manager, wraps each one in a
 * SongGroupModel and sorts the results by localized name. On initialization it sets the localized
 * title and hands the list to the base class. Each later navigation to the page reloads the list
 * and replaces AllSongs, and it runs ResetSongsCommand when the number of entries has changed.
 * Every model from one instance carries the instrument id cached at construction and one shared
 * favorites id.
 */
using System;
using Welrito.Mobile.Resources;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using NLog;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Favorites;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs.Details;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs.Details
{
    public class FavoriteDetailsPageViewModel : PlaylistDetailsViewModelBase
    {
        private readonly IFavoritesGroupManager _favoritesGroupManager;
        private readonly Guid _currentInstrumentId;
        private readonly Guid _favoritesId;

        public FavoriteDetailsPageViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
            IFavoritesGroupManager favoritesGroupManager,
            ICurrentInstrumentHelper currentInstrumentHelper,
            IEnvironmentProvider environmentProvider) : base(navigationService, pageDialogService, deviceService,
            behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _favoritesGroupManager = favoritesGroupManager;
            // The instrument is read once here, so every later refresh on this instance tags its
            // models with this id.
            _currentInstrumentId = currentInstrumentHelper.GetCurrentCachedInstrument().Id;
            // A new Guid is made for each view model instance, and every model this instance
            // builds shares it.
            _favoritesId = Guid.NewGuid();
        }

        protected override Task<IReadOnlyList<SongGroupModel>> SafeInitializeAsync(INavigationParameters navigationParameters)
        {
            Title = ResxHelper.Localize(nameof(AppResources.SongCollectionFavoritesTitle));
            return RefreshFavoritesTrackAsync();
        }

        /// <summary>
        /// This runs as async void, so the caller doesn't wait for the reload to finish.
        /// </summary>
        protected override async void SafeOnNavigatedTo(INavigationParameters parameters)
        {
            var previousSongsCount = AllSongs?.Count ?? 0;

            var song = await RefreshFavoritesTrackAsync().ConfigureAwait(true);
            AllSongs = song;
            var newSongsCount = AllSongs?.Count ?? 0;

            // Only the counts are compared, so if one favorite is removed and another added, the
            // songs are not reset.
            if (previousSongsCount != newSongsCount && ResetSongsCommand != null)
            {
                ResetSongsCommand.Execute(null);
            }
        }

        private async Task<IReadOnlyList<SongGroupModel>> RefreshFavoritesTrackAsync()
        {
            var result = await _favoritesGroupManager.GetFavoritesSongsAsync(this).ConfigureAwait(false);
            // An empty favorites result gives null, not an empty list, and the counting code above
            // treats that as 0.
            if (result == null || result.Count <= 0) return null;

            return result
                .Select(t => new SongGroupModel(needLeftMargin: false, isSeeAll: false, t, _currentInstrumentId, _favoritesId))
                .OrderBy(t => t.LocalizedName).ToList();
        }
    }
}
