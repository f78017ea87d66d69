/*
 * Exception that only forwards its message to the MessageOnlyException base and adds no state.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.LearnPath.LearnPathDataLoader
{
    public class NoLessonFoundForIdException : MessageOnlyException
    {
        public NoLessonFoundForIdException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
