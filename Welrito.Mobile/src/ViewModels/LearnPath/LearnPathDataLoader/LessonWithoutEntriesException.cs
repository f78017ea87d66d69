/*
 * Exception that only forwards its message to the MessageOnlyException base and adds no state.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.LearnPath.LearnPathDataLoader
{
    public class LessonWithoutEntriesException : MessageOnlyException
    {
        public LessonWithoutEntriesException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
