/*
 * Declares an internal exception whose only constructor passes one message string to its base
 * class.
 */
using Welrito.Common;

namespace Welrito.Mobile.Views.Onboarding
{
    class InvalidFacebookLoginPageBindingContextTypeException : MessageOnlyException
    {
        public InvalidFacebookLoginPageBindingContextTypeException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
