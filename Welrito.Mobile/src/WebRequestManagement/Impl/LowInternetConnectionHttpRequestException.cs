using System.Net.Http;

namespace Welrito.Mobile.WebRequestManagement.Impl
{
    /// <summary>
    /// A NullReferenceException from inside the HTTP stack, seen on a weak connection, reported as
    /// a connectivity error.
    /// </summary>
    public class LowInternetConnectionHttpRequestException : HttpRequestException
    {
        public LowInternetConnectionHttpRequestException(Exception innerException) : base("low internet connection", innerException)
        {
        }
    }
}
