/*
 * Models an app-store entry as a required Guid id and two required URL strings, and converts it to
 * and from JSON with both System.Text.Json and Newtonsoft.Json. Each library's serializer reaches
 * a nested converter through the attributes. The converter calls the matching Write method or the
 * matching static DeserializeClientAppStoreInstance overload. No property is optional, so both
 * writers always emit all three. The type has only the public constructor, so its null checks also
 * apply to deserialized input.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// These attributes send serialization of this type in either library through the nested
    /// converters below.
    /// </summary>
    [JsonConverter(typeof(ClientAppStoreInstanceConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(ClientAppStoreInstanceNewtonsoftConverter))]
    public class ClientAppStoreInstance : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="ClientAppStoreInstance"/>. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="appStoreUrl"> The appStoreUrl. </param>
        /// <param name="reviewUrl"> The reviewUrl. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="appStoreUrl"/> or <paramref name="reviewUrl"/> is null. </exception>
        public ClientAppStoreInstance(Guid id, string appStoreUrl, string reviewUrl)
        {
            // Only the URLs are checked. A Guid cannot be null, so Guid.Empty is accepted as an
            // id.
            if (appStoreUrl == null)
            {
                throw new ArgumentNullException(nameof(appStoreUrl));
            }
            if (reviewUrl == null)
            {
                throw new ArgumentNullException(nameof(reviewUrl));
            }

            Id = id;
            AppStoreUrl = appStoreUrl;
            ReviewUrl = reviewUrl;
        }

        /// <summary> Gets or sets the id. </summary>
        public Guid Id { get; set; }
        /// <summary> Gets or sets the appStoreUrl. </summary>
        public string AppStoreUrl { get; set; }
        /// <summary> Gets or sets the reviewUrl. </summary>
        public string ReviewUrl { get; set; }

        /// <summary>
        /// Writes id, appStoreUrl and reviewUrl unconditionally. The UTF-8 writer below emits the
        /// same names in the same order.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("appStoreUrl");
            writer.WriteStringValue(AppStoreUrl);
            writer.WritePropertyName("reviewUrl");
            writer.WriteStringValue(ReviewUrl);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Matches the three known names and skips any other property. A repeated name overwrites
        /// the earlier value, and a missing id leaves Guid.Empty.
        /// </summary>
        internal static ClientAppStoreInstance DeserializeClientAppStoreInstance(Newtonsoft.Json.Linq.JToken element)
        {
            Guid id = default;
            string appStoreUrl = default;
            string reviewUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("appStoreUrl"))
                {
                    appStoreUrl = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("reviewUrl"))
                {
                    reviewUrl = property.Item2.GetString();
                    continue;
                }
            }
            // Deserialization goes through the public constructor. An object such as {"id": …,
            // "appStoreUrl": "a"} with no reviewUrl therefore throws ArgumentNullException for
            // reviewUrl, and so does a reviewUrl sent as JSON null.
            return new ClientAppStoreInstance(id, appStoreUrl, reviewUrl);
        }

        /// <summary>
        /// This is an explicit interface implementation, so it is called only through the
        /// IUtf8JsonSerializable cast in the converter.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("appStoreUrl");
            writer.WriteStringValue(AppStoreUrl);
            writer.WritePropertyName("reviewUrl");
            writer.WriteStringValue(ReviewUrl);
            writer.WriteEndObject();
        }

        /// <summary>
        /// This is the JsonElement version of the reader, with the same matching rules.
        /// JsonElement.GetGuid throws on a value that is not a GUID string.
        /// </summary>
        internal static ClientAppStoreInstance DeserializeClientAppStoreInstance(JsonElement element)
        {
            Guid id = default;
            string appStoreUrl = default;
            string reviewUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("appStoreUrl"))
                {
                    appStoreUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("reviewUrl"))
                {
                    reviewUrl = property.Value.GetString();
                    continue;
                }
            }
            return new ClientAppStoreInstance(id, appStoreUrl, reviewUrl);
        }

        internal class ClientAppStoreInstanceConverter : JsonConverter<ClientAppStoreInstance>
        {
            public override void Write(Utf8JsonWriter writer, ClientAppStoreInstance model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue((IUtf8JsonSerializable)model);
            }
            public override ClientAppStoreInstance Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // The document is parsed from the reader's current value and disposed when this
                // method returns, after the model has been built from its root element.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeClientAppStoreInstance(document.RootElement);
            }
        }

        internal class ClientAppStoreInstanceNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ClientAppStoreInstance>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, ClientAppStoreInstance model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model becomes JSON null instead of reaching Write.
                if (model is null) writer.WriteNull(); else model.Write(writer);
            }
            public override ClientAppStoreInstance ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, ClientAppStoreInstance existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null for this type produces null, matching what WriteJson emits.
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null) return null;
                // existingValue is ignored, so each read returns a new instance built from the
                // loaded object.
                return DeserializeClientAppStoreInstance(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }
    }
}
