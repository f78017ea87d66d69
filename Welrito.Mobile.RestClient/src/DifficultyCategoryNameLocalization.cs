/*
 * Holds one language-specific name for a difficulty category and links back to that category
 * through DifficultyCategoryId. DifficultyCategory.Validate calls this Validate for each non-null
 * entry in its Localizations list, so a failure here aborts validation of the owning category.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    public class DifficultyCategoryNameLocalization
    {
        /// <summary>
        /// Initializes a new instance of the DifficultyCategoryNameLocalization
        /// class.
        /// </summary>
        public DifficultyCategoryNameLocalization()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DifficultyCategoryNameLocalization
        /// class.
        /// </summary>
        public DifficultyCategoryNameLocalization(System.Guid id, System.Guid difficultyCategoryId, string iso639Key, string localizedName, byte[] timestamp)
        {
            Id = id;
            // DifficultyCategoryId is a Guid, so a JSON payload without the key leaves it at
            // Guid.Empty. Validate does not compare it with the owning category's Id.
            DifficultyCategoryId = difficultyCategoryId;
            Iso639Key = iso639Key;
            LocalizedName = localizedName;
            Timestamp = timestamp;
        }

        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        [JsonProperty(PropertyName = "difficultyCategoryId")]
        public System.Guid DifficultyCategoryId { get; set; }

        [JsonProperty(PropertyName = "iso639Key")]
        public string Iso639Key { get; set; }

        [JsonProperty(PropertyName = "localizedName")]
        public string LocalizedName { get; set; }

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
            // The three required members are checked in the order Iso639Key, LocalizedName,
            // Timestamp. Only null is rejected, so an empty string or an empty array passes.
            if (Iso639Key == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Iso639Key");
            }
            if (LocalizedName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "LocalizedName");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
        }
    }
}
