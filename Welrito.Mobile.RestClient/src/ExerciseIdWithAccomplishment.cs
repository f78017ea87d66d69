/*
 * Pairs an exercise id with a personal highscore and an optional accomplishment. Validate never
 * throws for this type itself; it only forwards to Accomplishment.Validate when one is present.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    public class ExerciseIdWithAccomplishment
    {
        /// <summary>
        /// Initializes a new instance of the ExerciseIdWithAccomplishment class.
        /// </summary>
        public ExerciseIdWithAccomplishment()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ExerciseIdWithAccomplishment class.
        /// </summary>
        public ExerciseIdWithAccomplishment(System.Guid exerciseId, double personalHighscore, Accomplishment accomplishment = default(Accomplishment))
        {
            // accomplishment defaults to null because C# requires optional parameters to follow
            // required ones. That is why it comes last in the signature, even though it is
            // assigned before PersonalHighscore.
            ExerciseId = exerciseId;
            Accomplishment = accomplishment;
            PersonalHighscore = personalHighscore;
        }

        [JsonProperty(PropertyName = "exerciseId")]
        public System.Guid ExerciseId { get; set; }

        [JsonProperty(PropertyName = "accomplishment")]
        public Accomplishment Accomplishment { get; set; }

        [JsonProperty(PropertyName = "personalHighscore")]
        public double PersonalHighscore { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        public virtual void Validate()
        {
            if (Accomplishment != null)
            {
                Accomplishment.Validate();
            }
        }
    }
}
