/*
 * Exception type that marks a cancelled Apple sign-in apart from other failures, carrying an
 * internal message.
 */
using System;

namespace Welrito.Mobile.Auth.Apple
{
    public class AppleSignInCancelledException : Exception
    {
        public AppleSignInCancelledException(string internalMessage) : base(internalMessage)
        {
        }
    }
}
