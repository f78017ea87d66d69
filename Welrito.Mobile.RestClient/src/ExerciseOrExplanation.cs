namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Holds at most one lesson entry in either slot; neither is required, so both may be null or
    /// both set, and an all-null instance validates.
    /// </summary>
    public class ExerciseOrExplanation
    {
        /// <summary>
        /// Initializes a new instance of the ExerciseOrExplanation class.
        /// </summary>
        public ExerciseOrExplanation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ExerciseOrExplanation class.
        /// </summary>
        public ExerciseOrExplanation(Exercise exercise = default(Exercise), Explanation explanation = default(Explanation))
        {
            Exercise = exercise;
            Explanation = explanation;
        }

        [JsonProperty(PropertyName = "exercise")]
        public Exercise Exercise { get; set; }

        [JsonProperty(PropertyName = "explanation")]
        public Explanation Explanation { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        public virtual void Validate()
        {
            // Each present slot is validated independently; nothing here enforces that exactly one
            // is filled.
            if (Exercise != null)
            {
                Exercise.Validate();
            }
            if (Explanation != null)
            {
                Explanation.Validate();
            }
        }
    }
}
