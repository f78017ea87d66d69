/*
 * Exception that passes its message straight to MessageOnlyException and holds nothing else of its
 * own.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    public class LessonDetailNavigationParametersInvalidException : MessageOnlyException
    {
        public LessonDetailNavigationParametersInvalidException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
