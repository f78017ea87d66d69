using Welrito.Mobile.MobileStorage;
using System;

namespace Welrito.Mobile.Auth
{
    /// <summary>
    /// Subclass of AuthException with no members of its own; both constructors forward to the base
    /// unchanged.
    /// </summary>
    public class TaltatraAppleAuthException : AuthException
    {
        /// <summary>
        /// The message is nullable and may be omitted entirely.
        /// </summary>
        public TaltatraAppleAuthException(AuthExceptionType type, string? message = null) : base(type, message)
        {
        }

        public TaltatraAppleAuthException(AuthExceptionType type, Exception exception) : base(type, exception)
        {
        }
    }
}
