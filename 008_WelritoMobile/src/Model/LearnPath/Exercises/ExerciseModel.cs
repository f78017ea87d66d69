using Prism.Mvvm;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Helper;
using System;
using System.ComponentModel;
using NLog;

namespace Welrito.Mobile.Model.LearnPath.Exercises
{
    public class ExerciseModel : LessonEntryModel
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private ActivitiesEntryBaseModel _activitiesEntryBaseModel;

        public ActivitiesEntryBaseModel ActivitiesEntryBaseModel
        {
            get => _activitiesEntryBaseModel;
            private set => SetProperty(ref _activitiesEntryBaseModel, value);
        }

        /// <summary>
        /// Accomplishment names are matched case-insensitively: bronze gives 1, silver 2 and gold
        /// 3. A missing entry or accomplishment gives 0.
        /// </summary>
        public override int NumberOfStars
        {
            get
            {
                if (ActivitiesEntryBaseModel?.Accomplishment == null)
                {
                    return 0;
                }

                switch (ActivitiesEntryBaseModel.Accomplishment.InternalName.ToLowerInvariant())
                {
                    case "bronze":
                        return 1;
                    case "silver":
                        return 2;
                    case "gold":
                        return 3;
                    // An unknown name is logged as an error on every read and shows 0 stars.
                    default:
                        var message = "InternalName not recognized." +
                                $"Value is {ActivitiesEntryBaseModel.Accomplishment.InternalName}";
                        Logger.Error(new Exception(message), message);
                        return 0;
                }
            }
        }

        public ExerciseModel(ClientExercise exercise, Guid currentInstrumentId, bool isExam, Guid currentInstrumentGroupId, bool isUserPremium) : base(
            exercise,
            currentInstrumentGroupId)
        {
            Title = ResxHelper.Localize("LearnPathExerciseName");

            // Created once here; the private setter is used nowhere else.
            ActivitiesEntryBaseModel = new LearnPathExerciseEntry(
                currentInstrumentId,
                exercise.GeneralTrack,
                exercise.Id,
                exercise.LessonId,
                currentInstrumentGroupId,
                isUserPremium,
                isExam,
                exercise.LocalizedName);
        }

        public void SetResult(ExerciseIdWithClientAccomplishment exerciseIdWithAccomplishmentFromWeb)
        {
            // A result without an accomplishment is ignored, and the entry stays incomplete and
            // unchanged.
            if (exerciseIdWithAccomplishmentFromWeb?.Accomplishment == null) return;
            ActivitiesEntryBaseModel.SetResult(exerciseIdWithAccomplishmentFromWeb);
            // NumberOfStars is computed, so its change must be raised by hand after the result is
            // stored.
            RaisePropertyChanged(nameof(NumberOfStars));
            IsActive =
            IsCompleted = true;
        }

        /// <summary>
        /// Mirrors IsCurrent onto the entry's IsCurrentSongToPlay whenever SetProperty reports an
        /// actual change.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            if (args.PropertyName == nameof(IsCurrent))
            {
                ActivitiesEntryBaseModel.IsCurrentSongToPlay = IsCurrent;
            }
        }
    }
}
