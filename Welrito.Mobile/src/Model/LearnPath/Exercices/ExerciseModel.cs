/*
 * Learn-path lesson row for one exercise, paired with a LearnPathExerciseEntry that holds the
 * exercise's result and play state. The right-side icon comes from that entry's accomplishment
 * picture, or an empty placeholder while it is unset, and while the row is current its slate-gray
 * icon color is mapped to white. SetResult passes a web result into the entry and marks the row
 * active and completed, and changes to IsCurrent are copied onto the entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DryIoc;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Helper;
using Welrito.Mobile.IoC.Resolving;
using Welrito.Mobile.Model.Base;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Resources;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Theming;
using Xamarin.Forms;

namespace Welrito.Mobile.Model.LearnPath.Exercices
{
    public class ExerciseModel : LessonEntryModel
    {
        /// <summary>
        /// A new FontImageSource is built on every read, so it picks up the current
        /// LeftSideIconColor.
        /// </summary>
        public override ImageSource LeftSideIconSource => new FontImageSource
        {
            FontFamily = Application.Current.Resources.GetResource<string>("taltatraFont"),
            Glyph = Application.Current.Resources.GetResource<string>("taltatra-songexercice"),
            Color = LeftSideIconColor,
            Size = 24
        };

        private ActivitiesEntryBaseModel _activitiesEntryBaseModel;

        public ActivitiesEntryBaseModel ActivitiesEntryBaseModel
        {
            get => _activitiesEntryBaseModel;
            private set
            {
                SetProperty(ref _activitiesEntryBaseModel, value);
                // RightSideIcon is derived from this entry, so its binding is told to refresh as
                // well.
                RaisePropertyChanged(nameof(RightSideIcon));
            }
        }

        public override string RightSideIcon => ActivitiesEntryBaseModel == null ? "AccomplishmentEmpty.svg" : ActivitiesEntryBaseModel.AccomplishmentPictureIdentifier;

        /// <summary>
        /// Replacement pair for the right-side icon's colors, both as hex strings without alpha.
        /// </summary>
        private readonly Dictionary<string, string> _rightSideIconReplaceStringMap = new Dictionary<string, string>
        {
            { ColorHelper.ToHexWithoutAlpha(ColorLoader.ColorSlateGray.FormsColor), ColorHelper.ToHexWithoutAlpha(ColorLoader.ColorWhite.FormsColor) }
        };

        /// <summary>
        /// Gives the map only while the row is current; OnPropertyChanged raises a change for this
        /// property whenever IsCurrent changes.
        /// </summary>
        public override Dictionary<string, string> RightSideIconReplaceStringMap => IsCurrent ? _rightSideIconReplaceStringMap : null;

        public bool IsExam { get; }

        public ExerciseModel(Exercise exercise, Guid currentInstrumentId, int maxDifficulty, bool isExam, Guid currentInstrumentGroupId, bool isUserPremium)
            : base(exercise, currentInstrumentGroupId)
        {
            Title = ResxHelper.Localize("LearnPathExerciseName");
            IsExam = isExam;
            ActivitiesEntryBaseModel = new LearnPathExerciseEntry(currentInstrumentId, exercise.GeneralTrack, exercise.Id, maxDifficulty, exercise.LessonId, currentInstrumentGroupId, isUserPremium);

            // An exam row is active from the start; any other row is set inactive here until
            // SetResult makes it active.
            IsActive = isExam;
        }

        public void SetResult(ExerciseIdWithAccomplishment exerciseIdWithAccomplishmentFromWeb)
        {
            // A missing result, or one without an accomplishment, leaves the row unchanged.
            if (exerciseIdWithAccomplishmentFromWeb?.Accomplishment == null)
            {
                return;
            }

            ActivitiesEntryBaseModel.SetResult(exerciseIdWithAccomplishmentFromWeb);

            // The entry's accomplishment picture may differ after the result, so the icon binding
            // is refreshed.
            RaisePropertyChanged(nameof(RightSideIcon));

            IsActive = IsCompleted = true;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            // Keeps the entry's IsCurrentSongToPlay in step with this row and refreshes the color
            // map, which depends on IsCurrent.
            if (args.PropertyName == nameof(IsCurrent))
            {
                ActivitiesEntryBaseModel.IsCurrentSongToPlay = IsCurrent;
                RaisePropertyChanged(nameof(RightSideIconReplaceStringMap));
            }
        }
    }
}
