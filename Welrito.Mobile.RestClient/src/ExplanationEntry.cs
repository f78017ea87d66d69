/*
 * Holds one ordered entry of an explanation and owns a list of per-language contents. Validate
 * requires the Localizations list and Timestamp and then validates each non-null localization,
 * which in turn requires only Iso639Key and Timestamp.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class ExplanationEntry
    {
        /// <summary>
        /// Initializes a new instance of the ExplanationEntry class.
        /// </summary>
        public ExplanationEntry()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ExplanationEntry class.
        /// </summary>
        public ExplanationEntry(System.Guid id, int ordinal, System.Guid explanationId, IList<ExplanationEntryLocalization> localizations, byte[] timestamp, int type)
        {
            Id = id;
            // Ordinal and Type are plain ints stored as given. Validate places no range on them
            // and does not check that ordinals are unique among sibling entries.
            Ordinal = ordinal;
            // ExplanationId is not compared with the Id of any owning Explanation.
            ExplanationId = explanationId;
            Localizations = localizations;
            Timestamp = timestamp;
            Type = type;
        }

        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        [JsonProperty(PropertyName = "ordinal")]
        public int Ordinal { get; set; }

        [JsonProperty(PropertyName = "explanationId")]
        public System.Guid ExplanationId { get; set; }

        [JsonProperty(PropertyName = "localizations")]
        public IList<ExplanationEntryLocalization> Localizations { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int Type { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Localizations is checked before Timestamp, so an entry missing both reports
            // Localizations.
            if (Localizations == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Localizations");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            if (Localizations != null)
            {
                // Null items in the list are skipped and an empty list passes, so an entry with no
                // localization at all is valid.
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
