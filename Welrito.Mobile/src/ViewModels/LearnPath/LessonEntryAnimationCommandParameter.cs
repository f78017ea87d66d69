/*
 * Wraps one lesson entry model so an animation command can receive it as its single parameter, set
 * once in the constructor.
 */
using Welrito.Mobile.Model.LearnPath;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    public class LessonEntryAnimationCommandParameter
    {
        public LessonEntryModel CurrentLessonEntry { get; }

        public LessonEntryAnimationCommandParameter(LessonEntryModel currentLessonEntry)
        {
            CurrentLessonEntry = currentLessonEntry;
        }
    }
}
