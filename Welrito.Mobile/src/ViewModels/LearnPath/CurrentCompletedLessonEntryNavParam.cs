/*
 * Carries the lesson entry just finished through navigation. An explanation always counts as
 * completed. An exercise counts only when its accomplishment is non-null, and only exercises set
 * ExerciseParameter, which stays null for explanations.
 */
using System;
using Welrito.Mobile.Model.LearnPath.Explanations;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    public class CurrentCompletedLessonEntryNavParam
    {
        public Guid? CurrentLessonEntryId { get; }
        public ExerciseIdWithClientAccomplishment ExerciseParameter { get; }
        public bool IsCompleted { get; }

        public CurrentCompletedLessonEntryNavParam(ExplanationModel explanationModel)
        {
            CurrentLessonEntryId = explanationModel.Id;
            IsCompleted = true;
        }
        
        public CurrentCompletedLessonEntryNavParam(ExerciseIdWithClientAccomplishment exerciseParameter)
        {
            CurrentLessonEntryId = exerciseParameter.ExerciseId;
            ExerciseParameter = exerciseParameter;
            IsCompleted = exerciseParameter.Accomplishment != null;
        }
    }
}
