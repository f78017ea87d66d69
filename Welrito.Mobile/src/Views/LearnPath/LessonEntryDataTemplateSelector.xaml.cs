/*
 * Chooses a Xamarin.Forms data template for each lesson entry by its wrapped model type:
 * explanations, exam exercises and other exercises each get their own template.
 */
using Welrito.Mobile.Model.LearnPath.Explanations;
using Welrito.Mobile.Model.LearnPath.Exercises;
using Welrito.Mobile.ViewModels.LearnPath;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
    public class LessonEntryDataTemplateSelector : DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items that are not lesson entry view models get null instead of a template.
            if (!(item is LessonEntryViewModel lessonEntryViewModel)) return null;

            var lessonEntryModel = lessonEntryViewModel.LessonEntry;

            if (lessonEntryModel is ExplanationModel) return new ExplanationDataTemplate();
            // A model that is neither an explanation nor an exercise also gets null.
            if (!(lessonEntryModel is ExerciseModel exerciseModel)) return null;
            // The IsExam flag decides between the two exercise templates.
            if (exerciseModel.IsExam)
                return new ExamExerciseDataTemplate();
            return new ExerciseDataTemplate();
        }
    }
}
