/*
 * Contract for adding, removing, checking and listing favorite songs keyed by general track group
 * id; every call also takes an IHasUiHandlers.
 */
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.RestClient.Proxy.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrito.Mobile.Favorites
{
    public interface IFavoritesGroupManager
    {
        Task AddFavoriteSongAsync(Guid generalTrackGroupId, IHasUiHandlers hasUiHandlers);
        Task RemoveFavoriteSongAsync(Guid generalTrackGroupId, IHasUiHandlers hasUiHandlers);

        Task<bool> IsSongFavoriteAsync(Guid generalTrackGroupId, IHasUiHandlers hasUiHandlers);
        /// <summary>
        /// Unlike the track-level favorites manager, this listing has no limit parameter.
        /// </summary>
        Task<IReadOnlyList<ClientGeneralTrackGroup>> GetFavoritesSongsAsync(IHasUiHandlers hasUiHandlers);
    }
}
