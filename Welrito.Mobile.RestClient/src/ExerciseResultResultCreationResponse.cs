namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Reply to creating an exercise result: the stored result plus whether it set a new highscore.
    /// </summary>
    public class ExerciseResultResultCreationResponse
    {
        /// <summary>
        /// Initializes a new instance of the ExerciseResultResultCreationResponse
        /// class.
        /// </summary>
        public ExerciseResultResultCreationResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ExerciseResultResultCreationResponse
        /// class.
        /// </summary>
        public ExerciseResultResultCreationResponse(ExerciseResult result, bool newHighscore)
        {
            Result = result;
            NewHighscore = newHighscore;
        }

        [JsonProperty(PropertyName = "result")]
        public ExerciseResult Result { get; set; }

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
            // Result is required; its Validate in turn requires exercise, user and timestamp, so a
            // partial result fails here.
            if (Result == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Result");
            }
            if (Result != null)
            {
                Result.Validate();
            }
        }
    }
}
