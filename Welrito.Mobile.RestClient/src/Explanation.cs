namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Lesson entry made of an ordered list of explanation entries; base fields are inherited from
    /// LessonEntry.
    /// </summary>
    [JsonObject("Explanation")]
    public class Explanation : LessonEntry
    {
        /// <summary>
        /// Initializes a new instance of the Explanation class.
        /// </summary>
        public Explanation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Explanation class.
        /// </summary>
        public Explanation(System.Guid id, int ordinal, System.Guid lessonId, byte[] timestamp, string discriminator, IList<ExplanationEntry> entries)
            : base(id, ordinal, lessonId, timestamp, discriminator)
        {
            Entries = entries;
        }

        [JsonProperty(PropertyName = "entries")]
        public IList<ExplanationEntry> Entries { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public override void Validate()
        {
            // Base fields are checked first; a list that is present but empty is accepted.
            base.Validate();
            if (Entries == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Entries");
            }
            if (Entries != null)
            {
                // Null elements are skipped silently; ordering of entries relies on each entry's
                // Ordinal, not list position, and is not checked.
                foreach (var element in Entries)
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
