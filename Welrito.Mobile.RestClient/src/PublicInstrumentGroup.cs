namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a public instrument group and all values that can be
    /// localized
    /// </summary>
    public partial class PublicInstrumentGroup
    {
        /// <summary>
        /// Initializes a new instance of the PublicInstrumentGroup class.
        /// </summary>
        public PublicInstrumentGroup()
        {
            // Reference properties start null, so Validate fails on a default instance.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the PublicInstrumentGroup class.
        /// </summary>
        public PublicInstrumentGroup(System.Guid id, string defaultName, string internalName, System.Collections.Generic.IList<InstrumentGroupNameLocalization> localizations, string pictureIdentifier, string imageIdentifier)
        {
            Id = id;
            DefaultName = defaultName;
            InternalName = internalName;
            Localizations = localizations;
            PictureIdentifier = pictureIdentifier;
            ImageIdentifier = imageIdentifier;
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
        /// Gets or sets defaultName
        /// </summary>
        [JsonProperty(PropertyName = "defaultName")]
        public string DefaultName { get; set; }

        /// <summary>
        /// Gets or sets internalName
        /// </summary>
        [JsonProperty(PropertyName = "internalName")]
        public string InternalName { get; set; }

        /// <summary>
        /// Gets or sets localizations
        /// </summary>
        [JsonProperty(PropertyName = "localizations")]
        public System.Collections.Generic.IList<InstrumentGroupNameLocalization> Localizations { get; set; }

        /// <summary>
        /// Gets or sets pictureIdentifier
        /// </summary>
        [JsonProperty(PropertyName = "pictureIdentifier")]
        public string PictureIdentifier { get; set; }

        /// <summary>
        /// Gets or sets imageIdentifier
        /// </summary>
        [JsonProperty(PropertyName = "imageIdentifier")]
        public string ImageIdentifier { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // All five strings and the list must be non-null; empty values pass.
            if (DefaultName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "DefaultName");
            }
            if (InternalName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InternalName");
            }
            if (Localizations == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Localizations");
            }
            if (PictureIdentifier == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "PictureIdentifier");
            }
            if (ImageIdentifier == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "ImageIdentifier");
            }
            if (Localizations != null)
            {
                // Null list elements are skipped, and each non-null element is validated in list
                // order.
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
