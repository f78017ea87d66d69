/*
 * Turns a server lesson entry, which holds either an explanation or an exercise, into the matching
 * client model. Explanations are checked first. An image URL carrying a tunerOverrideMidiNumber
 * query value yields a tuner entry, any page with a video URL yields a video explanation, and
 * anything else yields a plain explanation. Exercises are chosen by the play type of their general
 * track.
 */
using System;
using System.Linq;
using Welrito.Mobile.Model.LearnPath.Exercises;
using Welrito.Mobile.Model.LearnPath.Explanations;
using Welrito.Mobile.Model.LearnPath.Tuner;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.LearnPath
{
    public static class LessonEntryExtensions
    {
        public static LessonEntryModel TransferToClientModel(
            this ClientExerciseOrExplanation lessonEntry,
            Guid currentInstrumentId,
            bool isExam,
            Guid currentInstrumentGroupId,
            bool isUserPremium)
        {
            var explanation = lessonEntry?.Explanation;
            if (explanation != null)
            {
                // The first page whose image URL has the tuner value decides, and this check comes
                // before any video check.
                foreach (var entry in explanation.Entries)
                {
                    if (!string.IsNullOrWhiteSpace(entry.LocalizedImageUrl))
                    {
                        // new Uri needs an absolute URL. For example, an image URL ending in
                        // ?tunerOverrideMidiNumber=69 gives the query value "69", which
                        // Convert.ToInt32 turns into 69.
                        var query = new Uri(entry.LocalizedImageUrl).Query;
                        var result = System.Web.HttpUtility.ParseQueryString(query);
                        var midiNote = result["tunerOverrideMidiNumber"];
                        if (!string.IsNullOrWhiteSpace(midiNote))
                        {
                            return new ViolinTunerEntryModel(explanation, currentInstrumentGroupId, Convert.ToInt32(midiNote));
                        }
                    }
                }

                // A null LocalizedVideoUrl counts as no video, but an empty string counts as a
                // video and selects VideoExplanationModel.
                if (!explanation.Entries.Any(e => e.LocalizedVideoUrl != null))
                {
                    return new ExplanationModel(explanation, currentInstrumentGroupId);
                }

                return new VideoExplanationModel(explanation, currentInstrumentGroupId);
            }

            // A null lessonEntry, or one without an explanation, falls through to the exercise
            // builder.
            return BuildEntryModel(lessonEntry, currentInstrumentId, isExam, currentInstrumentGroupId, isUserPremium);
        }

        private static LessonEntryModel BuildEntryModel(
            this ClientExerciseOrExplanation lessonEntry,
            Guid currentInstrumentId,
            bool isExam,
            Guid currentInstrumentGroupId,
            bool isUserPremium)
        {
            // In the null-conditional chain, a missing entry, exercise or track gives a null play
            // type, which matches no case.
            switch (lessonEntry?.Exercise?.GeneralTrack?.PlayType)
            {
                case ClientGeneralTrackPlayType.RhythmGame:
                    return new RhythmGameExerciseModel(lessonEntry.Exercise, currentInstrumentId, isExam, currentInstrumentGroupId, isUserPremium);
                case ClientGeneralTrackPlayType.NotePicker:
                    return new NotePickerExerciseModel(lessonEntry.Exercise, currentInstrumentId, isExam, currentInstrumentGroupId, isUserPremium);
                case ClientGeneralTrackPlayType.Playback:
                case ClientGeneralTrackPlayType.Instrument:
                case ClientGeneralTrackPlayType.E2E:
                case ClientGeneralTrackPlayType.None:
                case ClientGeneralTrackPlayType.EvenNotes:
                    return new ExerciseModel(lessonEntry.Exercise, currentInstrumentId, isExam, currentInstrumentGroupId, isUserPremium);
                // Unlisted play types and a null play type return null, so callers get no model
                // for them.
                default:
                    return null;
            }
        }
    }
}
