using System.Linq;
using System.Collections.Generic;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// Defines the genre of songs.
    /// </summary>
    public class Genre
    {
        /// <summary>
        /// Initializes a new instance of the Genre class.
        /// </summary>
        public Genre() { }

        /// <summary>
        /// Initializes a new instance of the Genre class.
        /// </summary>
        public Genre(Guid id, string name, IList<GenreNameLocalization> localizations, string iconIdentifier, byte[] timestamp, string imageUrl = default(string))
        {
            // The constructor copies references only; the localizations list and timestamp array
            // stay shared with the caller until Validate is run separately.
            Id = id;
            Name = name;
            Localizations = localizations;
            IconIdentifier = iconIdentifier;
            ImageUrl = imageUrl;
            Timestamp = timestamp;
        }

        /// <summary>
        /// Gets or sets genre identifier
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets internal name of genre.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets localized genre names
        /// </summary>
        [JsonProperty(PropertyName = "localizations")]
        public IList<GenreNameLocalization> Localizations { get; set; }

        /// <summary>
        /// Gets or sets icon identifier that is to be used by the frontend to decide which asset to display in case the genre has no image.
        /// </summary>
        [JsonProperty(PropertyName = "iconIdentifier")]
        public string IconIdentifier { get; set; }

        /// <summary>
        /// Gets or sets image Url for genre. May be null if frontend uses iconIdentifier to determine asset to display.
        /// </summary>
        [JsonProperty(PropertyName = "imageUrl")]
        public string ImageUrl { get; set; }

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
            // Each required reference is checked in this order and the first null throws, so the
            // exception names only one missing field even when several are null.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            if (Localizations == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Localizations");
            }
            if (IconIdentifier == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "IconIdentifier");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            // This is always true at this point, because a null list has already thrown above.
            if (Localizations != null)
            {
                // Distinct uses the element type's equality; unless GenreNameLocalization
                // overrides it, this compares references, so two separate objects with the same
                // key and name both pass. Example: three entries with one repeated reference give
                // Count 3 against Distinct 2 and throw UniqueItems.
                if (Localizations.Count != Localizations.Distinct().Count())
                {
                    throw new ValidationException(ValidationRules.UniqueItems, "Localizations");
                }
                foreach (var element in Localizations)
                {
                    // Null elements are skipped rather than rejected, so a list containing null
                    // still validates.
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
        }
    }
}
