/*
 * Exception that carries a numeric HTTP status and refuses success codes.
 */
using System;

namespace Welrito.Mobile.WebRequestManagement.Api
{
    public class HttpStatusCodeException : Exception
    {
        public int StatusCode { get; set; }

        public HttpStatusCodeException(int statusCode)
        {
            // Codes in 200 through 299 are rejected, so any instance always holds a non-success
            // status.
            if (statusCode >= 200 && statusCode <= 299)
            {
                throw new ArgumentException($"{statusCode} is a successful status");
            }

            StatusCode = statusCode;
        }

        public override string ToString()
        {
            return $"{base.ToString()}, {nameof(StatusCode)}: {StatusCode}";
        }
    }
}
