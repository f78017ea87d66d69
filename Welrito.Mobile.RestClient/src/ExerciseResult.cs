/*
 * Records one assessed play of an exercise: the exercise and user, the assessed tempo, a required
 * overall score plus optional intonation, rhythm and quality scores, and an optional
 * accomplishment. Validate requires Exercise, User and Timestamp and then validates the nested
 * objects. A single call therefore descends through Exercise into its GeneralTrack and on to that
 * track's tracks, difficulty category and their localizations.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    public class ExerciseResult
    {
        /// <summary>
        /// Initializes a new instance of the ExerciseResult class.
        /// </summary>
        public ExerciseResult()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ExerciseResult class.
        /// </summary>
        public ExerciseResult(Exercise exercise, int assessedBpm, bool playedInPracticeMode, System.Guid id, User user, System.DateTime assessedAt, double overallScore, byte[] timestamp, double? intonationScore = default(double?), double? rhythmScore = default(double?), double? qualityScore = default(double?), Accomplishment accomplishment = default(Accomplishment), System.Guid? operationId = default(System.Guid?))
        {
            // The optional scores, accomplishment and operation id default to null, so a caller
            // can build a result with only OverallScore. The three nullable doubles then stay null
            // rather than 0.
            Exercise = exercise;
            AssessedBpm = assessedBpm;
            PlayedInPracticeMode = playedInPracticeMode;
            Id = id;
            User = user;
            AssessedAt = assessedAt;
            IntonationScore = intonationScore;
            RhythmScore = rhythmScore;
            OverallScore = overallScore;
            QualityScore = qualityScore;
            Accomplishment = accomplishment;
            Timestamp = timestamp;
            OperationId = operationId;
        }

        [JsonProperty(PropertyName = "exercise")]
        public Exercise Exercise { get; set; }

        [JsonProperty(PropertyName = "assessedBpm")]
        public int AssessedBpm { get; set; }

        [JsonProperty(PropertyName = "playedInPracticeMode")]
        public bool PlayedInPracticeMode { get; set; }

        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        [JsonProperty(PropertyName = "user")]
        public User User { get; set; }

        /// <summary>
        /// AssessedAt is a non-nullable DateTime, so a JSON payload without the key leaves
        /// DateTime.MinValue, which Validate accepts.
        /// </summary>
        [JsonProperty(PropertyName = "assessedAt")]
        public System.DateTime AssessedAt { get; set; }

        [JsonProperty(PropertyName = "intonationScore")]
        public double? IntonationScore { get; set; }

        [JsonProperty(PropertyName = "rhythmScore")]
        public double? RhythmScore { get; set; }

        [JsonProperty(PropertyName = "overallScore")]
        public double OverallScore { get; set; }

        [JsonProperty(PropertyName = "qualityScore")]
        public double? QualityScore { get; set; }

        [JsonProperty(PropertyName = "accomplishment")]
        public Accomplishment Accomplishment { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        [JsonProperty(PropertyName = "operationId")]
        public System.Guid? OperationId { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // All three null checks run before any nested Validate call. For example, with a null
            // User and an Exercise whose GeneralTrack is null, the exception names User, not
            // GeneralTrack.
            if (Exercise == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Exercise");
            }
            if (User == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "User");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            // Exercise.Validate first runs its base class checks and then requires GeneralTrack,
            // so failures deep inside the track surface from this call.
            if (Exercise != null)
            {
                Exercise.Validate();
            }
            if (User != null)
            {
                User.Validate();
            }
            // Accomplishment is optional, so it is checked only when present, after Exercise and
            // User have passed.
            if (Accomplishment != null)
            {
                Accomplishment.Validate();
            }
        }
    }
}
