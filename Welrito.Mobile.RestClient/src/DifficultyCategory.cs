/*
 * Holds one difficulty category as exchanged in JSON, together with a list of per-language names
 * that it owns. Json.NET maps each property to the camelCase key named in its attribute. Validate
 * first rejects null reference properties in a fixed order and then validates each localization in
 * the list. Value-type properties such as RelativeDifficulty, IsActive and Level are never
 * checked.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class DifficultyCategory
    {
        /// <summary>
        /// Initializes a new instance of the DifficultyCategory class.
        /// </summary>
        public DifficultyCategory()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DifficultyCategory class.
        /// </summary>
        public DifficultyCategory(System.Guid id, string internalName, string defaultName, IList<DifficultyCategoryNameLocalization> localizations, string color, double relativeDifficulty, byte[] timestamp, bool isActive, int level)
        {
            // Arguments are stored as passed with no checks, so a null name, list or timestamp is
            // accepted here and is only rejected when Validate is called.
            Id = id;
            InternalName = internalName;
            DefaultName = defaultName;
            Localizations = localizations;
            Color = color;
            RelativeDifficulty = relativeDifficulty;
            // The array reference itself is kept, not a copy, so any later changes the caller
            // makes to that array show through Timestamp.
            Timestamp = timestamp;
            IsActive = isActive;
            Level = level;
        }

        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        [JsonProperty(PropertyName = "internalName")]
        public string InternalName { get; set; }

        [JsonProperty(PropertyName = "defaultName")]
        public string DefaultName { get; set; }

        [JsonProperty(PropertyName = "localizations")]
        public IList<DifficultyCategoryNameLocalization> Localizations { get; set; }

        [JsonProperty(PropertyName = "color")]
        public string Color { get; set; }

        [JsonProperty(PropertyName = "relativeDifficulty")]
        public double RelativeDifficulty { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        [JsonProperty(PropertyName = "isActive")]
        public bool IsActive { get; set; }

        [JsonProperty(PropertyName = "level")]
        public int Level { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Checks stop at the first null, so if both InternalName and Color are null the
            // exception names only InternalName.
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
            if (Color == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Color");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            // An empty Localizations list passes, and a null entry inside the list is skipped
            // rather than rejected. Each non-null entry runs its own Validate, which requires
            // Iso639Key, LocalizedName and Timestamp.
            if (Localizations != null)
            {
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
