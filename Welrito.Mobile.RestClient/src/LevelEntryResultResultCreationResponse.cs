namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Result returned after creating a new LevelEntryResult
    /// </summary>
    public partial class LevelEntryResultResultCreationResponse
    {
        /// <summary>
        /// Initializes a new instance of the
        /// LevelEntryResultResultCreationResponse class.
        /// </summary>
        public LevelEntryResultResultCreationResponse()
        {
            // Result starts null, so Validate throws until it is assigned.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the
        /// LevelEntryResultResultCreationResponse class.
        /// </summary>
        public LevelEntryResultResultCreationResponse(LevelEntryResult result, bool newHighscore)
        {
            Result = result;
            NewHighscore = newHighscore;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// Gets or sets result
        /// </summary>
        [JsonProperty(PropertyName = "result")]
        public LevelEntryResult Result { get; set; }

        /// <summary>
        /// Gets or sets newHighscore
        /// </summary>
        [JsonProperty(PropertyName = "newHighscore")]
        public bool NewHighscore { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only Result is required; NewHighscore always has a value.
            if (Result == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Result");
            }
            // Always true at this point; errors from the nested result propagate unchanged.
            if (Result != null)
            {
                Result.Validate();
            }
        }
    }
}
