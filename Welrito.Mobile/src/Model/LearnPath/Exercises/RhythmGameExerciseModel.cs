/*
 * An ExerciseModel variant for rhythm-game exercises; all state and result handling stay in the
 * base, and only the icon glyph and the title differ.
 */
using System;
using Welrito.Mobile.Helper;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.LearnPath.Exercises
{
    public class RhythmGameExerciseModel : ExerciseModel
    {
        /// <summary>
        /// Same layout as the base icon, but with the game glyph.
        /// </summary>
        public override Xamarin.Forms.ImageSource LeftSideIconSource => CreateLeftSideIconSource("fa-gamepad-alt");

        public RhythmGameExerciseModel(ClientExercise exercise, Guid currentInstrumentId, bool isExam, Guid currentInstrumentGroupId, bool isUserPremium) : base(
            exercise,
            currentInstrumentId,
            isExam,
            currentInstrumentGroupId,
            isUserPremium)
        {
            // Because it runs after the base constructor, this replaces the generic exercise title
            // with the rhythm-game resource.
            Title = ResxHelper.Localize("LearnPathRhythmGameName");
        }
    }
}
