/*
 * Pairs a general track id with a personal highscore and an optional accomplishment. It has the
 * same shape as ExerciseIdWithAccomplishment but is keyed by track instead of exercise.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    public class GeneralTrackIdWithAccomplishment
    {
        /// <summary>
        /// Initializes a new instance of the GeneralTrackIdWithAccomplishment
        /// class.
        /// </summary>
        public GeneralTrackIdWithAccomplishment()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GeneralTrackIdWithAccomplishment
        /// class.
        /// </summary>
        public GeneralTrackIdWithAccomplishment(System.Guid generalTrackId, double personalHighscore, Accomplishment accomplishment = default(Accomplishment))
        {
            // accomplishment is the single optional argument and defaults to null. That is why it
            // trails personalHighscore in the signature, even though it is assigned first.
            GeneralTrackId = generalTrackId;
            Accomplishment = accomplishment;
            PersonalHighscore = personalHighscore;
        }

        [JsonProperty(PropertyName = "generalTrackId")]
        public System.Guid GeneralTrackId { get; set; }

        [JsonProperty(PropertyName = "accomplishment")]
        public Accomplishment Accomplishment { get; set; }

        [JsonProperty(PropertyName = "personalHighscore")]
        public double PersonalHighscore { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        public virtual void Validate()
        {
            // Validate never throws on its own account. GeneralTrackId and PersonalHighscore are
            // value types and go unchecked, and a null Accomplishment simply skips the nested
            // call.
            if (Accomplishment != null)
            {
                Accomplishment.Validate();
            }
        }
    }
}
