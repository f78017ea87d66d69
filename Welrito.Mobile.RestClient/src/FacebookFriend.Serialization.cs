/*
 * Converts FacebookFriend, a pair of id and name strings, to and from JSON for System.Text.Json
 * and Newtonsoft.Json. It has the same shape as the other serialization partials: two writers that
 * emit id and name, two deserializers that map an object's properties back, and two nested
 * converters that delegate to them. Both writers and both deserializers spell the property names
 * separately, so any change must be made in all four.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using System;
    using System.Buffers;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Text.Json;
    using Azure;
    using Azure.Core;
    using global::Newtonsoft.Json;
    using global::Newtonsoft.Json.Linq;
    using Welrito.Mobile.RestClient.Internal;

    public partial class FacebookFriend : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Newtonsoft writer, called by FacebookFriendNewtonsoftConverter.WriteJson. A property
        /// that Optional.IsDefined reports undefined is left out. One that is written but null
        /// appears as an explicit JSON null.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(Id))
            {
                if (Id != null)
                {
                    writer.WritePropertyName("id");
                    writer.WriteStringValue(Id);
                }
                else
                {
                    writer.WriteNull("id");
                }
            }
            if (Optional.IsDefined(Name))
            {
                if (Name != null)
                {
                    writer.WritePropertyName("name");
                    writer.WriteStringValue(Name);
                }
                else
                {
                    writer.WriteNull("name");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads a System.Text.Json object. Id and name keep their default Optional when absent,
        /// become null when sent as null, and otherwise take the string. Unknown names are ignored,
        /// and a repeated name keeps its last value. A non-object element makes EnumerateObject
        /// throw InvalidOperationException.
        /// </summary>
        internal static FacebookFriend DeserializeFacebookFriend(JsonElement element)
        {
            Optional<string> id = default;
            Optional<string> name = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        id = null;
                        continue;
                    }
                    id = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("name"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        name = null;
                        continue;
                    }
                    name = property.Value.GetString();
                    continue;
                }
            }
            return new FacebookFriend(id.Value, name.Value);
        }

        /// <summary>
        /// Newtonsoft counterpart, fed by ReadJson with the loaded JObject. Its name checks and
        /// null handling must stay in step with the JsonElement overload.
        /// </summary>
        internal static FacebookFriend DeserializeFacebookFriend(JToken element)
        {
            Optional<string> id = default;
            Optional<string> name = default;

            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    if (property.Value.Type == JTokenType.Null)
                    {
                        id = null;
                        continue;
                    }
                    id = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("name"))
                {
                    if (property.Value.Type == JTokenType.Null)
                    {
                        name = null;
                        continue;
                    }
                    name = property.Value.GetString();
                    continue;
                }
            }
            return new FacebookFriend(id.Value, name.Value);
        }

        internal class FacebookFriendNewtonsoftConverter : JsonConverter<FacebookFriend>
        {
            public override void WriteJson(JsonWriter writer, FacebookFriend model, global::Newtonsoft.Json.JsonSerializer options)
            {
                // A null friend becomes a bare JSON null token, so Write is never called on a null
                // model.
                if (model != null)
                    model.Write(writer);
                else
                    writer.WriteNull();
            }

            public override FacebookFriend ReadJson(JsonReader reader, Type typeToConvert, FacebookFriend existingValue, bool hasExistingValue, global::Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                // JObject.Load needs the reader on an object, so a JSON null is returned as null
                // before it.
                return DeserializeFacebookFriend(JObject.Load(reader));
            }
        }

        /// <summary>
        /// Explicit IUtf8JsonSerializable implementation with the same output as the Newtonsoft
        /// Write. Because it is explicit, it can be called only through the interface.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(Id))
            {
                if (Id != null)
                {
                    writer.WritePropertyName("id");
                    writer.WriteStringValue(Id);
                }
                else
                {
                    writer.WriteNull("id");
                }
            }
            if (Optional.IsDefined(Name))
            {
                if (Name != null)
                {
                    writer.WritePropertyName("name");
                    writer.WriteStringValue(Name);
                }
                else
                {
                    writer.WriteNull("name");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Bound through the System.Text.Json attribute. With the default HandleNull of false,
        /// nulls are handled by the serializer before Write or Read is reached.
        /// </summary>
        internal class FacebookFriendConverter : System.Text.Json.Serialization.JsonConverter<FacebookFriend>
        {
            public override void Write(Utf8JsonWriter writer, FacebookFriend model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override FacebookFriend Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes one whole JSON value and leaves the reader after it. The
                // document is disposed when Read returns, so the model is built from its root
                // element first.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeFacebookFriend(document.RootElement);
            }
        }
    }
}
