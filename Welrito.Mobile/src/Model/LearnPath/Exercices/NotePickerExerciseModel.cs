/*
 * Exercise row for note-picker exercises: it keeps all of ExerciseModel's result, state and
 * right-icon behaviour and changes only the left icon glyph and the title.
 */
using System;
using Welrito.Mobile.Helper;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Theming;
using Xamarin.Forms;

namespace Welrito.Mobile.Model.LearnPath.Exercices
{
    public class NotePickerExerciseModel : ExerciseModel
    {
        public override ImageSource LeftSideIconSource =>
            new FontImageSource
            {
                FontFamily = Application.Current.Resources.GetResource<string>("taltatraFont"),
                Glyph = Application.Current.Resources.GetResource<string>("taltatra-notepicker"),
                Color = LeftSideIconColor,
                Size = 24
            };

        public NotePickerExerciseModel(Exercise exercise, Guid currentInstrumentId, int maxDifficulty, bool isExam, Guid currentInstrumentGroupId, bool isUserPremium)
            : base(exercise, currentInstrumentId, maxDifficulty, isExam, currentInstrumentGroupId, isUserPremium)
        {
            // Runs after the base constructor, so this title replaces the generic exercise title
            // set there.
            Title = ResxHelper.Localize("LearnPathNotePickerName");
        }
    }
}
