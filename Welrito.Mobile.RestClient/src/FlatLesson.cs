/*
 * Describes one lesson as a flat record: names, instrument group, position among siblings,
 * per-language names, creation and update times, a category, access flags, and the ordered list of
 * exercises and explanations it contains. Its place in a tree is carried only by an optional
 * ParentId and EdgeLabel; there are no nested child lessons. Validate first rejects null required
 * references. It then validates EdgeLabel, each localization, each entry and the category, in that
 * order, stopping at the first exception.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class FlatLesson
    {
        /// <summary>
        /// Initializes a new instance of the FlatLesson class.
        /// </summary>
        public FlatLesson()
        {
        }

        /// <summary>
        /// Initializes a new instance of the FlatLesson class.
        /// </summary>
        public FlatLesson(System.Guid id, string internalName, string defaultName, System.Guid instrumentGroupId, string instrumentGroupInternalName, int ordinal, IList<CampaignEntryNameLocalization> localizations, System.DateTime createdAt, System.DateTime updatedAt, IList<ExerciseOrExplanation> entries, LessonCategory category, bool isPremium, bool isAlwaysAccessible, System.Guid? parentId = default(System.Guid?), EdgeLabel edgeLabel = default(EdgeLabel))
        {
            Id = id;
            InternalName = internalName;
            DefaultName = defaultName;
            InstrumentGroupId = instrumentGroupId;
            InstrumentGroupInternalName = instrumentGroupInternalName;
            // ParentId and EdgeLabel are the only optional arguments, so a lesson built without
            // them keeps both null.
            ParentId = parentId;
            EdgeLabel = edgeLabel;
            Ordinal = ordinal;
            Localizations = localizations;
            // CreatedAt and UpdatedAt are stored as given, and Validate does not compare them.
            CreatedAt = createdAt;
            UpdatedAt = updatedAt;
            Entries = entries;
            Category = category;
            IsPremium = isPremium;
            IsAlwaysAccessible = isAlwaysAccessible;
        }

        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        [JsonProperty(PropertyName = "internalName")]
        public string InternalName { get; set; }

        [JsonProperty(PropertyName = "defaultName")]
        public string DefaultName { get; set; }

        [JsonProperty(PropertyName = "instrumentGroupId")]
        public System.Guid InstrumentGroupId { get; set; }

        [JsonProperty(PropertyName = "instrumentGroupInternalName")]
        public string InstrumentGroupInternalName { get; set; }

        [JsonProperty(PropertyName = "parentId")]
        public System.Guid? ParentId { get; set; }

        [JsonProperty(PropertyName = "edgeLabel")]
        public EdgeLabel EdgeLabel { get; set; }

        [JsonProperty(PropertyName = "ordinal")]
        public int Ordinal { get; set; }

        [JsonProperty(PropertyName = "localizations")]
        public IList<CampaignEntryNameLocalization> Localizations { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public System.DateTime CreatedAt { get; set; }

        [JsonProperty(PropertyName = "updatedAt")]
        public System.DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Each element wraps an Exercise or an Explanation. ExerciseOrExplanation.Validate
        /// validates whichever of the two is non-null and accepts an element where both are null.
        /// </summary>
        [JsonProperty(PropertyName = "entries")]
        public IList<ExerciseOrExplanation> Entries { get; set; }

        [JsonProperty(PropertyName = "category")]
        public LessonCategory Category { get; set; }

        /// <summary>
        /// IsPremium and IsAlwaysAccessible are independent flags; nothing here ties one to the
        /// other.
        /// </summary>
        [JsonProperty(PropertyName = "isPremium")]
        public bool IsPremium { get; set; }

        [JsonProperty(PropertyName = "isAlwaysAccessible")]
        public bool IsAlwaysAccessible { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Six required references are checked in the order InternalName, DefaultName,
            // InstrumentGroupInternalName, Localizations, Entries, Category. For a lesson lacking
            // both Entries and Category, the exception names Entries.
            if (InternalName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InternalName");
            }
            if (DefaultName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "DefaultName");
            }
            if (InstrumentGroupInternalName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InstrumentGroupInternalName");
            }
            if (Localizations == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Localizations");
            }
            if (Entries == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Entries");
            }
            if (Category == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Category");
            }
            // EdgeLabel is optional, so it is validated only when present. This happens before the
            // lists, so an invalid label is reported ahead of any invalid entry.
            if (EdgeLabel != null)
            {
                EdgeLabel.Validate();
            }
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
            // An empty Entries list passes and null items are skipped. Each present item validates
            // its exercise or explanation, reaching down into that exercise's GeneralTrack.
            if (Entries != null)
            {
                foreach (var element1 in Entries)
                {
                    if (element1 != null)
                    {
                        element1.Validate();
                    }
                }
            }
            // Category is non-null here because of the check above, and it is validated last.
            if (Category != null)
            {
                Category.Validate();
            }
        }
    }
}
