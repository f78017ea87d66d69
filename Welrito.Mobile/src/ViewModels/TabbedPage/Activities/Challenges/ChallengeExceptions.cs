/*
 * Declares two internal exception types that only pass a message to MessageOnlyException, for the
 * challenge code in this namespace.
 */
namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.Challenges
{
    using Welrito.Common;

    internal class NoChallengeFoundForIdException : MessageOnlyException
    {
        public NoChallengeFoundForIdException(string errorMessage)
            : base(errorMessage)
        {
        }
    }

    internal class CurrentChallengeNotLoadedException : MessageOnlyException
    {
        public CurrentChallengeNotLoadedException(string errorMessage)
            : base(errorMessage)
        {
        }
    }
}
