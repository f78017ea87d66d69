/*
 * Converts an object holding two strings, an email and a picture URL, to and from JSON, with
 * parallel code for Newtonsoft.Json and System.Text.Json. The two class attributes send each
 * library's serializer to its own nested converter. The Newtonsoft converter calls
 * Write(JsonWriter) and the JToken deserializer. The System.Text.Json converter parses into a
 * JsonDocument and calls the JsonElement deserializer. Both writers emit the same keys in the same
 * order, and both readers accept keys in any order and skip unknown ones, so renaming a key means
 * editing all four methods.
 */
using System;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [JsonConverter(typeof(FacebookUserInfoNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(FacebookUserInfoConverter))]
    public class FacebookUserInfo : INewtonsoftJsonSerializable, Azure.Core.IUtf8JsonSerializable
    {
        /// <summary>
        /// Leaves Email and PictureUrl null; callers building a model by hand use this constructor,
        /// since the two-argument one is internal.
        /// </summary>
        public FacebookUserInfo()
        {
        }

        /// <summary>
        /// Called by both deserializers; it assigns without checks, so null or empty strings pass
        /// straight through.
        /// </summary>
        internal FacebookUserInfo(string email, string pictureUrl)
        {
            Email = email;
            PictureUrl = pictureUrl;
        }

        public string Email { get; set; }
        public string PictureUrl { get; set; }

        /// <summary>
        /// Newtonsoft path, reached through WriteJson in the nested converter. A property is
        /// written only when Optional.IsDefined accepts it, and inside that test a null value
        /// produces an explicit JSON null under its key rather than dropping the key. The key names
        /// must match the ones the deserializers look for, or a round trip loses the value.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(Email))
            {
                if (Email != null)
                {
                    writer.WritePropertyName("email");
                    writer.WriteStringValue(Email);
                }
                else
                {
                    writer.WriteNull("email");
                }
            }
            if (Optional.IsDefined(PictureUrl))
            {
                if (PictureUrl != null)
                {
                    writer.WritePropertyName("pictureUrl");
                    writer.WriteStringValue(PictureUrl);
                }
                else
                {
                    writer.WriteNull("pictureUrl");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads a JToken holding a JSON object. Each property is matched by exact name; an unknown
        /// key falls through both tests and is skipped, and a repeated key overwrites the earlier
        /// value. A key that never appears leaves its Optional at default, and that Optional's
        /// Value is what reaches the constructor.
        /// </summary>
        internal static FacebookUserInfo DeserializeFacebookUserInfo(JToken element)
        {
            Optional<string> email = default;
            Optional<string> pictureUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("email"))
                {
                    // A JSON null is caught before GetString is called and is assigned as a null
                    // string.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        email = (string)null;
                        continue;
                    }
                    email = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("pictureUrl"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        pictureUrl = (string)null;
                        continue;
                    }
                    pictureUrl = property.Item2.GetString();
                    continue;
                }
            }
            return new FacebookUserInfo(email.Value, pictureUrl.Value);
        }

        /// <summary>
        /// Explicit interface implementation, so it can only be called through an
        /// IUtf8JsonSerializable reference. It mirrors Write(JsonWriter) key for key, and the two
        /// must be edited together.
        /// </summary>
        void Azure.Core.IUtf8JsonSerializable.Write(System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(Email))
            {
                if (Email != null)
                {
                    writer.WritePropertyName("email");
                    writer.WriteStringValue(Email);
                }
                else
                {
                    writer.WriteNull("email");
                }
            }
            if (Optional.IsDefined(PictureUrl))
            {
                if (PictureUrl != null)
                {
                    writer.WritePropertyName("pictureUrl");
                    writer.WriteStringValue(PictureUrl);
                }
                else
                {
                    writer.WriteNull("pictureUrl");
                }
            }
            writer.WriteEndObject();
        }
        /// <summary>
        /// The System.Text.Json counterpart of the JToken reader, with the same keys and rules;
        /// property.Value plays the part of Item2 there. JsonElement.GetString throws
        /// InvalidOperationException when the value is neither a string nor null, for example
        /// {"email": 5}.
        /// </summary>
        internal static FacebookUserInfo DeserializeFacebookUserInfo(System.Text.Json.JsonElement element)
        {
            Optional<string> email = default;
            Optional<string> pictureUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("email"))
                {
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        email = (string)null;
                        continue;
                    }
                    email = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("pictureUrl"))
                {
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        pictureUrl = (string)null;
                        continue;
                    }
                    pictureUrl = property.Value.GetString();
                    continue;
                }
            }
            return new FacebookUserInfo(email.Value, pictureUrl.Value);
        }
        internal class FacebookUserInfoNewtonsoftConverter : JsonConverter<FacebookUserInfo>
        {
            public override void WriteJson(JsonWriter writer, FacebookUserInfo model, JsonSerializer options)
            {
                // A null model becomes a bare JSON null, not an empty object.
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            /// <summary>
            /// A JSON null yields null; otherwise the reader is loaded into a JObject first. The
            /// existing value is ignored, so nothing is populated in place.
            /// </summary>
            public override FacebookUserInfo ReadJson(JsonReader reader, global::System.Type typeToConvert, FacebookUserInfo existingValue, bool hasExistingValue, JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                // JObject.Load throws JsonReaderException when the current token does not start an
                // object, for example a top-level string.
                return DeserializeFacebookUserInfo(JObject.Load(reader));
            }
        }

        internal class FacebookUserInfoConverter : System.Text.Json.Serialization.JsonConverter<FacebookUserInfo>
        {
            public override void Write(System.Text.Json.Utf8JsonWriter writer, FacebookUserInfo model, System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override FacebookUserInfo Read(ref System.Text.Json.Utf8JsonReader reader, global::System.Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue consumes one complete JSON value and moves the reader past it. The
                // document holds pooled memory, so the using disposes it once GetString has copied
                // the strings out. No null check is needed here, because for a reference type with
                // HandleNull left at its default, System.Text.Json returns null for a JSON null
                // without calling Read.
                using var document = System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeFacebookUserInfo(document.RootElement);
            }
        }
    }
}
