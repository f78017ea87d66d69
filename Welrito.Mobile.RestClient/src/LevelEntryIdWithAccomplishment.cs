namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Represents a combination of LevelEntry id and the corresponding
    /// Accomplishment state and personal highscore (if applicable, otherwise
    /// -1) of the user
    /// </summary>
    public partial class LevelEntryIdWithAccomplishment
    {
        /// <summary>
        /// Initializes a new instance of the LevelEntryIdWithAccomplishment
        /// class.
        /// </summary>
        public LevelEntryIdWithAccomplishment()
        {
            // Accomplishment is optional, so a default instance passes Validate.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the LevelEntryIdWithAccomplishment
        /// class.
        /// </summary>
        public LevelEntryIdWithAccomplishment(System.Guid levelEntryId, double personalHighscore, Accomplishment accomplishment = default(Accomplishment))
        {
            // PersonalHighscore is a plain double with no range check; the summary describes -1 as
            // the value used when no highscore applies.
            LevelEntryId = levelEntryId;
            Accomplishment = accomplishment;
            PersonalHighscore = personalHighscore;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// Gets or sets levelEntryId
        /// </summary>
        [JsonProperty(PropertyName = "levelEntryId")]
        public System.Guid LevelEntryId { get; set; }

        /// <summary>
        /// Gets or sets accomplishment
        /// </summary>
        [JsonProperty(PropertyName = "accomplishment")]
        public Accomplishment Accomplishment { get; set; }

        /// <summary>
        /// Gets or sets personalHighscore
        /// </summary>
        [JsonProperty(PropertyName = "personalHighscore")]
        public double PersonalHighscore { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // This is the only check; LevelEntryId and PersonalHighscore are never validated.
            if (Accomplishment != null)
            {
                Accomplishment.Validate();
            }
        }
    }
}
