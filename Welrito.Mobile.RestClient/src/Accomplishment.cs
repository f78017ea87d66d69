/*
 * Holds one accomplishment for JSON exchange through Newtonsoft.Json, with each property mapped to
 * a camel-case key, and checks it before use. Validate walks the required reference properties in
 * a fixed order and throws a Microsoft.Rest ValidationException naming the first one that is null.
 * After those checks pass, it validates every non-null localization in turn. Value-type members
 * such as ScoreThreshold have no check.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public class Accomplishment
    {
        /// <summary>
        /// Parameterless constructor lets the JSON serializer create an empty instance and fill the
        /// properties afterwards.
        /// </summary>
        public Accomplishment ()
        {
        }

        /// <summary>
        /// Id comes last and defaults to null, so an accomplishment can be built without one. No
        /// argument is checked here; checking happens only in Validate.
        /// </summary>
        public Accomplishment (string internalName, string defaultName, IList<AccomplishmentNameLocalization> localizations, string pictureIdentifier, string iconIdentifier, double scoreThreshold, string color, byte[] timestamp, Guid? id = default)
        {
            Id = id;
            InternalName = internalName;
            DefaultName = defaultName;
            Localizations = localizations;
            PictureIdentifier = pictureIdentifier;
            IconIdentifier = iconIdentifier;
            ScoreThreshold = scoreThreshold;
            Color = color;
            Timestamp = timestamp;
        }

        /// <summary>
        /// Nullable, unlike the plain Guid Id of the other models here, so a missing id key leaves
        /// it null.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public Guid? Id { get; set; }

        [JsonProperty(PropertyName = "internalName")]
        public string InternalName { get; set; }

        [JsonProperty(PropertyName = "defaultName")]
        public string DefaultName { get; set; }

        [JsonProperty(PropertyName = "localizations")]
        public IList<AccomplishmentNameLocalization> Localizations { get; set; }

        [JsonProperty(PropertyName = "pictureIdentifier")]
        public string PictureIdentifier { get; set; }

        [JsonProperty(PropertyName = "iconIdentifier")]
        public string IconIdentifier { get; set; }

        [JsonProperty(PropertyName = "scoreThreshold")]
        public double ScoreThreshold { get; set; }

        [JsonProperty(PropertyName = "color")]
        public string Color { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Throws on the first null in the order InternalName, DefaultName, Localizations,
        /// PictureIdentifier, IconIdentifier, Color, Timestamp. For example, if both Color and
        /// Timestamp are null, the exception names Color. Empty strings, an empty list and an empty
        /// Timestamp array all pass.
        /// </summary>
        public virtual void Validate()
        {
            if (InternalName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InternalName");
            }
            if (DefaultName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "DefaultName");
            }
            if (Localizations == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Localizations");
            }
            if (PictureIdentifier == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "PictureIdentifier");
            }
            if (IconIdentifier == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "IconIdentifier");
            }
            if (Color == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Color");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            if (Localizations != null)
            {
                // Null list entries are skipped rather than rejected. Every other entry runs its
                // own Validate, so a localization with a null LocalizedName throws from here.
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
