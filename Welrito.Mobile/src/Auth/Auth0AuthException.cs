/*
 * AuthException variant for Auth0 failures, built from a type plus an optional message or an inner
 * exception.
 */
using System;

namespace Welrito.Mobile.Auth
{
    public class Auth0AuthException : AuthException
    {
        public Auth0AuthException(AuthExceptionType type, string message = null) : base(type, message)
        {
        }

        public Auth0AuthException(AuthExceptionType type, Exception exception) : base(type, exception)
        {
        }
    }
}
