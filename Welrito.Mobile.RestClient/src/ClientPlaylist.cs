/*
 * Holds a playlist's id, names and image addresses and offers two ways to build one. The public
 * constructor requires the three main strings and leaves FeatureImageUrl null. The internal
 * constructor takes all five values unchecked and is the one the deserializers use. The attributes
 * tie the class to its own converters, so both System.Text.Json and Newtonsoft route through the
 * serialization code.
 */
#nullable disable

using System;
using Azure.Core;
using static Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> The ClientPlaylist. </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientPlaylist.ClientPlaylistConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(ClientPlaylist.ClientPlaylistNewtonsoftConverter))]
    public partial class ClientPlaylist : Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ClientPlaylist. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="internalName"/>, <paramref name="localizedName"/> or <paramref name="imageUrl"/> is null. </exception>
        public ClientPlaylist(Guid id, string internalName, string localizedName, string imageUrl)
        {
            // The null checks run only here: every property has a public setter, so a null can
            // still be assigned later, and the internal constructor accepts nulls.
            if (internalName == null)
            {
                throw new ArgumentNullException(nameof(internalName));
            }
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (imageUrl == null)
            {
                throw new ArgumentNullException(nameof(imageUrl));
            }

            Id = id;
            InternalName = internalName;
            LocalizedName = localizedName;
            ImageUrl = imageUrl;
        }

        /// <summary> Initializes a new instance of ClientPlaylist. </summary>
        internal ClientPlaylist(Guid id, string internalName, string localizedName, string imageUrl, string featureImageUrl)
        {
            Id = id;
            InternalName = internalName;
            LocalizedName = localizedName;
            ImageUrl = imageUrl;
            FeatureImageUrl = featureImageUrl;
        }

        public Guid Id { get; set; }
        public string InternalName { get; set; }
        public string LocalizedName { get; set; }
        public string ImageUrl { get; set; }
        public string FeatureImageUrl { get; set; }
    }
}
