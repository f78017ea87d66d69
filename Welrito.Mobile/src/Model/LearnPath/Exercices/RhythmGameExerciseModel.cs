/*
 * Exercise row for rhythm-game exercises: it keeps all of ExerciseModel's result, state and
 * right-icon behaviour and changes only the left icon and the title.
 */
using System;
using Welrito.Mobile.Helper;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Theming;
using Xamarin.Forms;

namespace Welrito.Mobile.Model.LearnPath.Exercices
{
    public class RhythmGameExerciseModel : ExerciseModel
    {
        public override ImageSource LeftSideIconSource => new FontImageSource
        {
            FontFamily = (string)Application.Current.Resources.GetResource<OnPlatform<string>>("FontAwesomeLight"),
            Glyph = Application.Current.Resources.GetResource<string>("fa-gamepad-alt"),
            Color = LeftSideIconColor,
            Size = 24
        };

        public RhythmGameExerciseModel(Exercise exercise, Guid currentInstrumentId, int maxDifficulty, bool isExam, Guid currentInstrumentGroupId, bool isUserPremium)
            : base(exercise, currentInstrumentId, maxDifficulty, isExam, currentInstrumentGroupId, isUserPremium)
        {
            // Runs after the base constructor, so this title replaces the generic one.
            Title = ResxHelper.Localize("LearnPathRhythmGameName");
        }
    }
}
