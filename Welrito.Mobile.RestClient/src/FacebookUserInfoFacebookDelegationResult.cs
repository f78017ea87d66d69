/*
 * Carries an error object and a user-info object in one JSON envelope under the keys error and
 * result, and converts it both ways through Newtonsoft.Json and System.Text.Json. When writing,
 * the nested values are handed to WriteObjectValue. When reading, they are passed to the static
 * deserializers of FacebookDelegationError and FacebookUserInfo, so those types decide the keys
 * inside each branch. As in the other models, the converters chosen by the class attributes feed
 * the two writers and the two deserializers. These take the same keys and must be kept in step.
 */
using System;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [JsonConverter(typeof(FacebookUserInfoFacebookDelegationResultNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(FacebookUserInfoFacebookDelegationResultConverter))]
    public class FacebookUserInfoFacebookDelegationResult : INewtonsoftJsonSerializable, Azure.Core.IUtf8JsonSerializable
    {
        /// <summary>
        /// Leaves Error and Result null. Nothing here requires exactly one of them to be set, so
        /// both or neither may be present.
        /// </summary>
        public FacebookUserInfoFacebookDelegationResult()
        {
        }

        /// <summary>
        /// Called by both deserializers with whatever they gathered, including nulls.
        /// </summary>
        internal FacebookUserInfoFacebookDelegationResult(FacebookDelegationError error, FacebookUserInfo result)
        {
            Error = error;
            Result = result;
        }

        public FacebookDelegationError Error { get; set; }
        public FacebookUserInfo Result { get; set; }

        /// <summary>
        /// Nested values go through WriteObjectValue rather than a direct call to their own Write
        /// methods. When IsDefined passes but the value is null, the error or result key is written
        /// as an explicit JSON null.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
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
            if (Optional.IsDefined(Result))
            {
                if (Result != null)
                {
                    writer.WritePropertyName("result");
                    writer.WriteObjectValue(Result);
                }
                else
                {
                    writer.WriteNull("result");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Each nested object is parsed by its own type's deserializer from the value token, so a
        /// malformed inner object fails there rather than here. Unknown keys are ignored and a
        /// repeated key keeps its last value. For {"result": {"email": "x"}}, Result gets Email
        /// "x", and Error comes from the untouched Optional.
        /// </summary>
        internal static FacebookUserInfoFacebookDelegationResult DeserializeFacebookUserInfoFacebookDelegationResult(JToken element)
        {
            Optional<FacebookDelegationError> error = default;
            Optional<FacebookUserInfo> result = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("error"))
                {
                    // A JSON null is handled before the inner deserializer is called, so that
                    // deserializer only sees non-null tokens.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        error = (FacebookDelegationError)null;
                        continue;
                    }
                    error = FacebookDelegationError.DeserializeFacebookDelegationError(property.Item2);
                    continue;
                }
                if (property.NameEquals("result"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        result = (FacebookUserInfo)null;
                        continue;
                    }
                    result = FacebookUserInfo.DeserializeFacebookUserInfo(property.Item2);
                    continue;
                }
            }
            return new FacebookUserInfoFacebookDelegationResult(error.Value, result.Value);
        }

        /// <summary>
        /// Explicit IUtf8JsonSerializable implementation with the same keys and order as
        /// Write(JsonWriter); nested objects also go through WriteObjectValue here.
        /// </summary>
        void Azure.Core.IUtf8JsonSerializable.Write(System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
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
            if (Optional.IsDefined(Result))
            {
                if (Result != null)
                {
                    writer.WritePropertyName("result");
                    writer.WriteObjectValue(Result);
                }
                else
                {
                    writer.WriteNull("result");
                }
            }
            writer.WriteEndObject();
        }
        /// <summary>
        /// JsonElement version of the reader above. The nested calls pass property.Value to the
        /// JsonElement overloads, so a key change in FacebookUserInfo must be made in both of its
        /// deserializers.
        /// </summary>
        internal static FacebookUserInfoFacebookDelegationResult DeserializeFacebookUserInfoFacebookDelegationResult(System.Text.Json.JsonElement element)
        {
            Optional<FacebookDelegationError> error = default;
            Optional<FacebookUserInfo> result = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("error"))
                {
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        error = (FacebookDelegationError)null;
                        continue;
                    }
                    error = FacebookDelegationError.DeserializeFacebookDelegationError(property.Value);
                    continue;
                }
                if (property.NameEquals("result"))
                {
                    // This null check matters: FacebookUserInfo's JsonElement reader calls
                    // EnumerateObject, which throws InvalidOperationException on a Null element.
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        result = (FacebookUserInfo)null;
                        continue;
                    }
                    result = FacebookUserInfo.DeserializeFacebookUserInfo(property.Value);
                    continue;
                }
            }
            return new FacebookUserInfoFacebookDelegationResult(error.Value, result.Value);
        }
        internal class FacebookUserInfoFacebookDelegationResultNewtonsoftConverter : JsonConverter<FacebookUserInfoFacebookDelegationResult>
        {
            public override void WriteJson(JsonWriter writer, FacebookUserInfoFacebookDelegationResult model, JsonSerializer options)
            {
                // A null envelope is written as JSON null; a non-null one writes its own braces
                // through Write.
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override FacebookUserInfoFacebookDelegationResult ReadJson(JsonReader reader, global::System.Type typeToConvert, FacebookUserInfoFacebookDelegationResult existingValue, bool hasExistingValue, JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                // The whole envelope, nested objects included, is loaded into one JObject before
                // the inner deserializers walk it.
                return DeserializeFacebookUserInfoFacebookDelegationResult(JObject.Load(reader));
            }
        }

        internal class FacebookUserInfoFacebookDelegationResultConverter : System.Text.Json.Serialization.JsonConverter<FacebookUserInfoFacebookDelegationResult>
        {
            public override void Write(System.Text.Json.Utf8JsonWriter writer, FacebookUserInfoFacebookDelegationResult model, System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override FacebookUserInfoFacebookDelegationResult Read(ref System.Text.Json.Utf8JsonReader reader, global::System.Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // The JsonElements handed to the inner deserializers belong to this document, so
                // all reading finishes before the using disposes it.
                using var document = System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeFacebookUserInfoFacebookDelegationResult(document.RootElement);
            }
        }
    }
}
