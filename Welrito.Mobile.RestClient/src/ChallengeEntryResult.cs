/*
 * Records one assessed play of a challenge entry by a user: tempo, practice-mode flag, assessment
 * time, an overall score, optional part scores, an optional accomplishment and an optional
 * operation id, all mapped to JSON keys. Validate requires ChallengeEntry, User and Timestamp to
 * be non-null. It then validates the entry, the user and any accomplishment, in that order.
 */
using System;
using Newtonsoft.Json;
using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public class ChallengeEntryResult
    {
        public ChallengeEntryResult ()
        {
        }

        /// <summary>
        /// The part scores, Accomplishment and OperationId are nullable and default to null.
        /// OverallScore is a plain double, so it always holds a number.
        /// </summary>
        public ChallengeEntryResult (ChallengeEntry challengeEntry, int assessedBpm, bool playedInPracticeMode, Guid id, User user, DateTime assessedAt, double overallScore, byte[] timestamp, double? intonationScore = default, double? rhythmScore = default, double? qualityScore = default, Accomplishment accomplishment = default, Guid? operationId = default)
        {
            ChallengeEntry = challengeEntry;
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

        [JsonProperty(PropertyName = "challengeEntry")]
        public ChallengeEntry ChallengeEntry { get; set; }

        [JsonProperty(PropertyName = "assessedBpm")]
        public int AssessedBpm { get; set; }

        [JsonProperty(PropertyName = "playedInPracticeMode")]
        public bool PlayedInPracticeMode { get; set; }

        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        [JsonProperty(PropertyName = "user")]
        public User User { get; set; }

        [JsonProperty(PropertyName = "assessedAt")]
        public DateTime AssessedAt { get; set; }

        /// <summary>
        /// Null means no intonation score is present, which is distinct from a score of 0; the same
        /// applies to the rhythm and quality scores.
        /// </summary>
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

        /// <summary>
        /// Optional and unchecked, so Validate passes whether or not it is set.
        /// </summary>
        [JsonProperty(PropertyName = "operationId")]
        public Guid? OperationId { get; set; }

        /// <summary>
        /// Own null checks come first, so a missing User is reported even when ChallengeEntry would
        /// fail its own validation. No score is range-checked, so negative values pass.
        /// </summary>
        public virtual void Validate()
        {
            if (ChallengeEntry == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "ChallengeEntry");
            }
            if (User == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "User");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            if (ChallengeEntry != null)
            {
                ChallengeEntry.Validate();
            }
            if (User != null)
            {
                User.Validate();
            }
            if (Accomplishment != null)
            {
                Accomplishment.Validate();
            }
        }
    }
}
