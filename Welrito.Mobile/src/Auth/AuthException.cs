using System;

namespace Welrito.Mobile.Auth
{
    /// <summary>
    /// Base of the sign-in failures; Type tells what went wrong.
    /// </summary>
    public class AuthException : Exception
    {
        public AuthExceptionType Type { get; }

        public AuthException(AuthExceptionType type, string message = null) : base(message ?? type.ToString())
        {
            Type = type;
        }

        public AuthException(AuthExceptionType type, Exception exception) : base(type.ToString(), exception)
        {
            Type = type;
        }
    }
}
