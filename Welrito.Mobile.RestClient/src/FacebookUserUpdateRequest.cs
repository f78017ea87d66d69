/*
 * Builds the JSON body that carries a Facebook access token with a language code, a time zone and
 * email choices, and reads the same shape back, through both Newtonsoft.Json and System.Text.Json.
 * fbAccessToken, isCustomEmail, iso639KeyLanguageCode and timeZone are written every time.
 * newEmail and facebookName are gated by Optional.IsDefined and may be left out or written as
 * null. The public constructor rejects null for the three required strings, but the deserializers
 * bypass that check through the internal constructor, and so do the public setters. The nested
 * converters chosen by the class attributes call the matching Write method or deserializer.
 */
using System;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [JsonConverter(typeof(FacebookUserUpdateRequestNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(FacebookUserUpdateRequestConverter))]
    public class FacebookUserUpdateRequest : INewtonsoftJsonSerializable, Azure.Core.IUtf8JsonSerializable
    {
        /// <summary>
        /// Each required string is checked in turn: fbAccessToken, then iso639KeyLanguageCode, then
        /// timeZone. The first null one throws ArgumentNullException under its parameter name, so a
        /// call with all three null reports only fbAccessToken. isCustomEmail is a bool and cannot
        /// be null. NewEmail and FacebookName stay null until they are set through their
        /// properties.
        /// </summary>
        public FacebookUserUpdateRequest(string fbAccessToken, bool isCustomEmail, string iso639KeyLanguageCode, string timeZone)
        {
            if (fbAccessToken == null)
            {
                throw new ArgumentNullException(nameof(fbAccessToken));
            }
            if (iso639KeyLanguageCode == null)
            {
                throw new ArgumentNullException(nameof(iso639KeyLanguageCode));
            }
            if (timeZone == null)
            {
                throw new ArgumentNullException(nameof(timeZone));
            }

            FbAccessToken = fbAccessToken;
            IsCustomEmail = isCustomEmail;
            Iso639KeyLanguageCode = iso639KeyLanguageCode;
            TimeZone = timeZone;
        }

        /// <summary>
        /// Used by the deserializers. It performs no null checks, so a body without fbAccessToken
        /// yields a request whose FbAccessToken is null instead of an exception.
        /// </summary>
        internal FacebookUserUpdateRequest(string fbAccessToken, string newEmail, bool isCustomEmail, string iso639KeyLanguageCode, string timeZone, string facebookName)
        {
            FbAccessToken = fbAccessToken;
            NewEmail = newEmail;
            IsCustomEmail = isCustomEmail;
            Iso639KeyLanguageCode = iso639KeyLanguageCode;
            TimeZone = timeZone;
            FacebookName = facebookName;
        }

        /// <summary>
        /// The setters are public and unchecked, so the non-null rule from the public constructor
        /// holds only until a caller reassigns a property.
        /// </summary>
        public string FbAccessToken { get; set; }
        public string NewEmail { get; set; }
        public bool IsCustomEmail { get; set; }
        public string Iso639KeyLanguageCode { get; set; }
        public string TimeZone { get; set; }
        public string FacebookName { get; set; }

        /// <summary>
        /// Newtonsoft path. The required keys are written with no IsDefined test, so every body has
        /// this fixed order: fbAccessToken, newEmail when defined, isCustomEmail,
        /// iso639KeyLanguageCode, timeZone, facebookName when defined.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("fbAccessToken");
            writer.WriteStringValue(FbAccessToken);
            // newEmail must pass IsDefined before it is written; a null that passes becomes an
            // explicit JSON null rather than a missing key.
            if (Optional.IsDefined(NewEmail))
            {
                if (NewEmail != null)
                {
                    writer.WritePropertyName("newEmail");
                    writer.WriteStringValue(NewEmail);
                }
                else
                {
                    writer.WriteNull("newEmail");
                }
            }
            // isCustomEmail is written unconditionally, so false is sent explicitly and never
            // omitted.
            writer.WritePropertyName("isCustomEmail");
            writer.WriteBooleanValue(IsCustomEmail);
            writer.WritePropertyName("iso639KeyLanguageCode");
            writer.WriteStringValue(Iso639KeyLanguageCode);
            writer.WritePropertyName("timeZone");
            writer.WriteStringValue(TimeZone);
            // facebookName follows the same rule as newEmail: it is left out unless IsDefined
            // passes, and written as null when its value is null.
            if (Optional.IsDefined(FacebookName))
            {
                if (FacebookName != null)
                {
                    writer.WritePropertyName("facebookName");
                    writer.WriteStringValue(FacebookName);
                }
                else
                {
                    writer.WriteNull("facebookName");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Required fields are plain locals, not Optional, so a missing key leaves the C# default:
        /// null for the strings and false for isCustomEmail. For {"fbAccessToken": "t", "timeZone":
        /// "UTC"}, the result has IsCustomEmail false and Iso639KeyLanguageCode null. Unknown keys
        /// are skipped, and a repeated key keeps its last value.
        /// </summary>
        internal static FacebookUserUpdateRequest DeserializeFacebookUserUpdateRequest(JToken element)
        {
            string fbAccessToken = default;
            Optional<string> newEmail = default;
            bool isCustomEmail = default;
            string iso639KeyLanguageCode = default;
            string timeZone = default;
            Optional<string> facebookName = default;
            foreach (var property in element.EnumerateObject())
            {
                // Required strings have no separate JSON-null branch; the value token goes
                // straight to GetString.
                if (property.NameEquals("fbAccessToken"))
                {
                    fbAccessToken = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("newEmail"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        newEmail = (string)null;
                        continue;
                    }
                    newEmail = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("isCustomEmail"))
                {
                    isCustomEmail = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("iso639KeyLanguageCode"))
                {
                    iso639KeyLanguageCode = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("timeZone"))
                {
                    timeZone = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("facebookName"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        facebookName = (string)null;
                        continue;
                    }
                    facebookName = property.Item2.GetString();
                    continue;
                }
            }
            return new FacebookUserUpdateRequest(fbAccessToken, newEmail.Value, isCustomEmail, iso639KeyLanguageCode, timeZone, facebookName.Value);
        }

        /// <summary>
        /// Explicit IUtf8JsonSerializable implementation. Its keys, order and null handling match
        /// Write(JsonWriter), and the two must change together.
        /// </summary>
        void Azure.Core.IUtf8JsonSerializable.Write(System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("fbAccessToken");
            writer.WriteStringValue(FbAccessToken);
            if (Optional.IsDefined(NewEmail))
            {
                if (NewEmail != null)
                {
                    writer.WritePropertyName("newEmail");
                    writer.WriteStringValue(NewEmail);
                }
                else
                {
                    writer.WriteNull("newEmail");
                }
            }
            writer.WritePropertyName("isCustomEmail");
            writer.WriteBooleanValue(IsCustomEmail);
            writer.WritePropertyName("iso639KeyLanguageCode");
            writer.WriteStringValue(Iso639KeyLanguageCode);
            writer.WritePropertyName("timeZone");
            writer.WriteStringValue(TimeZone);
            if (Optional.IsDefined(FacebookName))
            {
                if (FacebookName != null)
                {
                    writer.WritePropertyName("facebookName");
                    writer.WriteStringValue(FacebookName);
                }
                else
                {
                    writer.WriteNull("facebookName");
                }
            }
            writer.WriteEndObject();
        }
        /// <summary>
        /// JsonElement counterpart of the JToken reader, with the same defaults when a key is
        /// missing.
        /// </summary>
        internal static FacebookUserUpdateRequest DeserializeFacebookUserUpdateRequest(System.Text.Json.JsonElement element)
        {
            string fbAccessToken = default;
            Optional<string> newEmail = default;
            bool isCustomEmail = default;
            string iso639KeyLanguageCode = default;
            string timeZone = default;
            Optional<string> facebookName = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("fbAccessToken"))
                {
                    // JsonElement.GetString returns null for a JSON null and throws
                    // InvalidOperationException for numbers, booleans, objects or arrays, so
                    // {"fbAccessToken": 5} fails here.
                    fbAccessToken = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("newEmail"))
                {
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        newEmail = (string)null;
                        continue;
                    }
                    newEmail = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("isCustomEmail"))
                {
                    // JsonElement.GetBoolean accepts only the literals true and false; a quoted
                    // "true" or a null throws InvalidOperationException.
                    isCustomEmail = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("iso639KeyLanguageCode"))
                {
                    iso639KeyLanguageCode = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("timeZone"))
                {
                    timeZone = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("facebookName"))
                {
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        facebookName = (string)null;
                        continue;
                    }
                    facebookName = property.Value.GetString();
                    continue;
                }
            }
            // Goes through the internal constructor, so required fields missing from the JSON are
            // not rejected here.
            return new FacebookUserUpdateRequest(fbAccessToken, newEmail.Value, isCustomEmail, iso639KeyLanguageCode, timeZone, facebookName.Value);
        }
        internal class FacebookUserUpdateRequestNewtonsoftConverter : JsonConverter<FacebookUserUpdateRequest>
        {
            public override void WriteJson(JsonWriter writer, FacebookUserUpdateRequest model, JsonSerializer options)
            {
                // A null request is written as a bare JSON null.
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override FacebookUserUpdateRequest ReadJson(JsonReader reader, global::System.Type typeToConvert, FacebookUserUpdateRequest existingValue, bool hasExistingValue, JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                // Only a JSON null or an object gets through: JObject.Load throws
                // JsonReaderException for any other token, such as an array.
                return DeserializeFacebookUserUpdateRequest(JObject.Load(reader));
            }
        }

        internal class FacebookUserUpdateRequestConverter : System.Text.Json.Serialization.JsonConverter<FacebookUserUpdateRequest>
        {
            public override void Write(System.Text.Json.Utf8JsonWriter writer, FacebookUserUpdateRequest model, System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override FacebookUserUpdateRequest Read(ref System.Text.Json.Utf8JsonReader reader, global::System.Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue reads exactly one JSON value and leaves the reader just after it, as
                // Read must. The document is disposed once GetString and GetBoolean have copied
                // the values out.
                using var document = System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeFacebookUserUpdateRequest(document.RootElement);
            }
        }
    }
}
