/*
 * Turns an Azure RequestFailedException into an exception that exposes a typed HttpStatusCode and
 * a short readable message. The constructor first builds the message through the static helper in
 * the base call, then checks that a status is present, then stores both the original exception and
 * the converted code. Callers can read StatusCode without parsing the message and still reach the
 * wrapped exception.
 */
using System;
using System.Net;
using System.Net.Http;
using Azure;

namespace Welrito.Mobile.WebRequestManagement.Api
{
    public class HttpStatusException : Exception
    {
        public HttpStatusCode StatusCode { get; }

        public RequestFailedException InnerHttpOperationException { get; }

        public HttpStatusException(RequestFailedException httpOperationException)
            : base($"Operation failed: {GetStatusCodeMessageForHttpOperationException(httpOperationException)}", httpOperationException)
        {
            // An exception with no status cannot be mapped to HttpStatusCode, so it is rejected
            // here after the base message is already built.
            if (httpOperationException?.Status is null)
            {
                throw new ArgumentException("HttpOperationException without status code not supported", nameof(httpOperationException));
            }

            InnerHttpOperationException = httpOperationException;
            StatusCode = (HttpStatusCode)httpOperationException.Status;
        }

        /// <summary>
        /// Runs inside the base constructor call, before the null check above, which is why it
        /// reads Status with a null-conditional access.
        /// </summary>
        private static string GetStatusCodeMessageForHttpOperationException(RequestFailedException httpOperationException)
        {
            var statusCode = httpOperationException?.Status;
            if (statusCode.HasValue)
            {
                switch (statusCode)
                {
                    // 402 leaves the switch and reaches the final return, so it is shown as "402",
                    // as are unlisted codes such as 418.
                    case 402:
                        break;
                    case 404:
                        return "not found";
                    case 403:
                        return "forbidden";
                    case 401:
                        return "unauthorized";
                    case 500:
                        return "internal error";
                }
            }

            return statusCode.ToString();
        }
    }
}
