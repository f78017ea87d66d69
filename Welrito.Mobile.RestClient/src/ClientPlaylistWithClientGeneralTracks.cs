#nullable disable

using System;
using System.Collections.Generic;
using System.Linq;
using Azure.Core;
using static Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> The ClientPlaylistWithClientGeneralTracks. </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientPlaylistWithClientGeneralTracks.ClientPlaylistWithClientGeneralTracksConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(ClientPlaylistWithClientGeneralTracks.ClientPlaylistWithClientGeneralTracksNewtonsoftConverter))]
    public partial class ClientPlaylistWithClientGeneralTracks : Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ClientPlaylistWithClientGeneralTracks. </summary>
        /// <param name="playlist"> The playlist. </param>
        /// <param name="generalTracks"> The tracks of the playlist. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="playlist"/> or <paramref name="generalTracks"/> is null. </exception>
        public ClientPlaylistWithClientGeneralTracks(ClientPlaylist playlist, IEnumerable<ClientGeneralTrack> generalTracks)
        {
            // Both arguments are required; unlike the other models this one has no optional
            // members.
            if (playlist == null)
            {
                throw new ArgumentNullException(nameof(playlist));
            }
            if (generalTracks == null)
            {
                throw new ArgumentNullException(nameof(generalTracks));
            }

            Playlist = playlist;
            // ToList copies the sequence, so later changes to the caller's collection do not
            // affect GeneralTracks, and a lazy sequence is enumerated once here.
            GeneralTracks = generalTracks.ToList();
        }

        /// <summary> Initializes a new instance of ClientPlaylistWithClientGeneralTracks. </summary>
        /// <param name="playlist"> The playlist. </param>
        /// <param name="generalTracks"> The tracks of the playlist. </param>
        internal ClientPlaylistWithClientGeneralTracks(ClientPlaylist playlist, IList<ClientGeneralTrack> generalTracks)
        {
            Playlist = playlist;
            GeneralTracks = generalTracks;
        }

        /// <summary> The playlist. </summary>
        public ClientPlaylist Playlist { get; set; }
        /// <summary> The tracks of the playlist. </summary>
        public IList<ClientGeneralTrack> GeneralTracks { get; }
    }
}
