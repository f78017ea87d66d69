namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// A LevelEntry references a GeneralTrack to be played as a typical
    /// music assessment with streakCounter/points and score display. Each
    /// track can be part of the typical skill evaluation or a special
    /// 'knowledge assessment' that uses exactly the same mechanics.
    /// </summary>
    public partial class LevelEntry
    {
        /// <summary>
        /// Initializes a new instance of the LevelEntry class.
        /// </summary>
        public LevelEntry()
        {
            // InstrumentGroup, GeneralTrack and Timestamp start null, so Validate fails on a
            // default instance.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the LevelEntry class.
        /// </summary>
        public LevelEntry(System.Guid id, InstrumentGroup instrumentGroup, GeneralTrack generalTrack, int levelEntryNumber, bool isPartOfSkillEvaluation, bool isActive, byte[] timestamp, bool? isPremiumOverride = default(bool?))
        {
            // LevelEntryNumber has no range check, and IsPremiumOverride may stay null as it is
            // optional.
            Id = id;
            InstrumentGroup = instrumentGroup;
            GeneralTrack = generalTrack;
            LevelEntryNumber = levelEntryNumber;
            IsPartOfSkillEvaluation = isPartOfSkillEvaluation;
            IsActive = isActive;
            Timestamp = timestamp;
            IsPremiumOverride = isPremiumOverride;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// Gets or sets id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        /// <summary>
        /// Gets or sets instrumentGroup
        /// </summary>
        [JsonProperty(PropertyName = "instrumentGroup")]
        public InstrumentGroup InstrumentGroup { get; set; }

        /// <summary>
        /// Gets or sets generalTrack
        /// </summary>
        [JsonProperty(PropertyName = "generalTrack")]
        public GeneralTrack GeneralTrack { get; set; }

        /// <summary>
        /// Gets or sets levelEntryNumber
        /// </summary>
        [JsonProperty(PropertyName = "levelEntryNumber")]
        public int LevelEntryNumber { get; set; }

        /// <summary>
        /// Gets or sets isPartOfSkillEvaluation
        /// </summary>
        [JsonProperty(PropertyName = "isPartOfSkillEvaluation")]
        public bool IsPartOfSkillEvaluation { get; set; }

        /// <summary>
        /// Gets or sets isActive
        /// </summary>
        [JsonProperty(PropertyName = "isActive")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets timestamp
        /// </summary>
        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets isPremiumOverride
        /// </summary>
        [JsonProperty(PropertyName = "isPremiumOverride")]
        public bool? IsPremiumOverride { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // All three required checks run before nested validation, and the first null found is
            // the one reported.
            if (InstrumentGroup == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InstrumentGroup");
            }
            if (GeneralTrack == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "GeneralTrack");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            // Both nested objects are validated in turn; the group's error surfaces before any
            // error in the track.
            if (InstrumentGroup != null)
            {
                InstrumentGroup.Validate();
            }
            if (GeneralTrack != null)
            {
                GeneralTrack.Validate();
            }
        }
    }
}
