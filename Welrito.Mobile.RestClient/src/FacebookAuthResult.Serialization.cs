/*
 * Converts FacebookAuthResult to and from JSON for both System.Text.Json and Newtonsoft.Json. Each
 * library has three pieces: a writer that emits configurationAndUser, jwt, jwtExpiration and
 * error; a deserializer that walks an object's properties back into the model; and a nested
 * converter that the class attributes point at. The converters do no field work themselves.
 * Writing calls the matching Write method, and reading loads one JSON value into a tree and passes
 * it to the matching deserializer. The two writers and the two deserializers each spell out the
 * same names and null rules, so a property renamed or added in one must be changed in all four.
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

    public partial class FacebookAuthResult : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Newtonsoft writer, called by FacebookAuthResultNewtonsoftConverter.WriteJson. A property
        /// is left out of the object entirely when Optional.IsDefined reports it undefined. When it
        /// is written and its value is null, it appears as an explicit JSON null under the same
        /// name rather than being dropped.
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
                    // The "O" round-trip format keeps the offset and fractional seconds. It
                    // matches the "O" given to GetDateTimeOffset on read, so a written value
                    // parses back to the same instant and offset.
                    writer.WriteStringValue(JwtExpiration.Value, "O");
                }
                else
                {
                    writer.WriteNull("jwtExpiration");
                }
            }
            if (Optional.IsDefined(Error))
            {
                if (Error != null)
                {
                    writer.WritePropertyName("error");
                    writer.WriteObjectValue(Error);
                }
                else
                {
                    writer.WriteNull("error");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Builds a model from a System.Text.Json element, which must be a JSON object;
        /// EnumerateObject throws InvalidOperationException for any other kind. Each local starts
        /// as a default Optional, so a property missing from the input stays undefined, while one
        /// sent as null is set to null. Names are matched exactly and unknown names are skipped. If
        /// a name repeats, the last occurrence wins because each match overwrites the local.
        /// </summary>
        internal static FacebookAuthResult DeserializeFacebookAuthResult(JsonElement element)
        {
            Optional<ConfigurationAndUserResponse> configurationAndUser = default;
            Optional<string> jwt = default;
            Optional<DateTimeOffset?> jwtExpiration = default;
            Optional<FacebookAuthError> error = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("configurationAndUser"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        configurationAndUser = null;
                        continue;
                    }
                    // Nested objects go to their own type's deserializer, so a change to that
                    // type's JSON shape needs no change here.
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
                    jwtExpiration = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("error"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        error = null;
                        continue;
                    }
                    error = FacebookAuthError.DeserializeFacebookAuthError(property.Value);
                    continue;
                }
            }
            // Optional.ToNullable unwraps the Optional of DateTimeOffset? into the plain nullable
            // that the internal constructor takes; the other three pass their Value straight
            // through.
            return new FacebookAuthResult(configurationAndUser.Value, jwt.Value, Optional.ToNullable(jwtExpiration), error.Value);
        }

        /// <summary>
        /// Same mapping as the JsonElement overload, but over the Newtonsoft token loaded by
        /// ReadJson. The names and null handling of the two loops must stay in step.
        /// </summary>
        internal static FacebookAuthResult DeserializeFacebookAuthResult(JToken element)
        {
            Optional<ConfigurationAndUserResponse> configurationAndUser = default;
            Optional<string> jwt = default;
            Optional<DateTimeOffset?> jwtExpiration = default;
            Optional<FacebookAuthError> error = default;

            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("configurationAndUser"))
                {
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
                if (property.NameEquals("error"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        error = null;
                        continue;
                    }
                    error = FacebookAuthError.DeserializeFacebookAuthError(property.Item2);
                    continue;
                }
            }
            return new FacebookAuthResult(configurationAndUser.Value, jwt.Value, Optional.ToNullable(jwtExpiration), error.Value);
        }

        /// <summary>
        /// Bound through the Newtonsoft JsonConverter attribute on the class, so every Newtonsoft
        /// serialize or deserialize of FacebookAuthResult passes through here.
        /// </summary>
        internal class FacebookAuthResultNewtonsoftConverter : JsonConverter<FacebookAuthResult>
        {
            public override void WriteJson(JsonWriter writer, FacebookAuthResult model, global::Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as a bare JSON null token instead of calling Write on
                // it.
                if (model != null)
                    model.Write(writer);
                else
                    writer.WriteNull();
            }

            public override FacebookAuthResult ReadJson(JsonReader reader, Type typeToConvert, FacebookAuthResult existingValue, bool hasExistingValue, global::Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                // JObject.Load needs the reader on an object, or before one.
                return DeserializeFacebookAuthResult(JObject.Load(reader));
            }
        }

        /// <summary>
        /// Explicit IUtf8JsonSerializable implementation with the same output as the Newtonsoft
        /// Write above. Because it is explicit, it is reachable only through an
        /// IUtf8JsonSerializable reference, not through a FacebookAuthResult variable.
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
            if (Optional.IsDefined(Error))
            {
                if (Error != null)
                {
                    writer.WritePropertyName("error");
                    writer.WriteObjectValue(Error);
                }
                else
                {
                    writer.WriteNull("error");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Bound through the System.Text.Json attribute on the class. With the library's default
        /// HandleNull of false for reference types, a null model or a JSON null is handled by the
        /// serializer and never reaches Write or Read.
        /// </summary>
        internal class FacebookAuthResultConverter : System.Text.Json.Serialization.JsonConverter<FacebookAuthResult>
        {
            public override void Write(Utf8JsonWriter writer, FacebookAuthResult model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override FacebookAuthResult Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads exactly one complete JSON value and leaves the reader after it,
                // as a converter's Read must. The document is disposed when Read returns, and its
                // elements are invalid after that, so the model is fully built before returning,
                // with its strings copied out by GetString.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeFacebookAuthResult(document.RootElement);
            }
        }
    }
}
