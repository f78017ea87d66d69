namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// An Instrument belongs to an InstrumentGroup and inherits it's
    /// SensitivityConfiguration. For each group, there is a default
    /// instrument which cannot be deleted and serves as a fallback
    /// </summary>
    public partial class Instrument
    {
        /// <summary>
        /// Initializes a new instance of the Instrument class.
        /// </summary>
        public Instrument()
        {
            // Reference properties start null; Validate requires Name, InstrumentGroup,
            // Localizations, PictureIdentifier, Timestamp and DefaultName.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the Instrument class.
        /// </summary>
        public Instrument(System.Guid id, string name, InstrumentGroup instrumentGroup, System.Collections.Generic.IList<InstrumentNameLocalization> localizations, string pictureIdentifier, int transposition, byte[] timestamp, string defaultName)
        {
            // Transposition is an int with no range check; zero and negatives pass.
            Id = id;
            Name = name;
            InstrumentGroup = instrumentGroup;
            Localizations = localizations;
            PictureIdentifier = pictureIdentifier;
            Transposition = transposition;
            Timestamp = timestamp;
            DefaultName = defaultName;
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
        /// Gets or sets name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets instrumentGroup
        /// </summary>
        [JsonProperty(PropertyName = "instrumentGroup")]
        public InstrumentGroup InstrumentGroup { get; set; }

        /// <summary>
        /// Gets or sets localizations
        /// </summary>
        [JsonProperty(PropertyName = "localizations")]
        public System.Collections.Generic.IList<InstrumentNameLocalization> Localizations { get; set; }

        /// <summary>
        /// Gets or sets pictureIdentifier
        /// </summary>
        [JsonProperty(PropertyName = "pictureIdentifier")]
        public string PictureIdentifier { get; set; }

        /// <summary>
        /// Gets or sets transposition
        /// </summary>
        [JsonProperty(PropertyName = "transposition")]
        public int Transposition { get; set; }

        /// <summary>
        /// Gets or sets timestamp
        /// </summary>
        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets defaultName
        /// </summary>
        [JsonProperty(PropertyName = "defaultName")]
        public string DefaultName { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Checks stop at the first null, so only one missing property is reported per call.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            if (InstrumentGroup == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InstrumentGroup");
            }
            // An empty Localizations list passes; only a null list is rejected.
            if (Localizations == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Localizations");
            }
            if (PictureIdentifier == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "PictureIdentifier");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            if (DefaultName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "DefaultName");
            }
            // Nested validation runs only after every required property is known to be non-null.
            if (InstrumentGroup != null)
            {
                InstrumentGroup.Validate();
            }
            if (Localizations != null)
            {
                // Null elements inside Localizations are skipped, not rejected, so a list holding
                // only nulls passes.
                foreach (var element in Localizations)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
        }
    }
}
