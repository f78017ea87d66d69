using Welrito.Mobile.Helper;
using Welrito.Mobile.RestClient.Proxy.Models;
using System;

namespace Welrito.Mobile.Model.LearnPath.Exercises
{
    public class NotePickerExerciseModel : ExerciseModel
    {
        public NotePickerExerciseModel(ClientExercise exercise, Guid currentInstrumentId, bool isExam, Guid currentInstrumentGroupId, bool isUserPremium) : base(
            exercise,
            currentInstrumentId,
            isExam,
            currentInstrumentGroupId,
            isUserPremium)
        {
            // Runs after the ExerciseModel constructor, so this title replaces the generic
            // exercise title.
            Title = ResxHelper.Localize("LearnPathNotePickerName");
        }
    }
}
