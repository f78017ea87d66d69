namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Result returned after creating a new GeneralTrackResult
    /// </summary>
    public partial class GeneralTrackResultResultCreationResponse
    {
        /// <summary>
        /// Initializes a new instance of the
        /// GeneralTrackResultResultCreationResponse class.
        /// </summary>
        public GeneralTrackResultResultCreationResponse()
        {
            // Result starts null, so Validate throws until it is assigned.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the
        /// GeneralTrackResultResultCreationResponse class.
        /// </summary>
        public GeneralTrackResultResultCreationResponse(GeneralTrackResult result, bool newHighscore)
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
        public GeneralTrackResult Result { get; set; }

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
            // NewHighscore is a bool and always has a value; only Result is required.
            if (Result == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Result");
            }
            // Always true at this point; a ValidationException from the nested result propagates
            // unchanged.
            if (Result != null)
            {
                Result.Validate();
            }
        }
    }
}
