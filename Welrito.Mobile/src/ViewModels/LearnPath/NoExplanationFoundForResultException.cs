/*
 * Internal exception that only passes its message on to the MessageOnlyException base.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    internal class NoExplanationFoundForResultException : MessageOnlyException
    {
        public NoExplanationFoundForResultException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
