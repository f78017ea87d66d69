using Welrito.Mobile.MobileStorage;
using System;

namespace Welrito.Mobile.Auth
{
    /// <summary>
    /// Adds nothing to AuthException, so it exists only as a distinct type to catch for this
    /// failure kind.
    /// </summary>
    public class TaltatraFacebookAuthException : AuthException
    {
        public TaltatraFacebookAuthException(AuthExceptionType type, string? message = null) : base(type, message)
        {
        }

        /// <summary>
        /// Keeps the caught exception as the cause instead of a message.
        /// </summary>
        public TaltatraFacebookAuthException(AuthExceptionType type, Exception exception) : base(type, exception)
        {
        }
    }
}
