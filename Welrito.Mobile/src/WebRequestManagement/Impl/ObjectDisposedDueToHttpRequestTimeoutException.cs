/*
 * HttpRequestException that keeps an ObjectDisposedException as its inner cause.
 */
using System;
using System.Net.Http;

namespace Welrito.Mobile.WebRequestManagement.Impl
{
    internal class ObjectDisposedDueToHttpRequestTimeoutException : HttpRequestException
    {
        public ObjectDisposedDueToHttpRequestTimeoutException(string message, ObjectDisposedException innerException) : base(message, innerException) { }
    }
}
