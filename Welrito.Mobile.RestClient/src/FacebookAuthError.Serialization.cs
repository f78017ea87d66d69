/*
 * Reads and writes a FacebookAuthError, which is a flag, an int code and three strings, as JSON
 * through parallel System.Text.Json and Newtonsoft.Json paths with identical property names and
 * order. Deserialization gathers values into locals and then calls the public constructor. That
 * constructor rejects a null message, type or trace id with ArgumentNullException, so a payload
 * missing any of those three strings fails as a whole. The nested converters in the companion
 * partial call the Newtonsoft writer and both deserializers.
 */
#nullable disable

using System.Text.Json;
using System.Text.Json.Serialization;
using Azure;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class FacebookAuthError : Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Writes all five properties unconditionally, in a fixed order.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("tokenExpiredOrInvalid"u8);
            writer.WriteBooleanValue(TokenExpiredOrInvalid);
            writer.WritePropertyName("facebookErrorCode"u8);
            writer.WriteNumberValue(FacebookErrorCode);
            writer.WritePropertyName("facebookErrorMessage"u8);
            // The string properties are settable, so they can be null after construction;
            // Utf8JsonWriter writes a null string as a JSON null, and reading that back leads to
            // an ArgumentNullException at construction.
            writer.WriteStringValue(FacebookErrorMessage);
            writer.WritePropertyName("facebookErrorType"u8);
            writer.WriteStringValue(FacebookErrorType);
            writer.WritePropertyName("facebookErrorTraceId"u8);
            writer.WriteStringValue(FacebookErrorTraceId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Matches the System.Text.Json writer property for property, so edit the two together.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("tokenExpiredOrInvalid");
            global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteBooleanValue(writer, this.TokenExpiredOrInvalid);
            writer.WritePropertyName("facebookErrorCode");
            global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteNumberValue(writer, this.FacebookErrorCode);
            writer.WritePropertyName("facebookErrorMessage");
            global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteStringValue(writer, this.FacebookErrorMessage);
            writer.WritePropertyName("facebookErrorType");
            global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteStringValue(writer, this.FacebookErrorType);
            writer.WritePropertyName("facebookErrorTraceId");
            global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteStringValue(writer, this.FacebookErrorTraceId);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Unknown properties are ignored and duplicate names keep the last value;
        /// tokenExpiredOrInvalid and facebookErrorCode fall back to false and 0 when absent.
        /// </summary>
        internal static FacebookAuthError DeserializeFacebookAuthError(JsonElement element)
        {
            bool tokenExpiredOrInvalid = default;
            int facebookErrorCode = default;
            string facebookErrorMessage = default;
            string facebookErrorType = default;
            string facebookErrorTraceId = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("tokenExpiredOrInvalid"u8))
                {
                    tokenExpiredOrInvalid = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("facebookErrorCode"u8))
                {
                    facebookErrorCode = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("facebookErrorMessage"u8))
                {
                    // GetString returns null for a JSON null and throws for a number or boolean,
                    // so {"facebookErrorMessage": null} leaves the local null.
                    facebookErrorMessage = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("facebookErrorType"u8))
                {
                    facebookErrorType = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("facebookErrorTraceId"u8))
                {
                    facebookErrorTraceId = property.Value.GetString();
                    continue;
                }
            }
            // If any of the three string locals is still null, for example when
            // facebookErrorTraceId is absent, this constructor call throws ArgumentNullException
            // naming that parameter.
            return new FacebookAuthError(tokenExpiredOrInvalid, facebookErrorCode, facebookErrorMessage, facebookErrorType, facebookErrorTraceId);
        }

        /// <summary>
        /// This is the Newtonsoft counterpart, driven by the compatibility helpers; the constructor
        /// call at its end requires the same three strings to be non-null.
        /// </summary>
        internal static FacebookAuthError DeserializeFacebookAuthError(Newtonsoft.Json.Linq.JToken element)
        {
            bool tokenExpiredOrInvalid = default;
            int facebookErrorCode = default;
            string facebookErrorMessage = default;
            string facebookErrorType = default;
            string facebookErrorTraceId = default;
            foreach (var property in global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.EnumerateObject(element))
            {
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "tokenExpiredOrInvalid"))
                {
                    tokenExpiredOrInvalid = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetBoolean(property.Item2);
                    continue;
                }
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "facebookErrorCode"))
                {
                    facebookErrorCode = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetInt32(property.Item2);
                    continue;
                }
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "facebookErrorMessage"))
                {
                    facebookErrorMessage = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetString(property.Item2);
                    continue;
                }
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "facebookErrorType"))
                {
                    facebookErrorType = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetString(property.Item2);
                    continue;
                }
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "facebookErrorTraceId"))
                {
                    facebookErrorTraceId = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetString(property.Item2);
                    continue;
                }
            }
            return new FacebookAuthError(tokenExpiredOrInvalid, facebookErrorCode, facebookErrorMessage, facebookErrorType, facebookErrorTraceId);
        }
    }
}
