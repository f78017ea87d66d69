namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// Lesson entry that wraps one playable track; the JsonObject title is only a schema name and
    /// does not alter the JSON property names.
    /// </summary>
    [JsonObject("Exercise")]
    public class Exercise : LessonEntry
    {
        /// <summary>
        /// Initializes a new instance of the Exercise class.
        /// </summary>
        public Exercise()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Exercise class.
        /// </summary>
        public Exercise(System.Guid id, int ordinal, System.Guid lessonId, byte[] timestamp, string discriminator, GeneralTrack generalTrack)
            : base(id, ordinal, lessonId, timestamp, discriminator)
        {
            GeneralTrack = generalTrack;
        }

        [JsonProperty(PropertyName = "generalTrack")]
        public GeneralTrack GeneralTrack { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public override void Validate()
        {
            // Base checks run first, so a failure in the inherited fields is reported before a
            // missing track.
            base.Validate();
            if (GeneralTrack == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "GeneralTrack");
            }
            // Always true after the throw above; the nested track is validated in full, including
            // its own required fields.
            if (GeneralTrack != null)
            {
                GeneralTrack.Validate();
            }
        }
    }
}
