namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// A localization for a genre-name (pop, rock). This is NOT used for any kind
    /// of song-metadata-localization, only for the name of the genre.
    /// </summary>
    public class GenreNameLocalization
    {
        /// <summary>
        /// Initializes a new instance of the GenreNameLocalization class.
        /// </summary>
        public GenreNameLocalization() { }

        /// <summary>
        /// Initializes a new instance of the GenreNameLocalization class.
        /// </summary>
        public GenreNameLocalization(Guid genreId, string iso639Key, string localizedName, byte[] timestamp)
        {
            // GenreId is a Guid and cannot be null, so Validate does not cover it; an empty Guid
            // passes.
            GenreId = genreId;
            Iso639Key = iso639Key;
            LocalizedName = localizedName;
            Timestamp = timestamp;
        }

        [JsonProperty(PropertyName = "genreId")]
        public Guid GenreId { get; set; }

        /// <summary>
        /// Gets or sets the locale according to ISO639-1 https://en.wikipedia.org/wiki/ISO_639-1
        /// </summary>
        [JsonProperty(PropertyName = "iso639Key")]
        public string Iso639Key { get; set; }

        /// <summary>
        /// Gets or sets localized genre name
        /// </summary>
        [JsonProperty(PropertyName = "localizedName")]
        public string LocalizedName { get; set; }

        /// <summary>
        /// Gets or sets rowVersion timestamp which is used for concurrency checks.
        /// </summary>
        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only null is rejected; an empty key or name and a zero-length timestamp all pass.
            if (Iso639Key == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Iso639Key");
            }
            if (LocalizedName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "LocalizedName");
            }
            // The timestamp is required here as it is on Genre, so each localization carries its
            // own row version, separate from the genre's.
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
        }
    }
}
