/*
 * Adds no members to AuthException and only forwards a failure type plus either a message or an
 * inner exception.
 */
using System;

namespace Welrito.Mobile.Auth
{
    public class PasswordlessAuthException : AuthException
    {
        public PasswordlessAuthException(AuthExceptionType type, string message = null) : base(type, message)
        {
        }

        public PasswordlessAuthException(AuthExceptionType type, Exception exception) : base(type, exception)
        {
        }
    }
}
