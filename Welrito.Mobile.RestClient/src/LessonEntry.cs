namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// A LessonEntry is an ordered entry of a lesson; its discriminator
    /// identifies the concrete kind of entry
    /// </summary>
    [JsonObject("LessonEntry")]
    public partial class LessonEntry
    {
        /// <summary>
        /// Initializes a new instance of the LessonEntry class.
        /// </summary>
        public LessonEntry()
        {
            // Timestamp and Discriminator start null, so Validate fails on a default instance.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the LessonEntry class.
        /// </summary>
        public LessonEntry(System.Guid id, int ordinal, System.Guid lessonId, byte[] timestamp, string discriminator)
        {
            // Ordinal is an int with no range check; duplicates, zero and negatives are not
            // detected here.
            Id = id;
            Ordinal = ordinal;
            LessonId = lessonId;
            Timestamp = timestamp;
            Discriminator = discriminator;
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
        /// Gets or sets ordinal
        /// </summary>
        [JsonProperty(PropertyName = "ordinal")]
        public int Ordinal { get; set; }

        /// <summary>
        /// Gets or sets lessonId
        /// </summary>
        [JsonProperty(PropertyName = "lessonId")]
        public System.Guid LessonId { get; set; }

        /// <summary>
        /// Gets or sets timestamp
        /// </summary>
        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets discriminator
        /// </summary>
        [JsonProperty(PropertyName = "discriminator")]
        public string Discriminator { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Timestamp is checked before Discriminator, so when both are missing only Timestamp
            // is reported.
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            // Discriminator is only required to be non-null; its value is not checked against any
            // known set.
            if (Discriminator == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Discriminator");
            }
        }
    }
}
