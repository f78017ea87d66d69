namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// A GeneralTrackResult aggregates a GeneralTrack played by a User, status
    /// info like practice mode and the individual scores in rhythm, tone and
    /// overall that the User reached when playing the track
    /// </summary>
    public partial class GeneralTrackResult
    {
        /// <summary>
        /// Initializes a new instance of the GeneralTrackResult class.
        /// </summary>
        public GeneralTrackResult()
        {
            // Reference properties start null here, so Validate throws until GeneralTrack, User
            // and Timestamp are set.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the GeneralTrackResult class.
        /// </summary>
        public GeneralTrackResult(GeneralTrack generalTrack, int assessedBpm, bool playedInPracticeMode, System.Guid id, User user, System.DateTime assessedAt, double overallScore, byte[] timestamp, double? intonationScore = default(double?), double? rhythmScore = default(double?), double? qualityScore = default(double?), Accomplishment accomplishment = default(Accomplishment), System.Guid? operationId = default(System.Guid?))
        {
            // Scores, BPM and dates are value types or nullable and carry no range checks; any
            // double, including negatives, passes Validate.
            GeneralTrack = generalTrack;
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
            // CustomInit runs last, after every property has been assigned from the arguments.
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// Gets or sets generalTrack
        /// </summary>
        [JsonProperty(PropertyName = "generalTrack")]
        public GeneralTrack GeneralTrack { get; set; }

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
            // The required-null checks all run before any nested validation, so a missing
            // Timestamp is reported even when GeneralTrack itself is also invalid.
            if (GeneralTrack == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "GeneralTrack");
            }
            if (User == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "User");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            // This guard always holds after the throw above; nested validation then descends into
            // the track's own rules.
            if (GeneralTrack != null)
            {
                GeneralTrack.Validate();
            }
            if (User != null)
            {
                User.Validate();
            }
            // Accomplishment is optional: null is accepted, but a present value must pass its own
            // Validate.
            if (Accomplishment != null)
            {
                Accomplishment.Validate();
            }
        }
    }
}
