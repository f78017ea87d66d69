/*
 * Holds one instrument group's data, checks its four string arguments for null when constructed
 * and stores all six values. Its System.Text.Json converter is bound here by the JsonConverter
 * attribute, resolved through this file's imports.
 */
#nullable disable

using System;
using System.Text.Json.Serialization;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [JsonConverter(typeof(ClientPublicInstrumentGroupConverter))]
    public partial class ClientPublicInstrumentGroup
    {
        /// <summary> Initializes a new instance of ClientPublicInstrumentGroup. </summary>
        /// <param name="id"></param>
        /// <param name="internalName"></param>
        /// <param name="localizedName"></param>
        /// <param name="pictureIdentifier"></param>
        /// <param name="imageIdentifier"></param>
        /// <param name="ordinal"></param>
        /// <exception cref="ArgumentNullException"> <paramref name="internalName"/>, <paramref name="localizedName"/>, <paramref name="pictureIdentifier"/> or <paramref name="imageIdentifier"/> is null. </exception>
        public ClientPublicInstrumentGroup(Guid id, string internalName, string localizedName, string pictureIdentifier, string imageIdentifier, int ordinal)
        {
            // The first null found in the order internalName, localizedName, pictureIdentifier,
            // imageIdentifier decides the exception's parameter name, and an empty string passes.
            // Id and ordinal are not checked, so Guid.Empty and negative ordinals are accepted.
            if (internalName == null)
            {
                throw new ArgumentNullException(nameof(internalName));
            }
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (pictureIdentifier == null)
            {
                throw new ArgumentNullException(nameof(pictureIdentifier));
            }
            if (imageIdentifier == null)
            {
                throw new ArgumentNullException(nameof(imageIdentifier));
            }

            Id = id;
            InternalName = internalName;
            LocalizedName = localizedName;
            PictureIdentifier = pictureIdentifier;
            ImageIdentifier = imageIdentifier;
            Ordinal = ordinal;
        }

        /// <summary>
        /// Public setters bypass the constructor's checks, so a property can become null after
        /// construction.
        /// </summary>
        public Guid Id { get; set; }
        public string InternalName { get; set; }
        public string LocalizedName { get; set; }
        public string PictureIdentifier { get; set; }
        public string ImageIdentifier { get; set; }
        public int Ordinal { get; set; }
    }
}
