namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// A LevelEntryResult aggregates a LevelEntry played by a User, status
    /// info like practice mode and the individual scores in rhythm, tone and
    /// overall that the User reached when playing the track
    /// </summary>
    public partial class LevelEntryResult
    {
        /// <summary>
        /// Initializes a new instance of the LevelEntryResult class.
        /// </summary>
        public LevelEntryResult()
        {
            // LevelEntry, User and Timestamp start null, so Validate fails on a default instance.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the LevelEntryResult class.
        /// </summary>
        public LevelEntryResult(LevelEntry levelEntry, int assessedBpm, bool playedInPracticeMode, System.Guid id, User user, System.DateTime assessedAt, double overallScore, byte[] timestamp, double? intonationScore = default(double?), double? rhythmScore = default(double?), double? qualityScore = default(double?), Accomplishment accomplishment = default(Accomplishment), System.Guid? operationId = default(System.Guid?))
        {
            // Scores and BPM have no range checks; the optional scores may stay null while
            // OverallScore always has a value.
            LevelEntry = levelEntry;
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
            // CustomInit runs after every property has been assigned.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// Gets or sets levelEntry
        /// </summary>
        [JsonProperty(PropertyName = "levelEntry")]
        public LevelEntry LevelEntry { get; set; }

        /// <summary>
        /// Gets or sets assessedBpm
        /// </summary>
        [JsonProperty(PropertyName = "assessedBpm")]
        public int AssessedBpm { get; set; }

        /// <summary>
        /// Gets or sets playedInPracticeMode
        /// </summary>
        [JsonProperty(PropertyName = "playedInPracticeMode")]
        public bool PlayedInPracticeMode { get; set; }

        /// <summary>
        /// Gets or sets id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        /// <summary>
        /// Gets or sets user
        /// </summary>
        [JsonProperty(PropertyName = "user")]
        public User User { get; set; }

        /// <summary>
        /// Gets or sets assessedAt
        /// </summary>
        [JsonProperty(PropertyName = "assessedAt")]
        public System.DateTime AssessedAt { get; set; }

        /// <summary>
        /// Gets or sets intonationScore
        /// </summary>
        [JsonProperty(PropertyName = "intonationScore")]
        public double? IntonationScore { get; set; }

        /// <summary>
        /// Gets or sets rhythmScore
        /// </summary>
        [JsonProperty(PropertyName = "rhythmScore")]
        public double? RhythmScore { get; set; }

        /// <summary>
        /// Gets or sets overallScore
        /// </summary>
        [JsonProperty(PropertyName = "overallScore")]
        public double OverallScore { get; set; }

        /// <summary>
        /// Gets or sets qualityScore
        /// </summary>
        [JsonProperty(PropertyName = "qualityScore")]
        public double? QualityScore { get; set; }

        /// <summary>
        /// Gets or sets accomplishment
        /// </summary>
        [JsonProperty(PropertyName = "accomplishment")]
        public Accomplishment Accomplishment { get; set; }

        /// <summary>
        /// Gets or sets timestamp
        /// </summary>
        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets operationId
        /// </summary>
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
            // Required-null checks run first and stop at the first missing property.
            if (LevelEntry == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "LevelEntry");
            }
            if (User == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "User");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            // Nested validation follows the order LevelEntry, then User, then Accomplishment; the
            // first failure ends the call.
            if (LevelEntry != null)
            {
                LevelEntry.Validate();
            }
            if (User != null)
            {
                User.Validate();
            }
            // Accomplishment is optional but is validated when it is present.
            if (Accomplishment != null)
            {
                Accomplishment.Validate();
            }
        }
    }
}
