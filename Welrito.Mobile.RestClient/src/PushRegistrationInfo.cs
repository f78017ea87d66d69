/*
 * Maps push registration data, a required registrationId and an optional pushToken, to and from
 * JSON for both Newtonsoft.Json and System.Text.Json. Each library's nested converter forwards
 * writing to the model's matching Write method and reading to the matching
 * DeserializePushRegistrationInfo overload. Both writers emit registrationId unconditionally, and
 * they emit pushToken only when the Optional.IsDefined gate passes. Deserialization goes through
 * the internal two-argument constructor, which skips the public constructor's null check, so a
 * payload without registrationId still yields a model.
 */
#nullable disable

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure.Core;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [Newtonsoft.Json.JsonConverter(typeof(PushRegistrationInfoNewtonsoftConverter))]
    [JsonConverter(typeof(PushRegistrationInfoConverter))]
    public class PushRegistrationInfo : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="PushRegistrationInfo"/>. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="registrationId"/> is null. </exception>
        public PushRegistrationInfo(string registrationId)
        {
            // Only this public constructor enforces a non-null registrationId, and PushToken is
            // left unset here.
            if (registrationId == null)
            {
                throw new ArgumentNullException(nameof(registrationId));
            }

            RegistrationId = registrationId;
        }

        /// <summary> Initializes a new instance of <see cref="PushRegistrationInfo"/>. </summary>
        internal PushRegistrationInfo(string registrationId, string pushToken)
        {
            RegistrationId = registrationId;
            PushToken = pushToken;
        }
        public string RegistrationId { get; set; }
        public string PushToken { get; set; }
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("registrationId");
            writer.WriteStringValue(RegistrationId);
            // pushToken is written only when this gate passes. Inside the gate, a null value
            // becomes an explicit "pushToken": null rather than being dropped.
            if (Optional.IsDefined(PushToken))
            {
                if (PushToken != null)
                {
                    writer.WritePropertyName("pushToken");
                    writer.WriteStringValue(PushToken);
                }
                else
                {
                    writer.WriteNull("pushToken");
                }
            }
            writer.WriteEndObject();
        }

        internal static PushRegistrationInfo DeserializePushRegistrationInfo(JToken element)
        {
            string registrationId = default;
            // Unlike registrationId, the token is held in an Optional and unwrapped through Value
            // only when the model is built.
            Optional<string> pushToken = default;
            foreach (var property in ((JToken)element).EnumerateObject())
            {
                if (property.NameEquals("registrationId"))
                {
                    registrationId = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("pushToken"))
                {
                    // An explicit JSON null is caught before GetString, so GetString only ever
                    // sees non-null tokens.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        pushToken = null;
                        continue;
                    }
                    pushToken = property.Item2.GetString();
                    continue;
                }
            }
            // Unknown keys are skipped, and a repeated key keeps its last value. For example,
            // {"registrationId":"a","pushToken":null} yields RegistrationId "a" and PushToken
            // null.
            return new PushRegistrationInfo(registrationId, pushToken.Value);
        }

        /// <summary>
        /// This explicit interface implementation must stay identical, key for key, to the
        /// Newtonsoft Write above, so both libraries produce the same JSON.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("registrationId");
            writer.WriteStringValue(RegistrationId);
            if (Optional.IsDefined(PushToken))
            {
                if (PushToken != null)
                {
                    writer.WritePropertyName("pushToken");
                    writer.WriteStringValue(PushToken);
                }
                else
                {
                    writer.WriteNull("pushToken");
                }
            }
            writer.WriteEndObject();
        }

        internal static PushRegistrationInfo DeserializePushRegistrationInfo(JsonElement element)
        {
            string registrationId = default;
            Optional<string> pushToken = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("registrationId"))
                {
                    registrationId = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("pushToken"))
                {
                    // Mirrors the Newtonsoft branch: ValueKind Null is checked first and stored as
                    // null, so GetString only runs on real values.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        pushToken = null;
                        continue;
                    }
                    pushToken = property.Value.GetString();
                    continue;
                }
            }
            return new PushRegistrationInfo(registrationId, pushToken.Value);
        }
        internal class PushRegistrationInfoNewtonsoftConverter : Newtonsoft.Json.JsonConverter<PushRegistrationInfo>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, PushRegistrationInfo model, Newtonsoft.Json.JsonSerializer options)
            {
                if(model is null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            /// <summary>
            /// A JSON null input yields a null model, matching what WriteJson emits for one.
            /// </summary>
            public override PushRegistrationInfo ReadJson(Newtonsoft.Json.JsonReader reader, System.Type typeToConvert, PushRegistrationInfo existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                    return null;
                // JObject.Load consumes the whole object from the reader. existingValue is
                // ignored, so each read returns a fresh instance.
                return DeserializePushRegistrationInfo(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }
        /// <summary>
        /// Custom Serializer for serializing PushRegistrationInfo using System.Text.Json.
        /// </summary>
        internal class PushRegistrationInfoConverter : JsonConverter<PushRegistrationInfo>
        {
            /// <summary>
            /// By default, System.Text.Json does not pass null reference values to a custom
            /// converter, so model needs no null branch here.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, PushRegistrationInfo model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override PushRegistrationInfo Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads exactly one JSON value and advances the reader past it. The
                // document is disposed once the model is built.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializePushRegistrationInfo(document.RootElement);
            }
        }
    }
}
