/*
 * Maps a tutorial entry, an id with a name, an image URL, a localized name and a localized video
 * URL, to and from JSON for both Newtonsoft.Json and System.Text.Json. Class attributes route each
 * library to a nested converter, which uses the public Write and the JToken deserializer for
 * Newtonsoft, or WriteObjectValue and the JsonElement deserializer for System.Text.Json. Both
 * deserializers end in the only constructor, which validates, so every string property must be
 * present in the payload.
 */
using Azure.Core;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Welrito.Mobile.RestClient.Internal;
using System;
using System.Text.Json;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> A tutorial entry. </summary>
    [JsonConverter(typeof(ClientTutorialEntryNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientTutorialEntryConverter))]
    public class ClientTutorialEntry : Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ClientTutorialEntry"/>.
        /// </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="internalName"/>, <paramref name="imageUrl"/>, <paramref name="localizedName"/> or <paramref name="localizedVideoUrl"/> is null. </exception>
        public ClientTutorialEntry(Guid id, string internalName, string imageUrl, string localizedName, string localizedVideoUrl)
        {
            // Only the four strings are checked, in parameter order, so the exception names the
            // first null one; the Guid id cannot be null and is taken as given.
            if (internalName == null)
            {
                throw new ArgumentNullException(nameof(internalName));
            }
            if (imageUrl == null)
            {
                throw new ArgumentNullException(nameof(imageUrl));
            }
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (localizedVideoUrl == null)
            {
                throw new ArgumentNullException(nameof(localizedVideoUrl));
            }

            Id = id;
            InternalName = internalName;
            ImageUrl = imageUrl;
            LocalizedName = localizedName;
            LocalizedVideoUrl = localizedVideoUrl;
        }

        /// <summary>
        /// Setters do not validate, so a null assigned after construction bypasses the
        /// constructor's checks.
        /// </summary>
        public Guid Id { get; set; }
        public string InternalName { get; set; }
        public string ImageUrl { get; set; }
        public string LocalizedName { get; set; }
        public string LocalizedVideoUrl { get; set; }
        /// <summary>
        /// Writes the five properties in a fixed order; the deserializers match by name, so this
        /// order is not required when reading.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("imageUrl");
            writer.WriteStringValue(ImageUrl);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("localizedVideoUrl");
            writer.WriteStringValue(LocalizedVideoUrl);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Matches the five known names and skips any other; when a name repeats, the later value
        /// overwrites the earlier. Example: {"internalName":"a","imageUrl":"b","localizedName":"c"}
        /// has no localizedVideoUrl, so the constructor throws ArgumentNullException for that
        /// parameter.
        /// </summary>
        internal static ClientTutorialEntry DeserializeClientTutorialEntry(JToken element)
        {
            Guid id = default;
            string internalName = null;
            string imageUrl = null;
            string localizedName = null;
            string localizedVideoUrl = null;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    // An absent id leaves the local at its default Guid, which the constructor
                    // accepts without complaint.
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("internalName"))
                {
                    internalName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("imageUrl"))
                {
                    imageUrl = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("localizedVideoUrl"))
                {
                    localizedVideoUrl = property.Item2.GetString();
                    continue;
                }
            }
            // Goes through the public constructor, the only one this class has, so a missing
            // string fails here instead of producing a partial entry.
            return new ClientTutorialEntry(id, internalName, imageUrl, localizedName, localizedVideoUrl);
        }

        /// <summary>
        /// Explicit IUtf8JsonSerializable implementation, reachable only through that interface; it
        /// repeats the Newtonsoft Write and must change along with it.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("imageUrl");
            writer.WriteStringValue(ImageUrl);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("localizedVideoUrl");
            writer.WriteStringValue(LocalizedVideoUrl);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same rules as the JToken overload; GetGuid throws when id is not a GUID string, and
        /// GetString returns null for a JSON null, which the constructor then rejects.
        /// </summary>
        internal static ClientTutorialEntry DeserializeClientTutorialEntry(JsonElement element)
        {
            Guid id = default;
            string internalName = null;
            string imageUrl = null;
            string localizedName = null;
            string localizedVideoUrl = null;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("internalName"))
                {
                    internalName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("imageUrl"))
                {
                    imageUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("localizedVideoUrl"))
                {
                    localizedVideoUrl = property.Value.GetString();
                    continue;
                }
            }
            return new ClientTutorialEntry(id, internalName, imageUrl, localizedName, localizedVideoUrl);
        }

        internal class ClientTutorialEntryNewtonsoftConverter : JsonConverter<ClientTutorialEntry>
        {
            /// <summary>
            /// A null model is written as a JSON null instead of reaching Write, which would
            /// dereference it.
            /// </summary>
            public override void WriteJson(JsonWriter writer, ClientTutorialEntry model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                model.Write(writer);
            }

            #region Implementation of JsonConverter<ClientTutorialEntry>

            /// <summary>
            /// existingValue and hasExistingValue are ignored; a new entry is built on every read.
            /// </summary>
            public override ClientTutorialEntry ReadJson(JsonReader reader, Type typeToConvert, ClientTutorialEntry existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                // JObject.Load throws on a non-object value.
                JToken token = JObject.Load(reader);
                return DeserializeClientTutorialEntry(token);
            }
            #endregion
        }

        /// <inheritdoc/>
        internal class ClientTutorialEntryConverter : System.Text.Json.Serialization.JsonConverter<ClientTutorialEntry>
        {
            /// <summary>
            /// System.Text.Json by default does not call a converter for a null reference, so no
            /// null branch is needed before WriteObjectValue.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, ClientTutorialEntry model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            #region Implementation of System.Text.Json.Serialization.JsonConverter<ClientTutorialEntry>

            public override ClientTutorialEntry Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using JsonDocument document = JsonDocument.ParseValue(ref reader);
                // ParseValue consumes one whole value and advances the reader past it; the entry
                // keeps only new strings and a Guid, so disposing the document afterward does not
                // affect it.
                return DeserializeClientTutorialEntry(document.RootElement);
            }
            #endregion
        }
    }
}
