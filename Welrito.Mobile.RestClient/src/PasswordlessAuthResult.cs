/*
 * Holds a JWT, its optional expiry, a refresh token and a nested configuration-and-user response,
 * and converts that data to and from JSON with both Newtonsoft.Json and System.Text.Json. The
 * class attributes send each library to its own nested converter. The Newtonsoft converter calls
 * Write(JsonWriter) and the JToken overload of DeserializePasswordlessAuthResult; the
 * System.Text.Json converter uses WriteObjectValue and the JsonElement overload. Both writers emit
 * the same keys in the same order, and both deserializers apply the same rules, so a change to one
 * path needs the same change in the other.
 */
#nullable disable

using System;
using System.Text.Json;
using Azure.Core;
using Azure.Core.Pipeline;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// Both attributes are needed: Newtonsoft.Json reads the first and System.Text.Json the second,
    /// and each picks the nested converter written for that library.
    /// </summary>
    [JsonConverter(typeof(PasswordlessAuthResultNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(PasswordlessAuthResultConverter))]
    public class PasswordlessAuthResult : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="PasswordlessAuthResult"/>. </summary>
        /// <param name="passwordlessRefreshToken"></param>
        /// <exception cref="ArgumentNullException"> <paramref name="passwordlessRefreshToken"/> is null. </exception>
        public PasswordlessAuthResult(string passwordlessRefreshToken)
        {
            // Only the refresh token is checked, matching Write, which emits it with no IsDefined
            // guard while the other three members are optional.
            if (passwordlessRefreshToken == null)
            {
                throw new ArgumentNullException(nameof(passwordlessRefreshToken));
            }

            PasswordlessRefreshToken = passwordlessRefreshToken;
        }

        /// <summary> Initializes a new instance of <see cref="PasswordlessAuthResult"/>. </summary>
        /// <param name="configurationAndUser"></param>
        /// <param name="jwt"></param>
        /// <param name="jwtExpiration"></param>
        /// <param name="passwordlessRefreshToken"></param>
        internal PasswordlessAuthResult(ConfigurationAndUserResponse configurationAndUser, string jwt, DateTimeOffset? jwtExpiration, string passwordlessRefreshToken)
        {
            // Used by both deserializers and performs no null checks. A payload without
            // passwordlessRefreshToken therefore yields an instance whose token is null, a value
            // the public constructor would reject.
            ConfigurationAndUser = configurationAndUser;
            Jwt = jwt;
            JwtExpiration = jwtExpiration;
            PasswordlessRefreshToken = passwordlessRefreshToken;
        }

        public ConfigurationAndUserResponse ConfigurationAndUser { get; set; }
        public string Jwt { get; set; }
        public DateTimeOffset? JwtExpiration { get; set; }
        public string PasswordlessRefreshToken { get; set; }

        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            // Each optional member is written only when Optional.IsDefined accepts it. If it is
            // accepted but null, WriteNull emits the key with an explicit JSON null instead of
            // dropping it.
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
                    // The "O" round-trip format keeps the offset and full tick precision. Both
                    // deserializers parse with the same format, so a written value reads back
                    // unchanged.
                    writer.WriteStringValue(JwtExpiration.Value, "O");
                }
                else
                {
                    writer.WriteNull("jwtExpiration");
                }
            }
            // The refresh token is written unconditionally, even when it is null.
            writer.WritePropertyName("passwordlessRefreshToken");
            writer.WriteStringValue(PasswordlessRefreshToken);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads the Newtonsoft token form. Each key selects one branch, and keys that match no
        /// branch are skipped. A repeated key overwrites the earlier value, so the last occurrence
        /// wins.
        /// </summary>
        internal static PasswordlessAuthResult DeserializePasswordlessAuthResult(JToken element)
        {
            Optional<ConfigurationAndUserResponse> configurationAndUser = default;
            Optional<string> jwt = default;
            Optional<DateTimeOffset?> jwtExpiration = default;
            // A plain string rather than an Optional because it is required. If the key is missing
            // it stays null and reaches the internal constructor without a check.
            string passwordlessRefreshToken = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("configurationAndUser"))
                {
                    // Item2 is the property's value token. An explicit JSON null is stored as a
                    // null value rather than handed to the nested deserializer or to GetString.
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
                if (property.NameEquals("passwordlessRefreshToken"))
                {
                    passwordlessRefreshToken = property.Item2.GetString();
                    continue;
                }
            }
            // The Optional holders are unwrapped here. Construction goes through the internal
            // constructor, so none of the four values is null-checked.
            return new PasswordlessAuthResult(configurationAndUser.Value, jwt.Value, Optional.ToNullable(jwtExpiration), passwordlessRefreshToken);
        }

        /// <summary>
        /// A null model is written as a JSON null, and a JSON null token is read back as a null
        /// model, so neither case reaches Write or the deserializer.
        /// </summary>
        internal class PasswordlessAuthResultNewtonsoftConverter : JsonConverter<PasswordlessAuthResult>
        {
            public override void WriteJson(JsonWriter writer, PasswordlessAuthResult model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                model.Write(writer);
            }

            public override PasswordlessAuthResult ReadJson(JsonReader reader, Type typeToConvert, PasswordlessAuthResult existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                // JObject.Load consumes the whole object at the reader's position before
                // deserializing it. A token that does not start an object makes it throw.
                var document = JObject.Load(reader);
                return DeserializePasswordlessAuthResult(document);
            }
        }
        /// <summary>
        /// An explicit interface implementation, so it can only be called through
        /// IUtf8JsonSerializable. It mirrors Write(JsonWriter) key for key and in the same order,
        /// so both libraries produce matching JSON.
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
            writer.WritePropertyName("passwordlessRefreshToken");
            writer.WriteStringValue(PasswordlessRefreshToken);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The JsonElement counterpart of the JToken overload, used by the System.Text.Json
        /// converter. It handles unknown, repeated, null and missing keys the same way.
        /// </summary>
        internal static PasswordlessAuthResult DeserializePasswordlessAuthResult(JsonElement element)
        {
            Optional<ConfigurationAndUserResponse> configurationAndUser = default;
            Optional<string> jwt = default;
            Optional<DateTimeOffset?> jwtExpiration = default;
            string passwordlessRefreshToken = default;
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
                    jwtExpiration = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("passwordlessRefreshToken"))
                {
                    passwordlessRefreshToken = property.Value.GetString();
                    continue;
                }
            }
            return new PasswordlessAuthResult(configurationAndUser.Value, jwt.Value, Optional.ToNullable(jwtExpiration), passwordlessRefreshToken);
        }

        internal class PasswordlessAuthResultConverter : System.Text.Json.Serialization.JsonConverter<PasswordlessAuthResult>
        {
            public override void Write(Utf8JsonWriter writer, PasswordlessAuthResult model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override PasswordlessAuthResult Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads exactly one JSON value from the reader's current position. The
                // document is disposed when Read returns, so the model is fully built from it
                // before then.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializePasswordlessAuthResult(document.RootElement);
            }
        }
    }
}
