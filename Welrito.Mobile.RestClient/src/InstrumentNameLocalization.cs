namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Localization of an instrument's name
    /// </summary>
    public partial class InstrumentNameLocalization
    {
        /// <summary>
        /// Initializes a new instance of the InstrumentNameLocalization class.
        /// </summary>
        public InstrumentNameLocalization()
        {
            // Reference properties start null, so Validate throws until Iso639Key, LocalizedName
            // and Timestamp are set.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the InstrumentNameLocalization class.
        /// </summary>
        public InstrumentNameLocalization(System.Guid id, System.Guid instrumentId, string iso639Key, string localizedName, byte[] timestamp)
        {
            // The ids are Guids and are never checked; Guid.Empty is accepted.
            Id = id;
            InstrumentId = instrumentId;
            Iso639Key = iso639Key;
            LocalizedName = localizedName;
            Timestamp = timestamp;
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
        /// Gets or sets instrumentId
        /// </summary>
        [JsonProperty(PropertyName = "instrumentId")]
        public System.Guid InstrumentId { get; set; }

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
            // Only null is rejected; empty strings and an empty Timestamp array pass.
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
