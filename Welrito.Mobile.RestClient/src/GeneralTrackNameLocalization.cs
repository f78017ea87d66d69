namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Localization of a method track's name
    /// </summary>
    public partial class GeneralTrackNameLocalization
    {
        /// <summary>
        /// Initializes a new instance of the GeneralTrackNameLocalization
        /// class.
        /// </summary>
        public GeneralTrackNameLocalization()
        {
            // The parameterless constructor leaves every reference property null, so an instance
            // built this way fails Validate until Iso639Key, LocalizedName and Timestamp are set.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the GeneralTrackNameLocalization
        /// class.
        /// </summary>
        public GeneralTrackNameLocalization(System.Guid id, System.Guid generalTrackId, string iso639Key, string localizedName, byte[] timestamp)
        {
            // Both Guid ids are value types and are never checked by Validate; Guid.Empty passes.
            Id = id;
            GeneralTrackId = generalTrackId;
            Iso639Key = iso639Key;
            LocalizedName = localizedName;
            Timestamp = timestamp;
            // CustomInit runs after all assignments, so a partial implementation sees the
            // constructor's values and can override them.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// Gets or sets id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        /// <summary>
        /// Gets or sets generalTrackId
        /// </summary>
        [JsonProperty(PropertyName = "generalTrackId")]
        public System.Guid GeneralTrackId { get; set; }

        /// <summary>
        /// Gets or sets iso639Key
        /// </summary>
        [JsonProperty(PropertyName = "iso639Key")]
        public string Iso639Key { get; set; }

        /// <summary>
        /// Gets or sets localizedName
        /// </summary>
        [JsonProperty(PropertyName = "localizedName")]
        public string LocalizedName { get; set; }

        /// <summary>
        /// Gets or sets timestamp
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
            // The checks run in a fixed order and stop at the first null, so the exception names
            // only the first missing property.
            if (Iso639Key == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Iso639Key");
            }
            if (LocalizedName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "LocalizedName");
            }
            // Only null is rejected; an empty Timestamp array or an empty key or name passes.
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
        }
    }
}
