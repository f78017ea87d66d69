/*
 * Subclass of AuthException with no members of its own, so catch blocks can single out this
 * failure kind.
 */
using Welrito.Mobile.MobileStorage;
using System;

namespace Welrito.Mobile.Auth
{
    public class AnonymousAuthException : AuthException
    {
        /// <summary>
        /// The message is optional and defaults to null.
        /// </summary>
        public AnonymousAuthException(AuthExceptionType type, string message = null) : base(type, message)
        {
        }

        public AnonymousAuthException(AuthExceptionType type, Exception exception) : base(type, exception)
        {
        }
    }
}
