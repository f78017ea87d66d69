/*
 * Groups playlists under one id and internal name, with LocalizedName and the Playlists list as
 * further content. The public constructor requires internalName and starts Playlists as an empty
 * ChangeTrackingList. The internal constructor stores whatever list and strings it is given, nulls
 * included, without copying.
 */
#nullable disable

using System;
using System.Collections.Generic;
using Azure.Core;
using static Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> The ClientPlaylistGroup. </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientPlaylistGroup.ClientPlaylistGroupConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(ClientPlaylistGroup.ClientPlaylistGroupNewtonsoftConverter))]
    public partial class ClientPlaylistGroup : Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ClientPlaylistGroup. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="internalName"/> is null. </exception>
        public ClientPlaylistGroup(Guid id, string internalName)
        {
            if (internalName == null)
            {
                throw new ArgumentNullException(nameof(internalName));
            }

            Id = id;
            InternalName = internalName;
            // Starting with an empty list lets callers Add to Playlists straight away without a
            // null check; LocalizedName stays null here.
            Playlists = new ChangeTrackingList<ClientPlaylist>();
        }

        /// <summary> Initializes a new instance of ClientPlaylistGroup. </summary>
        internal ClientPlaylistGroup(Guid id, string internalName, string localizedName, IList<ClientPlaylist> playlists)
        {
            Id = id;
            InternalName = internalName;
            LocalizedName = localizedName;
            Playlists = playlists;
        }

        public Guid Id { get; set; }
        public string InternalName { get; set; }
        public string LocalizedName { get; set; }
        public IList<ClientPlaylist> Playlists { get; set; }
    }
}
