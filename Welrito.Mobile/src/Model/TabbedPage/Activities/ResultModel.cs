/*
 * Wraps any of three server result types in one shape for the result screens. Each public
 * constructor reads the same id, scores and medal from its type and forwards them to the private
 * constructor, which also links the played entry. The untyped EntryResult keeps the server object
 * so callers can recover its type.
 */
using System;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.TabbedPage.Activities
{
    /// <summary>
    /// The result the server created for one play of an entry: its scores, the medal reached and
    /// the server's result itself (EntryResult: exercise, general track or challenge entry result).
    /// </summary>
    public class ResultModel
    {
        /// <summary>
        /// The result is dereferenced here, so it must not be null.
        /// </summary>
        public ResultModel(ClientExerciseResult result, ActivitiesEntryBaseModel activitiesEntryBaseModel, bool finishedSong)
            : this(result, result.Id, result.OverallScore, result.IntonationScore, result.RhythmScore, result.QualityScore, result.Accomplishment,
                activitiesEntryBaseModel, finishedSong)
        {
        }

        public ResultModel(ClientGeneralTrackResult result, ActivitiesEntryBaseModel activitiesEntryBaseModel, bool finishedSong)
            : this(result, result.Id, result.OverallScore, result.IntonationScore, result.RhythmScore, result.QualityScore, result.Accomplishment,
                activitiesEntryBaseModel, finishedSong)
        {
        }

        public ResultModel(ClientChallengeEntryResult result, ActivitiesEntryBaseModel activitiesEntryBaseModel, bool finishedSong)
            : this(result, result.Id, result.OverallScore, result.IntonationScore, result.RhythmScore, result.QualityScore, result.Accomplishment,
                activitiesEntryBaseModel, finishedSong)
        {
        }

        /// <summary>
        /// The constructor is private so only the three server result types can produce a model.
        /// </summary>
        private ResultModel(object entryResult, Guid id, double overallScore, double? intonationScore, double? rhythmScore, double? qualityScore,
            ClientAccomplishment accomplishment, ActivitiesEntryBaseModel activitiesEntryBaseModel, bool finishedSong)
        {
            EntryResult = entryResult;
            Id = id;
            OverallScore = overallScore;
            IntonationScore = intonationScore;
            RhythmScore = rhythmScore;
            QualityScore = qualityScore;
            // A missing medal stays null here; nothing is carried over from the entry's earlier
            // medal.
            Accomplishment = accomplishment == null ? null : new AccomplishmentModel(accomplishment);
            ActivitiesEntryBaseModel = activitiesEntryBaseModel;
            FinishedSong = finishedSong;
        }

        /// <summary>
        /// Typed as object, so callers have to check for ClientExerciseResult,
        /// ClientGeneralTrackResult or ClientChallengeEntryResult.
        /// </summary>
        public object EntryResult { get; }

        public Guid Id { get; }

        public double OverallScore { get; }

        public double? IntonationScore { get; }

        public double? RhythmScore { get; }

        /// <summary>
        /// The tempo score.
        /// </summary>
        public double? QualityScore { get; }

        public AccomplishmentModel Accomplishment { get; }

        public ActivitiesEntryBaseModel ActivitiesEntryBaseModel { get; }

        /// <summary>
        /// Null when there is no entry or the entry was built without a track.
        /// </summary>
        public GeneralTrackModel GeneralTrack => ActivitiesEntryBaseModel?.GeneralTrack;

        public bool FinishedSong { get; }
    }
}
