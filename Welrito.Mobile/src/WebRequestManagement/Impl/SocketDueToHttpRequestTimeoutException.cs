/*
 * HttpRequestException that keeps a SocketException as its inner cause.
 */
using System.Net.Http;
using System.Net.Sockets;

namespace Welrito.Mobile.WebRequestManagement.Impl
{
    internal class SocketDueToHttpRequestTimeoutException : HttpRequestException
    {
        public SocketDueToHttpRequestTimeoutException(string message, SocketException innerException) : base(message, innerException) { }
    }
}
