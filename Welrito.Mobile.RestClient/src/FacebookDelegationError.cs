/*
 * A mutable error model with three strings (message, type and trace id) and three value fields
 * (error code, HTTP status code and a token flag). Its attributes bind it by name to a
 * System.Text.Json converter and a Newtonsoft converter.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Json.Serialization;
    using Azure;
    using Azure.Core;
    using global::Newtonsoft.Json;
    using Welrito.Mobile.RestClient.Internal;

    [System.Text.Json.Serialization.JsonConverter(typeof(FacebookDelegationErrorConverter))]
    [global::Newtonsoft.Json.JsonConverter(typeof(FacebookDelegationErrorNewtonsoftConverter))]
    public partial class FacebookDelegationError
    {
        /// <summary>
        /// Requires only the three value-type fields. The three string properties start null.
        /// </summary>
        public FacebookDelegationError(int errorCode, int httpStatusCode, bool tokenExpiredOrInvalid)
        {
            ErrorCode = errorCode;
            HttpStatusCode = httpStatusCode;
            TokenExpiredOrInvalid = tokenExpiredOrInvalid;
        }

        /// <summary>
        /// Sets all six properties in one call, including the strings that the public constructor
        /// leaves null.
        /// </summary>
        internal FacebookDelegationError(string errorMessage, string errorType, int errorCode, string errorFacebookTraceId, int httpStatusCode, bool tokenExpiredOrInvalid)
        {
            ErrorMessage = errorMessage;
            ErrorType = errorType;
            ErrorCode = errorCode;
            ErrorFacebookTraceId = errorFacebookTraceId;
            HttpStatusCode = httpStatusCode;
            TokenExpiredOrInvalid = tokenExpiredOrInvalid;
        }

        public string ErrorMessage { get; set; }

        public string ErrorType { get; set; }

        public int ErrorCode { get; set; }

        public string ErrorFacebookTraceId { get; set; }

        public int HttpStatusCode { get; set; }

        public bool TokenExpiredOrInvalid { get; set; }
    }
}
