/*
 * Describes one item of an explanation's entry list: an id, an integer Type, an AutoContinue flag
 * and three optional localized strings for an image URL, explanation HTML and a video URL, with
 * JSON support through both Newtonsoft.Json and System.Text.Json. Converters picked by the class
 * attributes send writing to the two Write methods and reading to the two
 * DeserializeClientExplanationEntry overloads, which share the same names and rules. The three
 * strings, unlike the other fields, may be absent or explicitly null; the readers collect them in
 * Optional<string> locals and pass only their Value on. The public constructor sets only the
 * required fields and leaves the strings null, and the public setters can fill them later.
 */
#nullable disable

using System;
using Azure.Core;
using Newtonsoft.Json;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> The ClientExplanationEntry. </summary>
    [JsonConverter(typeof(ClientExplanationEntry.ClientExplanationEntryNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientExplanationEntry.ClientExplanationEntryConverter))]
    public class ClientExplanationEntry : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Newtonsoft.Json adapter: a null model writes JSON null and a null token reads as null,
        /// while everything else is delegated to the model.
        /// </summary>
        internal class ClientExplanationEntryNewtonsoftConverter : JsonConverter<ClientExplanationEntry>
        {
            public override void WriteJson(JsonWriter writer, ClientExplanationEntry model, JsonSerializer options)
            {
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override ClientExplanationEntry ReadJson(JsonReader reader, Type typeToConvert, ClientExplanationEntry existingValue, bool hasExistingValue, JsonSerializer options)
            {
                // JObject.Load needs the reader at the start of an object and throws otherwise, so
                // an array or plain value fails here.
                if (reader.TokenType == JsonToken.Null)
                    return null;
                return DeserializeClientExplanationEntry(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        internal class ClientExplanationEntryConverter : System.Text.Json.Serialization.JsonConverter<ClientExplanationEntry>
        {
            public override void Write(System.Text.Json.Utf8JsonWriter writer, ClientExplanationEntry model, System.Text.Json.JsonSerializerOptions options)
            {
                // With default settings System.Text.Json doesn't pass null values to this
                // converter, so the cast receives an object and uses the explicit interface Write.
                writer.WriteObjectValue((IUtf8JsonSerializable)model);
            }

            public override ClientExplanationEntry Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // The parsed document is disposed when the method returns; the entry is fully
                // built from RootElement before then, and its strings are new copies made by
                // GetString.
                using var document = System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeClientExplanationEntry(document.RootElement);
            }
        }
        /// <summary> Initializes a new instance of <see cref="ClientExplanationEntry"/>. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="type"> The type. </param>
        /// <param name="autoContinue"> The auto continue. </param>
        public ClientExplanationEntry(Guid id, int type, bool autoContinue)
        {
            // Only the three required values are set; the localized strings keep their null
            // defaults until a setter assigns them.
            Id = id;
            Type = type;
            AutoContinue = autoContinue;
        }

        /// <summary> Initializes a new instance of <see cref="ClientExplanationEntry"/>. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="localizedImageUrl"> The localized image url. </param>
        /// <param name="localizedExplanationHtml"> The localized explanation html. </param>
        /// <param name="localizedVideoUrl"> The localized video url. </param>
        /// <param name="type"> The type. </param>
        /// <param name="autoContinue"> The auto continue. </param>
        internal ClientExplanationEntry(Guid id, string localizedImageUrl, string localizedExplanationHtml, string localizedVideoUrl, int type, bool autoContinue)
        {
            // The deserializers use this constructor, which stores all six values exactly as
            // decoded, so null strings stay null.
            Id = id;
            LocalizedImageUrl = localizedImageUrl;
            LocalizedExplanationHtml = localizedExplanationHtml;
            LocalizedVideoUrl = localizedVideoUrl;
            Type = type;
            AutoContinue = autoContinue;
        }

        /// <summary> Gets or sets the id. </summary>
        public Guid Id { get; set; }

        /// <summary> Gets or sets the localized image url. </summary>
        public string LocalizedImageUrl { get; set; }

        /// <summary> Gets or sets the localized explanation html. </summary>
        public string LocalizedExplanationHtml { get; set; }

        /// <summary> Gets or sets the localized video url. </summary>
        public string LocalizedVideoUrl { get; set; }

        /// <summary> Gets or sets the type. </summary>
        public int Type { get; set; }

        /// <summary> Gets or sets the auto continue. </summary>
        public bool AutoContinue { get; set; }

        /// <summary>
        /// The id, type and autoContinue properties are always written, while each localized string
        /// is written only when Optional.IsDefined accepts it, in the fixed order image, HTML,
        /// video.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            // The outer check decides whether the property appears at all; the inner one then
            // writes either the string or an explicit JSON null under the same name.
            if (Optional.IsDefined(LocalizedImageUrl))
            {
                if (LocalizedImageUrl != null)
                {
                    writer.WritePropertyName("localizedImageUrl");
                    writer.WriteStringValue(LocalizedImageUrl);
                }
                else
                {
                    writer.WriteNull("localizedImageUrl");
                }
            }
            if (Optional.IsDefined(LocalizedExplanationHtml))
            {
                if (LocalizedExplanationHtml != null)
                {
                    writer.WritePropertyName("localizedExplanationHtml");
                    writer.WriteStringValue(LocalizedExplanationHtml);
                }
                else
                {
                    writer.WriteNull("localizedExplanationHtml");
                }
            }
            if (Optional.IsDefined(LocalizedVideoUrl))
            {
                if (LocalizedVideoUrl != null)
                {
                    writer.WritePropertyName("localizedVideoUrl");
                    writer.WriteStringValue(LocalizedVideoUrl);
                }
                else
                {
                    writer.WriteNull("localizedVideoUrl");
                }
            }
            // Type is written as a plain JSON number; this class gives its values no meaning of
            // its own.
            writer.WritePropertyName("type");
            writer.WriteNumberValue(Type);
            writer.WritePropertyName("autoContinue");
            writer.WriteBooleanValue(AutoContinue);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads a JSON object into an entry in one pass, ignoring unknown names and keeping the
        /// last value when a name repeats. Absent required fields fall back to defaults instead of
        /// failing: id to the default Guid, type to 0 and autoContinue to false, since no
        /// constructor check rejects them.
        /// </summary>
        internal static ClientExplanationEntry DeserializeClientExplanationEntry(Newtonsoft.Json.Linq.JToken element)
        {
            Guid id = default;
            // Optional<string> locals can tell a property that was never seen from one seen as
            // null, although only the plain string reaches the model.
            Optional<string> localizedImageUrl = default;
            Optional<string> localizedExplanationHtml = default;
            Optional<string> localizedVideoUrl = default;
            int type = default;
            bool autoContinue = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("localizedImageUrl"))
                {
                    // An explicit JSON null is caught before the value is read and stored as a
                    // null string, so the string helper isn't asked to convert a null token.
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        localizedImageUrl = (string)null;
                        continue;
                    }
                    // A non-null value is read as a string and wrapped into the Optional by
                    // implicit conversion.
                    localizedImageUrl = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("localizedExplanationHtml"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        localizedExplanationHtml = (string)null;
                        continue;
                    }
                    localizedExplanationHtml = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("localizedVideoUrl"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        localizedVideoUrl = (string)null;
                        continue;
                    }
                    localizedVideoUrl = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("type"))
                {
                    // The type is read as a 32-bit integer; on the JsonElement path, GetInt32
                    // throws FormatException for fractional or out-of-range numbers.
                    type = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("autoContinue"))
                {
                    autoContinue = property.Item2.GetBoolean();
                    continue;
                }
            }
            // The constructor receives each Optional's Value, so the entry keeps a plain string
            // per field and has no separate record of whether the property was present.
            return new ClientExplanationEntry(id, localizedImageUrl.Value, localizedExplanationHtml.Value, localizedVideoUrl.Value, type, autoContinue);
        }

        /// <summary>
        /// Explicit interface Write used by the System.Text.Json converter; it mirrors the
        /// Newtonsoft.Json Write property for property, so both libraries emit the same JSON.
        /// </summary>
        void IUtf8JsonSerializable.Write(System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            if (Optional.IsDefined(LocalizedImageUrl))
            {
                if (LocalizedImageUrl != null)
                {
                    writer.WritePropertyName("localizedImageUrl");
                    writer.WriteStringValue(LocalizedImageUrl);
                }
                else
                {
                    writer.WriteNull("localizedImageUrl");
                }
            }
            if (Optional.IsDefined(LocalizedExplanationHtml))
            {
                if (LocalizedExplanationHtml != null)
                {
                    writer.WritePropertyName("localizedExplanationHtml");
                    writer.WriteStringValue(LocalizedExplanationHtml);
                }
                else
                {
                    writer.WriteNull("localizedExplanationHtml");
                }
            }
            if (Optional.IsDefined(LocalizedVideoUrl))
            {
                if (LocalizedVideoUrl != null)
                {
                    writer.WritePropertyName("localizedVideoUrl");
                    writer.WriteStringValue(LocalizedVideoUrl);
                }
                else
                {
                    writer.WriteNull("localizedVideoUrl");
                }
            }
            writer.WritePropertyName("type");
            writer.WriteNumberValue(Type);
            writer.WritePropertyName("autoContinue");
            writer.WriteBooleanValue(AutoContinue);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The JsonElement version of the reader, with the same rules; its values come from the
        /// standard JsonElement getters.
        /// </summary>
        internal static ClientExplanationEntry DeserializeClientExplanationEntry(System.Text.Json.JsonElement element)
        {
            Guid id = default;
            Optional<string> localizedImageUrl = default;
            Optional<string> localizedExplanationHtml = default;
            Optional<string> localizedVideoUrl = default;
            int type = default;
            bool autoContinue = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("localizedImageUrl"))
                {
                    // ValueKind is checked first, so an explicit null is stored as null before
                    // GetString runs.
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        localizedImageUrl = (string)null;
                        continue;
                    }
                    // JsonElement.GetString throws InvalidOperationException when the value is a
                    // number, boolean, object or array, so a non-string localized field fails the
                    // whole read.
                    localizedImageUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("localizedExplanationHtml"))
                {
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        localizedExplanationHtml = (string)null;
                        continue;
                    }
                    localizedExplanationHtml = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("localizedVideoUrl"))
                {
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        localizedVideoUrl = (string)null;
                        continue;
                    }
                    localizedVideoUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("type"))
                {
                    type = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("autoContinue"))
                {
                    // GetBoolean accepts only the literals true and false and throws
                    // InvalidOperationException otherwise.
                    autoContinue = property.Value.GetBoolean();
                    continue;
                }
            }
            // Builds the entry exactly as the JToken path does, passing the Optional values
            // through the internal constructor.
            return new ClientExplanationEntry(id, localizedImageUrl.Value, localizedExplanationHtml.Value, localizedVideoUrl.Value, type, autoContinue);
        }
    }
}
