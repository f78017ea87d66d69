/*
 * Maps a delegation result, made of an optional nested error object and an optional result string,
 * to and from JSON for both Newtonsoft.Json and System.Text.Json. Each library's nested converter
 * forwards writing to the model's matching Write method and reading to the matching
 * DeserializeStringFacebookDelegationResult overload. Neither property is required: the public
 * constructor takes no arguments, and both deserializers build through the internal constructor,
 * which does no checks. The nested error is written through WriteObjectValue and read by
 * FacebookDelegationError's own deserializer for the same token type, so its JSON shape is defined
 * by that type.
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
    [Newtonsoft.Json.JsonConverter(typeof(StringFacebookDelegationResultNewtonsoftConverter))]
    [JsonConverter(typeof(StringFacebookDelegationResultConverter))]
    public class StringFacebookDelegationResult : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="StringFacebookDelegationResult"/>. </summary>
        public StringFacebookDelegationResult()
        {
        }

        /// <summary> Initializes a new instance of <see cref="StringFacebookDelegationResult"/>. </summary>
        internal StringFacebookDelegationResult(FacebookDelegationError error, string result)
        {
            Error = error;
            Result = result;
        }
        public FacebookDelegationError Error { get; set; }
        public string Result { get; set; }
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            // Each property is emitted only when its Optional.IsDefined gate passes. Inside the
            // gate, a non-null error is written as a nested object and a null one as an explicit
            // JSON null.
            if (Optional.IsDefined(Error))
            {
                if (Error != null)
                {
                    writer.WritePropertyName("error");
                    // Serialization of the nested error is delegated here, so any change to its
                    // keys belongs in FacebookDelegationError, not in this method.
                    writer.WriteObjectValue(Error);
                }
                else
                {
                    writer.WriteNull("error");
                }
            }
            // The result string follows the same gated pattern as error, so both properties may be
            // absent, null or set independently in the output.
            if (Optional.IsDefined(Result))
            {
                if (Result != null)
                {
                    writer.WritePropertyName("result");
                    writer.WriteStringValue(Result);
                }
                else
                {
                    writer.WriteNull("result");
                }
            }
            writer.WriteEndObject();
        }

        internal static StringFacebookDelegationResult DeserializeStringFacebookDelegationResult(JToken element)
        {
            Optional<FacebookDelegationError> error = default;
            Optional<string> result = default;
            foreach (var property in ((JToken)element).EnumerateObject())
            {
                if (property.NameEquals("error"))
                {
                    // An explicit null is checked first, so DeserializeFacebookDelegationError is
                    // never handed a null token.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        error = null;
                        continue;
                    }
                    // The nested deserializer receives a JToken too, which keeps the entire read
                    // on the Newtonsoft path.
                    error = FacebookDelegationError.DeserializeFacebookDelegationError(property.Item2);
                    continue;
                }
                if (property.NameEquals("result"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        result = null;
                        continue;
                    }
                    result = property.Item2.GetString();
                    continue;
                }
            }
            // Unknown keys are skipped, and a repeated key keeps its last value. For example,
            // {"result":"x"} gives Result "x", while Error comes from the untouched Optional
            // local.
            return new StringFacebookDelegationResult(error.Value, result.Value);
        }

        /// <summary>
        /// This explicit interface implementation must match the Newtonsoft Write above in property
        /// names, gating and null handling.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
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
                    writer.WriteStringValue(Result);
                }
                else
                {
                    writer.WriteNull("result");
                }
            }
            writer.WriteEndObject();
        }

        internal static StringFacebookDelegationResult DeserializeStringFacebookDelegationResult(JsonElement element)
        {
            Optional<FacebookDelegationError> error = default;
            Optional<string> result = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("error"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        error = null;
                        continue;
                    }
                    // Here the nested error is read from a JsonElement, which keeps the entire
                    // read on the System.Text.Json path.
                    error = FacebookDelegationError.DeserializeFacebookDelegationError(property.Value);
                    continue;
                }
                if (property.NameEquals("result"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        result = null;
                        continue;
                    }
                    // Reached only for non-null tokens, because the Null kind was handled just
                    // above.
                    result = property.Value.GetString();
                    continue;
                }
            }
            return new StringFacebookDelegationResult(error.Value, result.Value);
        }
        internal class StringFacebookDelegationResultNewtonsoftConverter : Newtonsoft.Json.JsonConverter<StringFacebookDelegationResult>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, StringFacebookDelegationResult model, Newtonsoft.Json.JsonSerializer options)
            {
                if(model is null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            /// <summary>
            /// A JSON null at this position yields null before JObject.Load.
            /// </summary>
            public override StringFacebookDelegationResult ReadJson(Newtonsoft.Json.JsonReader reader, System.Type typeToConvert, StringFacebookDelegationResult existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                    return null;
                // JObject.Load consumes the whole object from the reader. existingValue is
                // ignored, so each read builds a new instance.
                return DeserializeStringFacebookDelegationResult(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }
        /// <summary>
        /// Custom Serializer for serializing StringFacebookDelegationResult using System.Text.Json.
        /// </summary>
        internal class StringFacebookDelegationResultConverter : JsonConverter<StringFacebookDelegationResult>
        {
            /// <summary>
            /// By default, System.Text.Json does not call this converter for null reference values,
            /// so model needs no null check here.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, StringFacebookDelegationResult model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override StringFacebookDelegationResult Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads exactly one JSON value and advances the reader. The document is
                // disposed only after the nested error and result have been extracted.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeStringFacebookDelegationResult(document.RootElement);
            }
        }
    }
}
