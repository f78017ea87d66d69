namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Rank is nullable while NumberOfParticipants is required by the constructor, so a ranking can
    /// report a participant count with no rank for the user.
    /// </summary>
    public class ChallengeRankInfo
    {
        /// <summary>
        /// Initializes a new instance of the ChallengeRankInfo class.
        /// </summary>
        public ChallengeRankInfo() { }

        /// <summary>
        /// Initializes a new instance of the ChallengeRankInfo class.
        /// </summary>
        public ChallengeRankInfo(int numberOfParticipants, int? rank = default(int?))
        {
            // A null rank is stored unchanged; Validate is empty, so neither field is checked
            // against the other or against zero.
            Rank = rank;
            NumberOfParticipants = numberOfParticipants;
        }

        /// <summary>
        /// Gets or sets the rank of the user in the challenge.
        /// </summary>
        [JsonProperty(PropertyName = "rank")]
        public int? Rank { get; set; }

        /// <summary>
        /// Gets or sets the number of users who participated in the challenge.
        /// </summary>
        [JsonProperty(PropertyName = "numberOfParticipants")]
        public int NumberOfParticipants { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
        }
    }
}
