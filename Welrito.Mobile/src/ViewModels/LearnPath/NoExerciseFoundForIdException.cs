/*
 * Internal exception that only forwards its message to MessageOnlyException.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    internal class NoExerciseFoundForIdException : MessageOnlyException
    {
        public NoExerciseFoundForIdException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
