/*
 * Wraps a Facebook delegation error model in a throwable exception. It copies each of the model's
 * six fields into settable properties and folds them all into the exception's Message, so that
 * text alone carries the whole error.
 */
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.FacebookApi
{
    public class FacebookDelegationErrorException : System.Exception
    {
        public string ErrorMessage { get; set; }
        public string ErrorType { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorFacebookTraceId { get; set; }
        public int HttpStatusCode { get; set; }
        public bool TokenExpiredOrInvalid { get; set; }

        /// <summary>
        /// GetMessage runs before this body, so the base message and the properties come from the
        /// same error object. A null error throws NullReferenceException inside GetMessage before
        /// any property is set.
        /// </summary>
        public FacebookDelegationErrorException(FacebookDelegationError error) : base(GetMessage(error))
        {
            ErrorMessage = error.ErrorMessage;
            ErrorType = error.ErrorType;
            ErrorCode = error.ErrorCode;
            ErrorFacebookTraceId = error.ErrorFacebookTraceId;
            HttpStatusCode = error.HttpStatusCode;
            TokenExpiredOrInvalid = error.TokenExpiredOrInvalid;
        }

        private static string GetMessage(FacebookDelegationError error)
        {
            return $"ErrorMessage: {error.ErrorMessage}, ErrorType: {error.ErrorType}, ErrorCode: {error.ErrorCode}, ErrorFacebookTraceId: {error.ErrorFacebookTraceId}, HttpStatusCode: {error.HttpStatusCode}, TokenExpiredOrInvalid: {error.TokenExpiredOrInvalid}";
        }
    }
}
