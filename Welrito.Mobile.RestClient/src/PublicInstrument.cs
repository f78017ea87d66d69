namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a public instrument and its reference data instrument group
    /// </summary>
    public partial class PublicInstrument
    {
        /// <summary>
        /// Initializes a new instance of the PublicInstrument class.
        /// </summary>
        public PublicInstrument()
        {
            // Every reference property except the Guid starts null, so Validate fails on a default
            // instance.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the PublicInstrument class.
        /// </summary>
        public PublicInstrument(System.Guid id, string name, string pictureIdentifier, PublicInstrumentGroup instrumentGroup, System.Collections.Generic.IList<InstrumentNameLocalization> localizations, string defaultName)
        {
            // Unlike Instrument, this type carries no Timestamp and no Transposition.
            Id = id;
            Name = name;
            PictureIdentifier = pictureIdentifier;
            InstrumentGroup = instrumentGroup;
            Localizations = localizations;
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
        /// Gets or sets pictureIdentifier
        /// </summary>
        [JsonProperty(PropertyName = "pictureIdentifier")]
        public string PictureIdentifier { get; set; }

        /// <summary>
        /// Gets or sets instrumentGroup
        /// </summary>
        [JsonProperty(PropertyName = "instrumentGroup")]
        public PublicInstrumentGroup InstrumentGroup { get; set; }

        /// <summary>
        /// Gets or sets localizations
        /// </summary>
        [JsonProperty(PropertyName = "localizations")]
        public System.Collections.Generic.IList<InstrumentNameLocalization> Localizations { get; set; }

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
            // The checks stop at the first null, so only that property is named in the exception.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            if (PictureIdentifier == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "PictureIdentifier");
            }
            if (InstrumentGroup == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InstrumentGroup");
            }
            // An empty list passes; only null is rejected.
            if (Localizations == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Localizations");
            }
            if (DefaultName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "DefaultName");
            }
            if (InstrumentGroup != null)
            {
                InstrumentGroup.Validate();
            }
            if (Localizations != null)
            {
                // Null elements are skipped rather than rejected.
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
