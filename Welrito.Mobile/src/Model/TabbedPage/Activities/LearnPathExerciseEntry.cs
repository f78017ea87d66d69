using System;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.TabbedPage.Activities
{
    /// <summary>
    /// A lesson's exercise (or exam song) as a playable entry: its id is the exercise's, and it
    /// knows its lesson and instrument group so its result can update the lesson's progress.
    /// </summary>
    public class LearnPathExerciseEntry : ActivitiesEntryBaseModel
    {
        public LearnPathExerciseEntry(Guid currentInstrumentId, ClientGeneralTrack generalTrack, Guid exerciseId, Guid lessonId, Guid currentInstrumentGroupId,
                                      bool isUserPremium, bool isExam, string localizedName)
            : base(currentInstrumentId, generalTrack, exerciseId, isUserPremium)
        {
            LessonId = lessonId;
            InstrumentGroupId = currentInstrumentGroupId;
            IsExam = isExam;
            if (!string.IsNullOrWhiteSpace(localizedName))
            {
                Title = localizedName;
            }
        }

        public Guid LessonId { get; }

        public Guid InstrumentGroupId { get; }

        public bool IsExam { get; }
    }
}
