/*
 * Manages the user's favorite tracks: it adds and removes one on the server, reads the favorites
 * list, and checks whether one track is in it. Reads are cached by the web request manager under a
 * cache key plus GetFavoritesSongsAsync, and each distinct limit gets its own key. Every limited
 * key built so far is kept in a set, so add and remove can clear the unlimited list and all
 * limited lists before publishing FavoritesUpdatedEvent and showing a toast. A busy flag shared by
 * add and remove drops a second write that arrives while one is running.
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
    public class FavoritesManager : IFavoritesManager
    {
        #region fields

        private readonly IWebRequestManager _webRequestManager;
        private readonly IPubSubEventManager _pubSubEventManager;
        private readonly IToastMessenger _toastMessenger;

        /// <summary>
        /// True while an add or remove runs. Either method returns immediately, with no request,
        /// event or toast, when it finds this set.
        /// </summary>
        private bool _isFetchingRestData;

        private string _additionalCacheKey;

        /// <summary>
        /// Keys of every limited list fetched so far, so that each one is cleared on add or remove.
        /// </summary>
        private readonly HashSet<string> _additionalCacheKeys = new HashSet<string>();

        #endregion

        #region constructors and destructors

        public FavoritesManager(IWebRequestManager webRequestManager, IPubSubEventManager pubSubEventManager, IToastMessenger toastMessenger)
        {
            _webRequestManager = webRequestManager;
            _pubSubEventManager = pubSubEventManager;
            _toastMessenger = toastMessenger;
        }

        #endregion

        #region methods

        public async Task AddFavoriteSongAsync(Guid generalTrackId, IHasUiHandlers hasUiHandlers)
        {
            if (_isFetchingRestData)
            {
                return;
            }

            try
            {
                _isFetchingRestData = true;

                // The write bypasses the cache and takes no cancellation token. Its failures go to
                // the default handlers with the shared localized message key and a text naming the
                // track id.
                await _webRequestManager.FetchUncachedWithoutCancellation(c => c.AssignFavoriteSongToUserAsync(generalTrackId))
                                        .WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage", $"Something went wrong adding favorite song with id ({generalTrackId})")
                                        .RemoveDefaultBusyHandling()
                                        .FetchAsync()
                                        .ConfigureAwait(false);

                // The unlimited list and every limited list are cleared before the event
                // is published, so listeners that reload on it see the change.
                await _webRequestManager.ClearCacheAsync(nameof(FavoritesManager), nameof(GetFavoritesSongsAsync)).ConfigureAwait(false);

                // ToList copies the keys first. The await inside the loop lets a
                // GetFavoritesSongsAsync call add a key to the set, and changing a HashSet while
                // it is being enumerated throws.
                foreach (var additionalCacheKey in _additionalCacheKeys.ToList())
                {
                    await _webRequestManager.ClearCacheAsync(additionalCacheKey, nameof(GetFavoritesSongsAsync)).ConfigureAwait(false);
                }

                _pubSubEventManager.PublishEvent<FavoritesUpdatedEvent>();
                _toastMessenger.ShortAlert(ResxHelper.Localize("MainPageAddedSongsAsFavoritesMessage"));
            }
            finally
            {
                // Reset in finally so that a failed request or cache clear does not leave both add
                // and remove blocked for the life of the instance.
                _isFetchingRestData = false;
            }
        }

        public async Task RemoveFavoriteSongAsync(Guid generalTrackId, IHasUiHandlers hasUiHandlers)
        {
            if (_isFetchingRestData)
            {
                return;
            }

            try
            {
                _isFetchingRestData = true;

                // Same sequence as AddFavoriteSongAsync with the remove call and message. It
                // shares the same busy flag and the same clearing of the unlimited and limited
                // lists.
                await _webRequestManager.FetchUncachedWithoutCancellation(c => c.RemoveFavoriteSongFromUserAsync(generalTrackId))
                                        .WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage", $"Something went wrong removing favorite song with id ({generalTrackId})")
                                        .RemoveDefaultBusyHandling()
                                        .FetchAsync()
                                        .ConfigureAwait(false);

                await _webRequestManager.ClearCacheAsync(nameof(FavoritesManager), nameof(GetFavoritesSongsAsync)).ConfigureAwait(false);

                foreach (var additionalCacheKey in _additionalCacheKeys.ToList())
                {
                    await _webRequestManager.ClearCacheAsync(additionalCacheKey, nameof(GetFavoritesSongsAsync)).ConfigureAwait(false);
                }

                _pubSubEventManager.PublishEvent<FavoritesUpdatedEvent>();
                _toastMessenger.ShortAlert(ResxHelper.Localize("MainPageRemovedSongsAsFavoritesMessage"));
            }
            finally
            {
                _isFetchingRestData = false;
            }
        }

        public async Task<bool> IsSongFavoriteAsync(Guid generalTrackId, IHasUiHandlers hasUiHandlers)
        {
            // Uses the list fetched without a limit. The answer comes from the cache until the
            // next add or remove clears it.
            return (await GetFavoritesSongsAsync(hasUiHandlers).ConfigureAwait(false)).Any(f => f.Id == generalTrackId);
        }

        public async Task<IReadOnlyList<ClientGeneralTrack>> GetFavoritesSongsAsync(IHasUiHandlers hasUiHandlers, int? limit = null)
        {
            // For example, a null limit reads and caches under "FavoritesManager", while a limit
            // of 10 uses "FavoritesManager10". That key is also recorded in the set so later
            // writes clear it, and adding an already recorded key leaves the set unchanged.
            var cacheKey = nameof(FavoritesManager);

            if (limit != null)
            {
                cacheKey = nameof(FavoritesManager) + limit.ToString();
                _additionalCacheKey = cacheKey;
                _additionalCacheKeys.Add(cacheKey);
            }

            // The limit is passed to the server call as well, so each cached entry holds the list
            // fetched with its own limit.
            var favorites = await _webRequestManager.FetchCached(hasUiHandlers, (client, cancellationToken) => client.GetMyFavoriteSongsAsync(limit, cancellationToken), cacheKey, nameof(GetFavoritesSongsAsync))
                                                    .WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage", $"Something went wrong executing GetMyFavoriteSongsAsync")
                                                    .RemoveDefaultBusyHandling()
                                                    .FetchAsync();

            // A missing Value becomes an empty list, so IsSongFavoriteAsync then answers false.
            return favorites.Value ?? new List<ClientGeneralTrack>();
        }

        #endregion
    }
}
