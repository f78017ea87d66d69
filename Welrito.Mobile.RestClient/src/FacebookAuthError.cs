#nullable disable

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [Newtonsoft.Json.JsonConverter(typeof(FacebookAuthErrorNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(FacebookAuthErrorConverter))]
    public partial class FacebookAuthError
    {
        /// <summary> Initializes a new instance of <see cref="FacebookAuthError"/>. </summary>
        /// <param name="tokenExpiredOrInvalid"> The tokenExpiredOrInvalid. </param>
        /// <param name="facebookErrorCode"> The facebookErrorCode. </param>
        /// <param name="facebookErrorMessage"> The facebookErrorMessage. </param>
        /// <param name="facebookErrorType"> The facebookErrorType. </param>
        /// <param name="facebookErrorTraceId"> The facebookErrorTraceId. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="facebookErrorMessage"/> is null. </exception>
        /// <exception cref="ArgumentNullException"> <paramref name="facebookErrorType"/> is null. </exception>
        /// <exception cref="ArgumentNullException"> <paramref name="facebookErrorTraceId"/> is null. </exception>
        public FacebookAuthError(bool tokenExpiredOrInvalid, int facebookErrorCode, string facebookErrorMessage, string facebookErrorType, string facebookErrorTraceId)
        {
            // The three strings are required; an empty string passes these checks and only null is
            // rejected.
            if (facebookErrorMessage == null)
            {
                throw new ArgumentNullException(nameof(facebookErrorMessage));
            }
            if (facebookErrorType == null)
            {
                throw new ArgumentNullException(nameof(facebookErrorType));
            }
            if (facebookErrorTraceId == null)
            {
                throw new ArgumentNullException(nameof(facebookErrorTraceId));
            }

            // The checks come before any assignment, so a rejected call never leaves a partly
            // filled instance. The setters below do no checking, so a property can still be set to
            // null after construction.
            TokenExpiredOrInvalid = tokenExpiredOrInvalid;
            FacebookErrorCode = facebookErrorCode;
            FacebookErrorMessage = facebookErrorMessage;
            FacebookErrorType = facebookErrorType;
            FacebookErrorTraceId = facebookErrorTraceId;
        }

        /// <summary> The tokenExpiredOrInvalid. </summary>
        public bool TokenExpiredOrInvalid { get; set; }
        /// <summary> The facebookErrorCode. </summary>
        public int FacebookErrorCode { get; set; }
        /// <summary> The facebookErrorMessage. </summary>
        public string FacebookErrorMessage { get; set; }
        /// <summary> The facebookErrorType. </summary>
        public string FacebookErrorType { get; set; }
        /// <summary> The facebookErrorTraceId. </summary>
        public string FacebookErrorTraceId { get; set; }

#nullable disable
        internal partial class FacebookAuthErrorNewtonsoftConverter : Newtonsoft.Json.JsonConverter<FacebookAuthError>
        {
            /// <summary>
            /// A null model is written as a JSON null literal.
            /// </summary>
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, FacebookAuthError model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model is null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override FacebookAuthError ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, FacebookAuthError existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                    return null;
                // The reader must be on an object, since JObject.Load throws on a primitive
                // token.
                return DeserializeFacebookAuthError(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        internal partial class FacebookAuthErrorConverter : JsonConverter<FacebookAuthError>
        {
            public override void Write(Utf8JsonWriter writer, FacebookAuthError model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override FacebookAuthError Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // Strings read from the document are copied out as .NET strings, so disposing it
                // on return is fine.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeFacebookAuthError(document.RootElement);
            }
        }
#nullable restore
    }
}
