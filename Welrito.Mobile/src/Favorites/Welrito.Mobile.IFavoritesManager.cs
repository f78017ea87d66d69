/*
 * Contract for adding, removing, checking and listing favorite songs keyed by general track id,
 * with an IHasUiHandlers passed to each call.
 */
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.RestClient.Proxy.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrito.Mobile.Favorites
{
    public interface IFavoritesManager
    {
        Task AddFavoriteSongAsync(Guid generalTrackId, IHasUiHandlers hasUiHandlers);
        Task RemoveFavoriteSongAsync(Guid generalTrackId, IHasUiHandlers hasUiHandlers);

        Task<bool> IsSongFavoriteAsync(Guid generalTrackId, IHasUiHandlers hasUiHandlers);
        /// <summary>
        /// The limit parameter is optional and defaults to null.
        /// </summary>
        Task<IReadOnlyList<ClientGeneralTrack>> GetFavoritesSongsAsync(IHasUiHandlers hasUiHandlers, int? limit = null);
    }
}
