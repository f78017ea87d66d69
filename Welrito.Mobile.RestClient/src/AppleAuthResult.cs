/*
 * Converts an authentication result (a nested configuration-and-user payload, a JWT string and an
 * optional expiry) to and from JSON under both System.Text.Json and Newtonsoft.Json. The class
 * attributes send each serializer to a nested converter. On the writing side, each converter hands
 * the object to a Write method that emits three properties. On the reading side, each converter
 * parses one value into a DOM (JsonDocument or JObject) and passes it to the matching
 * DeserializeAppleAuthResult overload. Both pairs share the same property names, order and "O"
 * date format, so any change to one pair has to be mirrored in the other.
 */
using System;
using System.Text.Json;
using Azure.Core;
using Newtonsoft.Json;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// Attaching the converters by attribute means neither serializer needs the converter
    /// registered in its options to handle this type.
    /// </summary>
    [Newtonsoft.Json.JsonConverter(typeof(AppleAuthResultNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(AppleAuthResultConverter))]
    public class AppleAuthResult : IUtf8JsonSerializable, INewtonsoftJsonSerializable
    {
        internal class AppleAuthResultConverter : System.Text.Json.Serialization.JsonConverter<AppleAuthResult>
        {
            public override void Write(Utf8JsonWriter writer, AppleAuthResult model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override AppleAuthResult Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes exactly one JSON value and leaves the reader on its last
                // token, as a converter must; the using disposes the document on return, so
                // nothing taken from RootElement may be kept past the deserialize call.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeAppleAuthResult(document.RootElement);
            }
        }

        internal class AppleAuthResultNewtonsoftConverter : Newtonsoft.Json.JsonConverter<AppleAuthResult>
        {
            public override void WriteJson(JsonWriter writer, AppleAuthResult model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model becomes JSON null here, and the Read side reads it back as null.
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }
            public override AppleAuthResult ReadJson(JsonReader reader, Type typeToConvert, AppleAuthResult existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // JObject.Load only accepts an object, so a JSON null has to become a null result
                // before loading.
                if (reader.TokenType == JsonToken.Null)
                    return null;
                var document = Newtonsoft.Json.Linq.JObject.Load(reader);
                return DeserializeAppleAuthResult(document);
            }
        }

        /// <summary>
        /// Lets callers build an instance through property setters; both deserialize overloads use
        /// the internal constructor instead.
        /// </summary>
        public AppleAuthResult()
        {
            
        }

        /// <summary>
        /// Both deserialize overloads end here, setting all three properties at once.
        /// </summary>
        internal AppleAuthResult(ConfigurationAndUserResponse configurationAndUser, string jwt, DateTimeOffset? jwtExpiration)
        {
            ConfigurationAndUser = configurationAndUser;
            Jwt = jwt;
            JwtExpiration = jwtExpiration;
        }

        public ConfigurationAndUserResponse ConfigurationAndUser { get; set; }
        public string Jwt { get; set; }
        /// <summary>
        /// Null means no expiry is known; when set, it is written and read with the "O" round-trip
        /// format, which keeps the UTC offset and seven fractional-second digits.
        /// </summary>
        public DateTimeOffset? JwtExpiration { get; set; }

        /// <summary>
        /// The Newtonsoft writing path, which emits configurationAndUser, jwt and jwtExpiration in
        /// that order, matching the System.Text.Json Write further down.
        /// </summary>
        public void Write(global::Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            // The outer IsDefined check decides whether the property is emitted at all; only after
            // it passes does the inner test choose between writing the value and writing an
            // explicit JSON null.
            if (Optional.IsDefined(ConfigurationAndUser)) {
                if (ConfigurationAndUser != null) {
                    writer.WritePropertyName("configurationAndUser");
                    writer.WriteObjectValue(ConfigurationAndUser);
                }
                else {
                    writer.WriteNull("configurationAndUser");
                }
            }
            if (Optional.IsDefined(Jwt)) {
                if (Jwt != null) {
                    writer.WritePropertyName("jwt");
                    writer.WriteStringValue(Jwt);
                }
                else {
                    writer.WriteNull("jwt");
                }
            }
            if (Optional.IsDefined(JwtExpiration)) {
                if (JwtExpiration != null) {
                    writer.WritePropertyName("jwtExpiration");
                    writer.WriteStringValue(JwtExpiration.Value, "O");
                }
                else {
                    writer.WriteNull("jwtExpiration");
                }
            }
            writer.WriteEndObject();
        }


        /// <summary>
        /// Walks the object's properties once. Names other than the three below are skipped, and
        /// any property missing from the JSON leaves its Optional at default.
        /// </summary>
        internal static AppleAuthResult DeserializeAppleAuthResult(Newtonsoft.Json.Linq.JToken element)
        {
            Optional<ConfigurationAndUserResponse> configurationAndUser = default;
            Optional<string> jwt = default;
            Optional<DateTimeOffset?> jwtExpiration = default;
            foreach (var property in element.EnumerateObject()) {
                if (property.NameEquals("configurationAndUser")) {
                    // A JSON null is stored directly rather than being passed to the nested
                    // deserializer.
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null) {
                        configurationAndUser = (ConfigurationAndUserResponse) null;
                        continue;
                    }
                    // The nested object is parsed by ConfigurationAndUserResponse's own
                    // deserializer, with the same JToken approach.
                    configurationAndUser = ConfigurationAndUserResponse.DeserializeConfigurationAndUserResponse(property.Item2);
                    continue;
                }
                if (property.NameEquals("jwt")) {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null) {
                        jwt = null;
                        continue;
                    }
                    jwt = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("jwtExpiration")) {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null) {
                        jwtExpiration = null;
                        continue;
                    }
                    // Expects the "O" format, the one Write emits, so a value written by this
                    // class reads back unchanged.
                    jwtExpiration = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
            }
            // The Optional wrappers are unwrapped only here, after all properties have been seen.
            return new AppleAuthResult(configurationAndUser.Value, jwt.Value, Optional.ToNullable(jwtExpiration));
        }

        /// <summary>
        /// This System.Text.Json counterpart of the Newtonsoft Write has to keep the same property
        /// names, order and date format so both serializers produce identical JSON.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(ConfigurationAndUser)) {
                if (ConfigurationAndUser != null) {
                    writer.WritePropertyName("configurationAndUser");
                    writer.WriteObjectValue(ConfigurationAndUser);
                }
                else {
                    writer.WriteNull("configurationAndUser");
                }
            }
            if (Optional.IsDefined(Jwt)) {
                if (Jwt != null) {
                    writer.WritePropertyName("jwt");
                    writer.WriteStringValue(Jwt);
                }
                else {
                    writer.WriteNull("jwt");
                }
            }
            if (Optional.IsDefined(JwtExpiration)) {
                if (JwtExpiration != null) {
                    writer.WritePropertyName("jwtExpiration");
                    writer.WriteStringValue(JwtExpiration.Value, "O");
                }
                else {
                    writer.WriteNull("jwtExpiration");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// JsonDocument keeps repeated property names and this loop simply overwrites, so the last
        /// occurrence wins: for {"jwt":"a","jwt":null}, Jwt ends up null.
        /// </summary>
        internal static AppleAuthResult DeserializeAppleAuthResult(JsonElement element)
        {
            Optional<ConfigurationAndUserResponse> configurationAndUser = default;
            Optional<string> jwt = default;
            Optional<DateTimeOffset?> jwtExpiration = default;
            foreach (var property in element.EnumerateObject()) {
                if (property.NameEquals("configurationAndUser")) {
                    if (property.Value.ValueKind == JsonValueKind.Null) {
                        configurationAndUser = (ConfigurationAndUserResponse) null;
                        continue;
                    }
                    configurationAndUser = ConfigurationAndUserResponse.DeserializeConfigurationAndUserResponse(property.Value);
                    continue;
                }
                if (property.NameEquals("jwt")) {
                    if (property.Value.ValueKind == JsonValueKind.Null) {
                        jwt = null;
                        continue;
                    }
                    jwt = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("jwtExpiration")) {
                    if (property.Value.ValueKind == JsonValueKind.Null) {
                        jwtExpiration = null;
                        continue;
                    }
                    // Uses the same "O" format as the writers; a string in another shape is not
                    // accepted by this round-trip parse.
                    jwtExpiration = property.Value.GetDateTimeOffset("O");
                    continue;
                }
            }
            return new AppleAuthResult(configurationAndUser.Value, jwt.Value, Optional.ToNullable(jwtExpiration));
        }
    }
}
