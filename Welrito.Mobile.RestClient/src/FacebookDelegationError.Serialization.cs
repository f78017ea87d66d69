/*
 * Converts FacebookDelegationError to and from JSON under both System.Text.Json and
 * Newtonsoft.Json. Two Write methods emit up to six keys in one fixed order: errorMessage,
 * errorType, errorCode, errorFacebookTraceId, httpStatusCode, tokenExpiredOrInvalid. Two static
 * readers rebuild the model from a JsonElement or a JToken. Each library has a nested converter
 * that routes its serializer into this code: the Newtonsoft one calls the public Write and the
 * JToken reader, and the System.Text.Json one buffers the value into a JsonDocument for the
 * JsonElement reader. No state is shared beyond the model's own properties.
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

    public partial class FacebookDelegationError : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// ErrorCode, HttpStatusCode and TokenExpiredOrInvalid are value types and are always
        /// written, even as 0 or false. The three strings are written only when Optional.IsDefined
        /// accepts them. Keep this in step with IUtf8JsonSerializable.Write below.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            // The outer check decides whether the key appears at all. The inner null test then
            // chooses between a string value and an explicit JSON null, so the two branches can
            // give different output for the same key.
            if (Optional.IsDefined(ErrorMessage))
            {
                if (ErrorMessage != null)
                {
                    writer.WritePropertyName("errorMessage");
                    writer.WriteStringValue(ErrorMessage);
                }
                else
                {
                    writer.WriteNull("errorMessage");
                }
            }
            if (Optional.IsDefined(ErrorType))
            {
                if (ErrorType != null)
                {
                    writer.WritePropertyName("errorType");
                    writer.WriteStringValue(ErrorType);
                }
                else
                {
                    writer.WriteNull("errorType");
                }
            }
            // errorCode is written with no check, between errorType and errorFacebookTraceId. Both
            // readers match keys by name, so this order matters only to consumers that compare raw
            // JSON text.
            writer.WritePropertyName("errorCode");
            writer.WriteNumberValue(ErrorCode);
            if (Optional.IsDefined(ErrorFacebookTraceId))
            {
                if (ErrorFacebookTraceId != null)
                {
                    writer.WritePropertyName("errorFacebookTraceId");
                    writer.WriteStringValue(ErrorFacebookTraceId);
                }
                else
                {
                    writer.WriteNull("errorFacebookTraceId");
                }
            }
            // The last two keys are also unconditional, so a model with default values still ends
            // with "httpStatusCode":0,"tokenExpiredOrInvalid":false.
            writer.WritePropertyName("httpStatusCode");
            writer.WriteNumberValue(HttpStatusCode);
            writer.WritePropertyName("tokenExpiredOrInvalid");
            writer.WriteBooleanValue(TokenExpiredOrInvalid);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Only the six known keys are read, and a repeated key keeps its last value. A missing
        /// errorCode or httpStatusCode reads as 0 and a missing tokenExpiredOrInvalid as false, so
        /// absent and explicit 0/false cannot be told apart.
        /// </summary>
        internal static FacebookDelegationError DeserializeFacebookDelegationError(JsonElement element)
        {
            // The three strings use Optional wrappers, while the two ints and the bool are plain
            // locals. The bool and ints are passed to the constructor as they stand, so their
            // defaults become the model's values.
            Optional<string> errorMessage = default;
            Optional<string> errorType = default;
            int errorCode = default;
            Optional<string> errorFacebookTraceId = default;
            int httpStatusCode = default;
            bool tokenExpiredOrInvalid = default;
            // If the root is not a JSON object, for example an array or null, EnumerateObject
            // throws InvalidOperationException before any key is read.
            foreach (var property in element.EnumerateObject())
            {
                // NameEquals compares the unescaped name ordinally. A key spelled "ErrorMessage"
                // matches nothing and is skipped like any unknown key.
                if (property.NameEquals("errorMessage"))
                {
                    // Null is tested before GetString so that JSON null is stored as null. A
                    // number or boolean still reaches GetString, which throws
                    // InvalidOperationException.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        errorMessage = null;
                        continue;
                    }
                    errorMessage = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("errorType"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        errorType = null;
                        continue;
                    }
                    errorType = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("errorCode"))
                {
                    // GetInt32 throws InvalidOperationException for a non-number, JSON null
                    // included. It throws FormatException for a number that is not a whole int,
                    // such as 3000000000 or 1.5.
                    errorCode = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("errorFacebookTraceId"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        errorFacebookTraceId = null;
                        continue;
                    }
                    errorFacebookTraceId = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("httpStatusCode"))
                {
                    // Same GetInt32 rules as errorCode; no null check is made here either.
                    httpStatusCode = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("tokenExpiredOrInvalid"))
                {
                    // GetBoolean accepts only the literals true and false. JSON null, or a string
                    // such as "true", throws InvalidOperationException.
                    tokenExpiredOrInvalid = property.Value.GetBoolean();
                    continue;
                }
            }
            // Arguments follow Write's key order. Because three of them are strings, swapping two
            // would still compile but would misplace values. For example,
            // {"errorCode":100,"tokenExpiredOrInvalid":true} gives errorCode 100, httpStatusCode 0
            // and true, with all three string arguments taken from unset Optionals.
            return new FacebookDelegationError(errorMessage.Value, errorType.Value, errorCode, errorFacebookTraceId.Value, httpStatusCode, tokenExpiredOrInvalid);
        }

        /// <summary>
        /// Newtonsoft counterpart of the JsonElement overload; keep its key handling identical so
        /// both libraries agree.
        /// </summary>
        internal static FacebookDelegationError DeserializeFacebookDelegationError(JToken element)
        {
            Optional<string> errorMessage = default;
            Optional<string> errorType = default;
            int errorCode = default;
            Optional<string> errorFacebookTraceId = default;
            int httpStatusCode = default;
            bool tokenExpiredOrInvalid = default;

            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("errorMessage"))
                {
                    // This overload checks JTokenType.Null where the other checks
                    // JsonValueKind.Null. For every key, the two overloads must make the same
                    // decision about null.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        errorMessage = null;
                        continue;
                    }
                    errorMessage = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("errorType"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        errorType = null;
                        continue;
                    }
                    errorType = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("errorCode"))
                {
                    // Here GetInt32 is called on a JToken, so it is a different method from
                    // JsonElement.GetInt32. As in the other overload, no null test comes before
                    // it.
                    errorCode = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("errorFacebookTraceId"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        errorFacebookTraceId = null;
                        continue;
                    }
                    errorFacebookTraceId = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("httpStatusCode"))
                {
                    httpStatusCode = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("tokenExpiredOrInvalid"))
                {
                    // No null test here either, matching the JsonElement overload, which also
                    // calls GetBoolean directly.
                    tokenExpiredOrInvalid = property.Item2.GetBoolean();
                    continue;
                }
            }
            // Same argument order as the JsonElement overload's return. A change to one return
            // must be copied to the other.
            return new FacebookDelegationError(errorMessage.Value, errorType.Value, errorCode, errorFacebookTraceId.Value, httpStatusCode, tokenExpiredOrInvalid);
        }

        /// <summary>
        /// Lets a Newtonsoft JsonSerializer use the hand-written Write and the JToken reader
        /// instead of reflection over the model's properties.
        /// </summary>
        internal class FacebookDelegationErrorNewtonsoftConverter : JsonConverter<FacebookDelegationError>
        {
            public override void WriteJson(JsonWriter writer, FacebookDelegationError model, global::Newtonsoft.Json.JsonSerializer options)
            {
                // A null model becomes a bare JSON null, not an empty object, so the reader's null
                // test below can map it back to null.
                if (model != null)
                    model.Write(writer);
                else
                    writer.WriteNull();
            }

            /// <summary>
            /// existingValue and hasExistingValue are ignored. Every call builds a new instance and
            /// never fills in an existing one.
            /// </summary>
            public override FacebookDelegationError ReadJson(JsonReader reader, Type typeToConvert, FacebookDelegationError existingValue, bool hasExistingValue, global::Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                // JObject.Load needs the reader on an object, so a JSON null is returned as null
                // before it.
                return DeserializeFacebookDelegationError(JObject.Load(reader));
            }
        }

        /// <summary>
        /// System.Text.Json form of the Newtonsoft Write above. It must match key for key,
        /// including the three unconditional keys and the "null when set but empty" branches.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(ErrorMessage))
            {
                if (ErrorMessage != null)
                {
                    writer.WritePropertyName("errorMessage");
                    writer.WriteStringValue(ErrorMessage);
                }
                else
                {
                    writer.WriteNull("errorMessage");
                }
            }
            if (Optional.IsDefined(ErrorType))
            {
                if (ErrorType != null)
                {
                    writer.WritePropertyName("errorType");
                    writer.WriteStringValue(ErrorType);
                }
                else
                {
                    writer.WriteNull("errorType");
                }
            }
            // Written without a check here too, so both libraries output errorCode even when it is
            // 0.
            writer.WritePropertyName("errorCode");
            writer.WriteNumberValue(ErrorCode);
            if (Optional.IsDefined(ErrorFacebookTraceId))
            {
                if (ErrorFacebookTraceId != null)
                {
                    writer.WritePropertyName("errorFacebookTraceId");
                    writer.WriteStringValue(ErrorFacebookTraceId);
                }
                else
                {
                    writer.WriteNull("errorFacebookTraceId");
                }
            }
            // These two keys close the object in both writers. Adding a key in one writer but not
            // the other would make the two libraries produce different JSON.
            writer.WritePropertyName("httpStatusCode");
            writer.WriteNumberValue(HttpStatusCode);
            writer.WritePropertyName("tokenExpiredOrInvalid");
            writer.WriteBooleanValue(TokenExpiredOrInvalid);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Lets a System.Text.Json JsonSerializer read and write this model through the methods
        /// above.
        /// </summary>
        internal class FacebookDelegationErrorConverter : System.Text.Json.Serialization.JsonConverter<FacebookDelegationError>
        {
            public override void Write(Utf8JsonWriter writer, FacebookDelegationError model, JsonSerializerOptions options)
            {
                // System.Text.Json skips the converter for null reference values by default, so
                // model is non-null here.
                writer.WriteObjectValue(model);
            }
            public override FacebookDelegationError Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // The pooled document is released when Read returns, so the model must not keep
                // any JsonElement from it.
                using var document = JsonDocument.ParseValue(ref reader);
                // ParseValue has already moved the reader past the whole value, as the serializer
                // expects after a converter's Read. The root element is that value, whether it is
                // an object or not.
                return DeserializeFacebookDelegationError(document.RootElement);
            }
        }
    }
}
