namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using System;

    /// <summary>
    /// Defines a newsfeed entry for the home screen.
    /// </summary>
    public class NewsfeedEntry
    {
        /// <summary>
        /// Initializes a new instance of the NewsfeedEntry class.
        /// </summary>
        public NewsfeedEntry() { }

        /// <summary>
        /// Initializes a new instance of the NewsfeedEntry class.
        /// </summary>
        public NewsfeedEntry(Guid id, string iso639Key, System.DateTime validFrom, string title, string shortText, System.DateTime createdAt, byte[] timestamp, System.DateTime? validTo = default(System.DateTime?), string imageUrl = default(string), string contentUrl = default(string))
        {
            // ValidFrom, CreatedAt and ValidTo are stored without any ordering check; a ValidTo
            // earlier than ValidFrom is accepted by both the constructor and Validate.
            Id = id;
            Iso639Key = iso639Key;
            ValidFrom = validFrom;
            ValidTo = validTo;
            Title = title;
            ShortText = shortText;
            ImageUrl = imageUrl;
            ContentUrl = contentUrl;
            CreatedAt = createdAt;
            Timestamp = timestamp;
        }

        /// <summary>
        /// Gets or sets the Id of the newsfeed entry
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the locale in which the newsfeed must be shown. Cannot be null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "iso639Key")]
        public string Iso639Key { get; set; }

        /// <summary>
        /// Gets or sets start of time frame during which this newsfeed entry is valid.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "validFrom")]
        public System.DateTime ValidFrom { get; set; }

        /// <summary>
        /// Gets or sets end of time frame during which this newsfeed entry is valid.
        /// Optional: if null, entry is valid forever (or until invalidated by the backend).
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "validTo")]
        public System.DateTime? ValidTo { get; set; }

        /// <summary>
        /// Gets or sets the title that shall be displayed before the shortText. Cannot be null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets a very shortext (about 200 characters). Cannot be null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "shortText")]
        public string ShortText { get; set; }

        /// <summary>
        /// Gets or sets the Url of the newsfeed entry's image. May be null if no image is supposed.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "imageUrl")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// Gets or sets the Url of the full newsfeed entry. May be null, in this case the
        /// newsfeed entry should be clickable that it shows the title and shortText.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "contentUrl")]
        public string ContentUrl { get; set; }

        /// <summary>
        /// Gets or sets the createdAt date of the entry.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "createdAt")]
        public System.DateTime CreatedAt { get; set; }

        /// <summary>
        /// Gets or sets entries rowVersion timestamp which is used for concurrency checks.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Iso639Key, Title, ShortText and Timestamp are the only required fields. ImageUrl,
            // ContentUrl and ValidTo may be null, and text length is never checked, so a ShortText
            // far above about 200 characters still validates.
            if (Iso639Key == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Iso639Key");
            }
            if (Title == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Title");
            }
            if (ShortText == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "ShortText");
            }
            // Timestamp is required even for entries that are only read; a response without it
            // fails validation.
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
        }
    }
}
