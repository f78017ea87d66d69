/*
 * Carries the content of one explanation entry for one language, keyed by Iso639Key: an optional
 * image link, an optional video link and an optional HTML fragment. Validate requires only
 * Iso639Key and Timestamp, so a localization with none of the three content fields set passes.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    public class ExplanationEntryLocalization
    {
        /// <summary>
        /// Initializes a new instance of the ExplanationEntryLocalization class.
        /// </summary>
        public ExplanationEntryLocalization()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ExplanationEntryLocalization class.
        /// </summary>
        public ExplanationEntryLocalization(System.Guid id, System.Guid explanationEntryId, string iso639Key, byte[] timestamp, string imageUrl = default(string), string explanationHtml = default(string), string videoUrl = default(string))
        {
            // imageUrl, explanationHtml and videoUrl are optional parameters defaulting to null.
            // That is why they trail the required ones in the signature, even though they are
            // assigned in a different order.
            Id = id;
            ExplanationEntryId = explanationEntryId;
            Iso639Key = iso639Key;
            ImageUrl = imageUrl;
            ExplanationHtml = explanationHtml;
            Timestamp = timestamp;
            VideoUrl = videoUrl;
        }

        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        [JsonProperty(PropertyName = "explanationEntryId")]
        public System.Guid ExplanationEntryId { get; set; }

        [JsonProperty(PropertyName = "iso639Key")]
        public string Iso639Key { get; set; }

        /// <summary>
        /// ImageUrl and VideoUrl are plain strings; no URL format is checked.
        /// </summary>
        [JsonProperty(PropertyName = "imageUrl")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// ExplanationHtml is held as a raw string; nothing here parses or checks it.
        /// </summary>
        [JsonProperty(PropertyName = "explanationHtml")]
        public string ExplanationHtml { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        [JsonProperty(PropertyName = "videoUrl")]
        public string VideoUrl { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only null is rejected, so an empty Iso639Key passes.
            if (Iso639Key == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Iso639Key");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
        }
    }
}
