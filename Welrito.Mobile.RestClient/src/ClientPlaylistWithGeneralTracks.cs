/*
 * Bundles a client playlist with a list of general tracks for JSON exchange. Validate requires
 * both members, validates the playlist, then validates each non-null track. An empty track list
 * passes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public class ClientPlaylistWithGeneralTracks
    {
        public ClientPlaylistWithGeneralTracks ()
        {
        }

        public ClientPlaylistWithGeneralTracks (ClientPlaylist playlist, IList<GeneralTrack> generalTracks)
        {
            Playlist = playlist;
            GeneralTracks = generalTracks;
        }

        [JsonProperty(PropertyName = "playlist")]
        public ClientPlaylist Playlist { get; set; }

        /// <summary>
        /// Nothing here checks that these tracks match the playlist or that the list has no
        /// duplicates.
        /// </summary>
        [JsonProperty(PropertyName = "generalTracks")]
        public IList<GeneralTrack> GeneralTracks { get; set; }

        public virtual void Validate()
        {
            if (Playlist == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Playlist");
            }
            if (GeneralTracks == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "GeneralTracks");
            }
            if (Playlist != null)
            {
                Playlist.Validate();
            }
            if (GeneralTracks != null)
            {
                foreach (var element in GeneralTracks)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
        }
    }
}
