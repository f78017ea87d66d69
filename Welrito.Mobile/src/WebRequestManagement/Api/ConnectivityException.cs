/*
 * Exception that wraps an inner exception under a fixed connectivity message.
 */
using System;

namespace Welrito.Mobile.WebRequestManagement.Api
{
    public class ConnectivityException : Exception
    {
        public ConnectivityException(Exception innerException) : base("connectivity issue occurred", innerException) { }
    }
}
