/*
 * Adds and removes one favorite track group for the user on the server and answers whether a given
 * group is a favorite. Reads go through the web request manager's cache under the key pair of this
 * class name and GetFavoritesSongsAsync. After an add or remove request is awaited, that cache
 * entry is cleared, FavoritesUpdatedEvent is published and a toast is shown, so listeners that
 * reload fetch the server's list again. One busy flag, shared by add and remove, lets only one
 * write run at a time per instance.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.WebRequestManagement.Api;
using Welrito.Mobile.PubSubEventManagement;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.Helper;

namespace Welrito.Mobile.Favorites
{
    public class FavoritesGroupManager : IFavoritesGroupManager
    {
        #region fields

        private readonly IWebRequestManager _webRequestManager;
        private readonly IPubSubEventManager _pubSubEventManager;
        private readonly IToastMessenger _toastMessenger;

        /// <summary>
        /// Set for the whole of an add or remove. A call of either kind that arrives while it is
        /// set returns at once, with no request, cache clear, event or toast.
        /// </summary>
        private bool _isFetchingRestData;

        #endregion

        #region constructors and destructors

        public FavoritesGroupManager(IWebRequestManager webRequestManager, IPubSubEventManager pubSubEventManager, IToastMessenger toastMessenger)
        {
            _webRequestManager = webRequestManager;
            _pubSubEventManager = pubSubEventManager;
            _toastMessenger = toastMessenger;
        }

        #endregion

        #region methods

        public async Task AddFavoriteSongAsync(Guid generalTrackGroupId, IHasUiHandlers hasUiHandlers)
        {
            if (_isFetchingRestData)
            {
                return;
            }

            try
            {
                _isFetchingRestData = true;

                // The write bypasses the cache and takes no cancellation token. Failures go to the
                // default handlers with the localized message key and a text naming the group id.
                await _webRequestManager.FetchUncachedWithoutCancellation(c => c.AssignFavoriteGeneralTrackGroupToUserAsync(generalTrackGroupId))
                                        .WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage", $"Something went wrong adding favorite song with id ({generalTrackGroupId})")
                                        .RemoveDefaultBusyHandling()
                                        .FetchAsync()
                                        .ConfigureAwait(false);

                // Cleared before the event is published, so a listener that reloads on
                // FavoritesUpdatedEvent reads the server's list rather than the stale cached one.
                await ClearCacheAsync().ConfigureAwait(false);

                _pubSubEventManager.PublishEvent<FavoritesUpdatedEvent>();
                _toastMessenger.ShortAlert(ResxHelper.Localize("MainPageAddedSongsAsFavoritesMessage"));
            }
            finally
            {
                // Reset in finally so that an exception from the request or the cache clear does
                // not leave every later add or remove being dropped.
                _isFetchingRestData = false;
            }
        }

        public async Task RemoveFavoriteSongAsync(Guid generalTrackGroupId, IHasUiHandlers hasUiHandlers)
        {
            if (_isFetchingRestData)
            {
                return;
            }

            try
            {
                _isFetchingRestData = true;

                // Mirrors AddFavoriteSongAsync with the remove call and message. It shares the
                // same busy flag, so a remove that arrives during an add is dropped.
                await _webRequestManager.FetchUncachedWithoutCancellation(c => c.RemoveFavoriteGeneralTrackGroupFromUserAsync(generalTrackGroupId))
                                        .WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage", $"Something went wrong removing favorite song with id ({generalTrackGroupId})")
                                        .RemoveDefaultBusyHandling()
                                        .FetchAsync()
                                        .ConfigureAwait(false);

                await ClearCacheAsync().ConfigureAwait(false);

                _pubSubEventManager.PublishEvent<FavoritesUpdatedEvent>();
                _toastMessenger.ShortAlert(ResxHelper.Localize("MainPageRemovedSongsAsFavoritesMessage"));
            }
            finally
            {
                _isFetchingRestData = false;
            }
        }

        public async Task<bool> IsSongFavoriteAsync(Guid generalTrackGroupId, IHasUiHandlers hasUiHandlers)
        {
            // Checks against the cached list, so no request is made until an add or remove clears
            // the entry. An empty or missing list gives false.
            return (await GetFavoritesSongsAsync(hasUiHandlers).ConfigureAwait(false)).Any(f => f.Id == generalTrackGroupId);
        }

        public async Task<IReadOnlyList<ClientGeneralTrackGroup>> GetFavoritesSongsAsync(IHasUiHandlers hasUiHandlers)
        {
            // This key pair must match the one in ClearCacheAsync exactly, or adds and removes
            // would leave this cached list stale.
            var favorites = await _webRequestManager.FetchCached(hasUiHandlers, (client, cancellationToken) => client.GetMyFavoriteGeneralTrackGroupsAsync(cancellationToken), nameof(FavoritesGroupManager), nameof(GetFavoritesSongsAsync))
                                                    .WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage", $"Something went wrong executing GetFavoritesGroupSongsAsync")
                                                    .RemoveDefaultBusyHandling()
                                                    .FetchAsync();

            // A null Value comes back as an empty list, so callers can enumerate the result
            // without a null check.
            return favorites.Value ?? new List<ClientGeneralTrackGroup>();
        }

        private Task ClearCacheAsync()
        {
            return _webRequestManager.ClearCacheAsync(nameof(FavoritesGroupManager), nameof(GetFavoritesSongsAsync));
        }

        #endregion
    }
}
