/*
 * Models a reply carrying a required login-required flag and an optional nested
 * PasswordlessAuthResult, with JSON conversion through both Newtonsoft.Json and System.Text.Json.
 * The class attributes send each library to its nested converter, which calls this class's writer
 * and deserializer overload for that library. The deserializers pass the nested object to
 * PasswordlessAuthResult's overload for the same token type, so a whole tree is read with one
 * library. The two write methods and the two deserializers mirror each other and must be changed
 * together.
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
    [JsonConverter(typeof(PasswordlessRegistrationResponseNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(PasswordlessRegistrationResponseConverter))]
    public class PasswordlessRegistrationResponse : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="PasswordlessRegistrationResponse"/>. </summary>
        /// <param name="loginRequired"></param>
        public PasswordlessRegistrationResponse(bool loginRequired)
        {
            LoginRequired = loginRequired;
        }

        /// <summary> Initializes a new instance of <see cref="PasswordlessRegistrationResponse"/>. </summary>
        /// <param name="loginRequired"></param>
        /// <param name="registrationAuthResult"></param>
        internal PasswordlessRegistrationResponse(bool loginRequired, PasswordlessAuthResult registrationAuthResult)
        {
            // Used by both deserializers. The nested result is null when the payload sends an
            // explicit JSON null for registrationAuthResult.
            LoginRequired = loginRequired;
            RegistrationAuthResult = registrationAuthResult;
        }

        public bool LoginRequired { get; set; }
        public PasswordlessAuthResult RegistrationAuthResult { get; set; }

        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            // LoginRequired is a bool with no guard, so it is always written, false included.
            writer.WritePropertyName("loginRequired");
            writer.WriteBooleanValue(LoginRequired);
            // The nested result is written only when Optional.IsDefined accepts it. An accepted
            // null becomes an explicit JSON null under the same key.
            if (Optional.IsDefined(RegistrationAuthResult))
            {
                if (RegistrationAuthResult != null)
                {
                    writer.WritePropertyName("registrationAuthResult");
                    writer.WriteObjectValue(RegistrationAuthResult);
                }
                else
                {
                    writer.WriteNull("registrationAuthResult");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads the Newtonsoft token form. Unknown keys are skipped and a repeated key's last
        /// value wins. A missing loginRequired leaves the flag at false, its bool default.
        /// </summary>
        internal static PasswordlessRegistrationResponse DeserializePasswordlessRegistrationResponse(JToken element)
        {
            bool loginRequired = default;
            Optional<PasswordlessAuthResult> registrationAuthResult = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("loginRequired"))
                {
                    loginRequired = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("registrationAuthResult"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        registrationAuthResult = null;
                        continue;
                    }
                    // Passing the JToken selects PasswordlessAuthResult's JToken overload. That
                    // overload builds the result through its internal constructor, so a nested
                    // object without a refresh token is accepted here with a null token.
                    registrationAuthResult = PasswordlessAuthResult.DeserializePasswordlessAuthResult(property.Item2);
                    continue;
                }
            }
            return new PasswordlessRegistrationResponse(loginRequired, registrationAuthResult.Value);
        }

        /// <summary>
        /// A null model is written as a JSON null, and a JSON null token is read as a null model,
        /// before Write or the deserializer is reached.
        /// </summary>
        internal class PasswordlessRegistrationResponseNewtonsoftConverter : JsonConverter<PasswordlessRegistrationResponse>
        {
            public override void WriteJson(JsonWriter writer, PasswordlessRegistrationResponse model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                model.Write(writer);
            }

            public override PasswordlessRegistrationResponse ReadJson(JsonReader reader, Type typeToConvert, PasswordlessRegistrationResponse existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                // JObject.Load takes the whole object at the reader's position, so the
                // deserializer sees the complete property set, nested result included.
                var document = JObject.Load(reader);
                return DeserializePasswordlessRegistrationResponse(document);
            }
        }
        /// <summary>
        /// An explicit interface implementation with the same keys and order as Write(JsonWriter),
        /// so the output of the two libraries matches.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("loginRequired");
            writer.WriteBooleanValue(LoginRequired);
            if (Optional.IsDefined(RegistrationAuthResult))
            {
                if (RegistrationAuthResult != null)
                {
                    writer.WritePropertyName("registrationAuthResult");
                    writer.WriteObjectValue(RegistrationAuthResult);
                }
                else
                {
                    writer.WriteNull("registrationAuthResult");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// The JsonElement counterpart of the JToken overload. Passing property.Value here selects
        /// PasswordlessAuthResult's JsonElement overload, keeping the nested parse on
        /// System.Text.Json.
        /// </summary>
        internal static PasswordlessRegistrationResponse DeserializePasswordlessRegistrationResponse(JsonElement element)
        {
            bool loginRequired = default;
            Optional<PasswordlessAuthResult> registrationAuthResult = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("loginRequired"))
                {
                    loginRequired = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("registrationAuthResult"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        registrationAuthResult = null;
                        continue;
                    }
                    registrationAuthResult = PasswordlessAuthResult.DeserializePasswordlessAuthResult(property.Value);
                    continue;
                }
            }
            return new PasswordlessRegistrationResponse(loginRequired, registrationAuthResult.Value);
        }

        internal class PasswordlessRegistrationResponseConverter : System.Text.Json.Serialization.JsonConverter<PasswordlessRegistrationResponse>
        {
            public override void Write(Utf8JsonWriter writer, PasswordlessRegistrationResponse model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override PasswordlessRegistrationResponse Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // The document is disposed as Read returns, so the response and its nested result
                // are fully built from it first.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializePasswordlessRegistrationResponse(document.RootElement);
            }
        }
    }
}
