using System;
using System.Collections.Generic;
using Azure.Core;
using Newtonsoft.Json;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class ClientGeneralTrackGroup
    {
        /// Initializes a new instance of ClientGeneralTrackGroup.
        /// The <see cref="System.Guid"/>.
        /// The localized name.
        /// The composer name.
        /// The audio url.
        /// The image url.
        public ClientGeneralTrackGroup(Guid id, string localizedName, string composerName, string audioUrl, string imageUrl)
        {
            // Only the public constructor enforces non-null strings; deserialization uses the
            // internal constructor and can yield nulls.
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (composerName == null)
            {
                throw new ArgumentNullException(nameof(composerName));
            }
            if (audioUrl == null)
            {
                throw new ArgumentNullException(nameof(audioUrl));
            }
            if (imageUrl == null)
            {
                throw new ArgumentNullException(nameof(imageUrl));
            }

            Id = id;
            LocalizedName = localizedName;
            ComposerName = composerName;
            AudioUrl = audioUrl;
            ImageUrl = imageUrl;
            // Starts as an empty change-tracking list so a new model serializes without an
            // "entries" property until items are added or the list is replaced.
            Entries = new ChangeTrackingList<ClientGeneralTrackGroupEntry>();
        }

        /// Initializes a new instance of ClientGeneralTrackGroup.
        /// The <see cref="System.Guid"/>.
        /// The localized name.
        /// The composer name.
        /// The audio url.
        /// The image url.
        /// The entries.
        internal ClientGeneralTrackGroup(Guid id, string localizedName, string composerName, string audioUrl, string imageUrl, IList<ClientGeneralTrackGroupEntry> entries)
        {
            // Assigns values unchecked, so deserialized data missing required fields keeps nulls
            // and Guid.Empty.
            Id = id;
            LocalizedName = localizedName;
            ComposerName = composerName;
            AudioUrl = audioUrl;
            ImageUrl = imageUrl;
            Entries = entries;
        }

        /// Gets or sets the id.
        public Guid Id { get; set; }
        /// Gets or sets the localized name.
        public string LocalizedName { get; set; }
        /// Gets or sets the composer name.
        public string ComposerName { get; set; }
        /// Gets or sets the audio url.
        public string AudioUrl { get; set; }
        /// Gets or sets the image url.
        public string ImageUrl { get; set; }
        /// Gets or sets the entries.
        public IList<ClientGeneralTrackGroupEntry> Entries { get; set; }
    }
}
