/*
 * Converts ClientPlaylist to and from JSON along two parallel paths: Write and one
 * DeserializeClientPlaylist over Newtonsoft's JsonWriter and JToken, and
 * IUtf8JsonSerializable.Write and a second DeserializeClientPlaylist over System.Text.Json. Both
 * paths write and match the same five property names, so the two serializers agree on the JSON
 * shape. The nested converter classes, attached to the type by attributes, hand each serializer's
 * read and write calls to these methods, so the properties are only ever touched here.
 */
#nullable disable

using System;
using System.Text.Json;
using Azure.Core;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
using NewtonsoftJsonSerialization = Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions;
using static Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class ClientPlaylist : INewtonsoftJsonSerializable
    {
        /// <summary>
        /// Emits the four required properties without null checks and in a fixed order;
        /// featureImageUrl is the only property that can be left out of the object.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("imageUrl");
            writer.WriteStringValue(ImageUrl);
            // featureImageUrl is written only when Optional.IsDefined accepts the value; otherwise
            // the key is left out of the object entirely instead of being written as null.
            if (Optional.IsDefined(FeatureImageUrl))
            {
                if (FeatureImageUrl != null)
                {
                    writer.WritePropertyName("featureImageUrl");
                    writer.WriteStringValue(FeatureImageUrl);
                }
                else
                {
                    writer.WriteNull("featureImageUrl");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Walks the object's properties once, matching names with NameEquals. Unknown names are
        /// skipped, a repeated name overwrites the earlier value, and a missing name keeps its
        /// default, Guid.Empty for id or null for a string. For example, an object holding only id
        /// and an unknown key yields a playlist with that id and three null names.
        /// </summary>
        internal static ClientPlaylist DeserializeClientPlaylist(Newtonsoft.Json.Linq.JToken element)
        {
            Guid id = default;
            string internalName = default;
            string localizedName = default;
            string imageUrl = default;
            Optional<string> featureImageUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("internalName"))
                {
                    internalName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("imageUrl"))
                {
                    imageUrl = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("featureImageUrl"))
                {
                    // An explicit JSON null is stored as null instead of being passed to
                    // GetString, which keeps "present but null" apart from "absent" while parsing.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        featureImageUrl = null;
                    }
                    else featureImageUrl = property.Item2.GetString();
                    continue;
                }
            }
            // Goes through the internal constructor, which has none of the public constructor's
            // null checks, so incomplete JSON still produces an object instead of throwing
            // ArgumentNullException.
            return new ClientPlaylist(id, internalName, localizedName, imageUrl, featureImageUrl.Value);
        }

        internal class ClientPlaylistNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ClientPlaylist>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, ClientPlaylist model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model becomes a JSON null; ReadJson below reads that null back before
                // JObject.Load, which expects an object.
                if(model == null)writer.WriteNull(); else model.Write(writer);
            }

            /// <summary>
            /// JObject.Load consumes the whole object from the reader, so the serializer can
            /// continue after its closing brace.
            /// </summary>
            public override ClientPlaylist ReadJson(Newtonsoft.Json.JsonReader reader, System.Type typeToConvert, ClientPlaylist existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null) return null;
                return ClientPlaylist.DeserializeClientPlaylist(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        /// <param name="writer"> The JSON writer. </param>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("imageUrl");
            writer.WriteStringValue(ImageUrl);
            // Same optional rule as the Newtonsoft Write above; the two writers have to change
            // together so both serializers keep producing the same JSON.
            if (Optional.IsDefined(FeatureImageUrl))
            {
                if (FeatureImageUrl != null)
                {
                    writer.WritePropertyName("featureImageUrl");
                    writer.WriteStringValue(FeatureImageUrl);
                }
                else
                {
                    writer.WriteNull("featureImageUrl");
                }
            }
            writer.WriteEndObject();
        }

        /// <param name="element"> The JSON element to deserialize. </param>
        internal static ClientPlaylist DeserializeClientPlaylist(JsonElement element)
        {
            Guid id = default;
            string internalName = default;
            string localizedName = default;
            string imageUrl = default;
            Optional<string> featureImageUrl = default;
            // Same matching rules as the JToken overload: unknown keys are ignored, the last of
            // any duplicate keys wins, and missing keys keep their defaults.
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
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("imageUrl"))
                {
                    imageUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("featureImageUrl"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        featureImageUrl = null;
                    }
                    else featureImageUrl = property.Value.GetString();
                    continue;
                }
            }
            return new ClientPlaylist(id, internalName, localizedName, imageUrl, featureImageUrl.Value);
        }

        internal class ClientPlaylistConverter : System.Text.Json.Serialization.JsonConverter<ClientPlaylist>
        {
            public override void Write(Utf8JsonWriter writer, ClientPlaylist model, JsonSerializerOptions options)
            {
                // WriteObjectValue dispatches back to this model's IUtf8JsonSerializable.Write.
                writer.WriteObjectValue(model);
            }


            public override ClientPlaylist Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads exactly one complete JSON value and advances the reader past
                // it. The using disposes the document after DeserializeClientPlaylist returns,
                // which works because the result holds only a Guid and strings already copied out
                // by GetString.
                using var document = JsonDocument.ParseValue(ref reader);
                return ClientPlaylist.DeserializeClientPlaylist(document.RootElement);
            }
        }
    }
}
