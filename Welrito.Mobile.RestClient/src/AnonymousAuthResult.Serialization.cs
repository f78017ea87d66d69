/*
 * Converts AnonymousAuthResult to and from JSON with both Newtonsoft.Json and System.Text.Json,
 * using the same property names so that either library can read what the other wrote. Each library
 * gets a writer, a static deserializer and a nested converter, and the converter attributes on the
 * class register those converters. The writers emit configurationAndUser, jwt and jwtExpiration
 * only when Optional.IsDefined accepts them, and they always emit anonymousRefreshToken. The
 * deserializers collect the values that are present and pass them to the internal constructor.
 */
using System.Text.Json;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
using System;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class AnonymousAuthResult : INewtonsoftJsonSerializable
    {
        /// <summary>
        /// Writes the model as a single JSON object through a Newtonsoft JsonWriter. Property names
        /// and formats match the Utf8JsonWriter version below, so the two must be changed together.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(ConfigurationAndUser))
            {
                if (ConfigurationAndUser != null)
                {
                    writer.WritePropertyName("configurationAndUser");
                    writer.WriteObjectValue(ConfigurationAndUser);
                }
                else
                {
                    writer.WriteNull("configurationAndUser");
                }
            }
            if (Optional.IsDefined(Jwt))
            {
                if (Jwt != null)
                {
                    writer.WritePropertyName("jwt");
                    writer.WriteStringValue(Jwt);
                }
                else
                {
                    writer.WriteNull("jwt");
                }
            }
            if (Optional.IsDefined(JwtExpiration))
            {
                if (JwtExpiration != null)
                {
                    writer.WritePropertyName("jwtExpiration");
                    // The "O" round-trip format keeps the offset and full fractional seconds, and
                    // the readers parse with the same format to get the same instant back.
                    writer.WriteStringValue(JwtExpiration.Value, "O");
                }
                else
                {
                    writer.WriteNull("jwtExpiration");
                }
            }
            // Unlike the optional properties, this is written without any defined or null check.
            writer.WritePropertyName("anonymousRefreshToken");
            writer.WriteStringValue(AnonymousRefreshToken);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads a Newtonsoft token property by property, so the order of properties does not
        /// matter. Names it does not recognize are ignored, and if a name appears twice the later
        /// value overwrites the earlier one.
        /// </summary>
        internal static AnonymousAuthResult DeserializeAnonymousAuthResult(JToken element)
        {
            Optional<ConfigurationAndUserResponse> configurationAndUser = default;
            Optional<string> jwt = default;
            Optional<DateTimeOffset?> jwtExpiration = default;
            string anonymousRefreshToken = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("configurationAndUser"))
                {
                    // An explicit JSON null gives the property a null value instead of a parse
                    // attempt.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        configurationAndUser = null;
                        continue;
                    }
                    configurationAndUser = ConfigurationAndUserResponse.DeserializeConfigurationAndUserResponse(property.Item2);
                    continue;
                }
                if (property.NameEquals("jwt"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        jwt = null;
                        continue;
                    }
                    jwt = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("jwtExpiration"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        jwtExpiration = null;
                        continue;
                    }
                    jwtExpiration = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("anonymousRefreshToken"))
                {
                    // There is no null-token branch here, unlike the optional properties.
                    anonymousRefreshToken = property.Item2.GetString();
                    continue;
                }
            }
            // The internal constructor skips the public constructor's null check. A payload
            // without anonymousRefreshToken therefore produces a result whose token is still null.
            return new AnonymousAuthResult(configurationAndUser.Value, jwt.Value, Optional.ToNullable(jwtExpiration), anonymousRefreshToken);
        }

        /// <summary>
        /// Registered on the class through the Newtonsoft JsonConverter attribute, so the
        /// Newtonsoft serializer goes through Write and DeserializeAnonymousAuthResult instead of
        /// reflection.
        /// </summary>
        internal class AnonymousAuthResultNewtonsoftConverter : Newtonsoft.Json.JsonConverter<AnonymousAuthResult>
        {
            public override void WriteJson(JsonWriter writer, AnonymousAuthResult model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model becomes a bare JSON null, because Write would need an instance.
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            public override AnonymousAuthResult ReadJson(JsonReader reader, Type typeToConvert, AnonymousAuthResult existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null token returns null before any object is loaded.
                if (reader.TokenType == JsonToken.Null) return null;
                // JObject.Load reads the whole object first, so the reader must be positioned on
                // an object token, not an array.
                return DeserializeAnonymousAuthResult(JObject.Load(reader));
            }
        }
    }

    public partial class AnonymousAuthResult : IUtf8JsonSerializable
    {
        /// <summary>
        /// As an explicit interface implementation, it can only be called through
        /// IUtf8JsonSerializable, so it does not clash with the public Newtonsoft Write overload.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(ConfigurationAndUser))
            {
                if (ConfigurationAndUser != null)
                {
                    writer.WritePropertyName("configurationAndUser");
                    writer.WriteObjectValue(ConfigurationAndUser);
                }
                else
                {
                    writer.WriteNull("configurationAndUser");
                }
            }
            if (Optional.IsDefined(Jwt))
            {
                if (Jwt != null)
                {
                    writer.WritePropertyName("jwt");
                    writer.WriteStringValue(Jwt);
                }
                else
                {
                    writer.WriteNull("jwt");
                }
            }
            if (Optional.IsDefined(JwtExpiration))
            {
                if (JwtExpiration != null)
                {
                    writer.WritePropertyName("jwtExpiration");
                    writer.WriteStringValue(JwtExpiration.Value, "O");
                }
                else
                {
                    writer.WriteNull("jwtExpiration");
                }
            }
            writer.WritePropertyName("anonymousRefreshToken");
            writer.WriteStringValue(AnonymousRefreshToken);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Mirrors the JToken version for System.Text.Json elements, and handles nulls, duplicates
        /// and unknown names the same way.
        /// </summary>
        internal static AnonymousAuthResult DeserializeAnonymousAuthResult(JsonElement element)
        {
            Optional<ConfigurationAndUserResponse> configurationAndUser = default;
            Optional<string> jwt = default;
            Optional<DateTimeOffset?> jwtExpiration = default;
            string anonymousRefreshToken = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("configurationAndUser"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        configurationAndUser = null;
                        continue;
                    }
                    configurationAndUser = ConfigurationAndUserResponse.DeserializeConfigurationAndUserResponse(property.Value);
                    continue;
                }
                if (property.NameEquals("jwt"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        jwt = null;
                        continue;
                    }
                    jwt = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("jwtExpiration"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        jwtExpiration = null;
                        continue;
                    }
                    // Parses with the same "O" format the writers use.
                    jwtExpiration = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("anonymousRefreshToken"))
                {
                    anonymousRefreshToken = property.Value.GetString();
                    continue;
                }
            }
            return new AnonymousAuthResult(configurationAndUser.Value, jwt.Value, Optional.ToNullable(jwtExpiration), anonymousRefreshToken);
        }

        internal class AnonymousAuthResultConverter : System.Text.Json.Serialization.JsonConverter<AnonymousAuthResult>
        {
            /// <summary>
            /// Unlike the Newtonsoft converter, this makes no null check before delegating to
            /// WriteObjectValue.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, AnonymousAuthResult model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override AnonymousAuthResult Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads one complete JSON value and moves the reader past it. The using
                // disposes the document once deserializing ends, so RootElement must not be kept
                // beyond this method.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeAnonymousAuthResult(document.RootElement);
            }
        }
    }
}
