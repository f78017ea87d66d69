/*
 * An ExerciseModel variant for note-picker exercises that changes only the left glyph key and the
 * localized title.
 */
using Welrito.Mobile.Helper;
using Welrito.Mobile.RestClient.Proxy.Models;
using System;

namespace Welrito.Mobile.Model.LearnPath.Exercises
{
    public class NotePickerExerciseModel : ExerciseModel
    {
        public override Xamarin.Forms.ImageSource LeftSideIconSource => CreateLeftSideIconSource("taltatra-notepicker");

        public NotePickerExerciseModel(ClientExercise exercise, Guid currentInstrumentId, bool isExam, Guid currentInstrumentGroupId, bool isUserPremium) : base(
            exercise,
            currentInstrumentId,
            isExam,
            currentInstrumentGroupId,
            isUserPremium)
        {
            // This runs after the base constructor, so it overwrites the generic
            // LearnPathExerciseName title.
            Title = ResxHelper.Localize("LearnPathNotePickerName");
        }
    }
}
