namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Defines measurement thresholds for calculating song scores,
    /// optionally tied to an instrument group.
    /// </summary>
    public partial class SensitivityConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the SensitivityConfiguration class.
        /// </summary>
        public SensitivityConfiguration()
        {
            // InternalName and Timestamp start null, so Validate fails on a default instance.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the SensitivityConfiguration class.
        /// </summary>
        public SensitivityConfiguration(System.Guid id, string internalName, double intonationSensitivity, double rhythmSensitivity, double stabilitySensitivity, byte[] timestamp, InstrumentGroup instrumentGroup = default(InstrumentGroup))
        {
            // The three sensitivities are doubles with no range check.
            Id = id;
            InternalName = internalName;
            IntonationSensitivity = intonationSensitivity;
            RhythmSensitivity = rhythmSensitivity;
            StabilitySensitivity = stabilitySensitivity;
            InstrumentGroup = instrumentGroup;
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
        /// Gets or sets internalName
        /// </summary>
        [JsonProperty(PropertyName = "internalName")]
        public string InternalName { get; set; }

        /// <summary>
        /// Gets or sets intonationSensitivity
        /// </summary>
        [JsonProperty(PropertyName = "intonationSensitivity")]
        public double IntonationSensitivity { get; set; }

        /// <summary>
        /// Gets or sets rhythmSensitivity
        /// </summary>
        [JsonProperty(PropertyName = "rhythmSensitivity")]
        public double RhythmSensitivity { get; set; }

        /// <summary>
        /// Gets or sets stabilitySensitivity
        /// </summary>
        [JsonProperty(PropertyName = "stabilitySensitivity")]
        public double StabilitySensitivity { get; set; }

        /// <summary>
        /// Gets or sets instrumentGroup
        /// </summary>
        [JsonProperty(PropertyName = "instrumentGroup")]
        public InstrumentGroup InstrumentGroup { get; set; }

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
            // InstrumentGroup is optional, unlike in Instrument and LevelEntry where it is
            // required.
            if (InternalName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InternalName");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            // A present group must pass its own Validate.
            if (InstrumentGroup != null)
            {
                InstrumentGroup.Validate();
            }
        }
    }
}
