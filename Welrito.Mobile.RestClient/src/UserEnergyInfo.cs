namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    public class UserEnergyInfo
    {
        /// <summary>
        /// Initializes a new instance of the UserEnergyInfo class.
        /// </summary>
        public UserEnergyInfo() { }

        /// <summary>
        /// Initializes a new instance of the UserEnergyInfo class.
        /// </summary>
        /// <param name="nextAutomaticEnergyUpdate">If user loses energy over time, then this property
        /// defines the time when the next hart (point of user's energy) gets lost
        /// If user does not loose energy then this property is null.</param>
        public UserEnergyInfo(int currentEnergy, int maximumEnergy, System.DateTime lastEnergyUpdate, System.DateTime now, bool losesEnergy, System.DateTime? nextAutomaticEnergyUpdate = default(System.DateTime?))
        {
            // No range is enforced: CurrentEnergy may exceed MaximumEnergy or be negative, and
            // Validate is empty.
            CurrentEnergy = currentEnergy;
            MaximumEnergy = maximumEnergy;
            LastEnergyUpdate = lastEnergyUpdate;
            // Now holds the time of the request as the backend sent it, so time left until
            // NextAutomaticEnergyUpdate can be worked out against it rather than the device clock.
            // Example: Now 12:00 and next update 12:30 leave 30 minutes.
            Now = now;
            NextAutomaticEnergyUpdate = nextAutomaticEnergyUpdate;
            // LosesEnergy and NextAutomaticEnergyUpdate are set separately, so a true flag paired
            // with a null time is not rejected.
            LosesEnergy = losesEnergy;
        }

        /// <summary>
        /// Gets or sets current count of harts from a total of MaximumEnergy
        /// </summary>
        [JsonProperty(PropertyName = "currentEnergy")]
        public int CurrentEnergy { get; set; }

        /// <summary>
        /// Gets or sets maximum count of harts that one can collect
        /// </summary>
        [JsonProperty(PropertyName = "maximumEnergy")]
        public int MaximumEnergy { get; set; }

        /// <summary>
        /// Gets or sets time of last update (either from losing hearts over time or losing
        /// hearts due to failing titles)
        /// </summary>
        [JsonProperty(PropertyName = "lastEnergyUpdate")]
        public System.DateTime LastEnergyUpdate { get; set; }

        /// <summary>
        /// Gets or sets time of update-energy request
        /// </summary>
        [JsonProperty(PropertyName = "now")]
        public System.DateTime Now { get; set; }

        /// <summary>
        /// Gets or sets if user loses energy over time, then this property
        /// defines the time when the next hart (point of user's energy) gets lost
        /// If user does not loose energy then this property is null.
        /// </summary>
        [JsonProperty(PropertyName = "nextAutomaticEnergyUpdate")]
        public System.DateTime? NextAutomaticEnergyUpdate { get; set; }

        /// <summary>
        /// Gets or sets true if energy is automatically lost over a certain amount of time; false if not.
        /// </summary>
        [JsonProperty(PropertyName = "losesEnergy")]
        public bool LosesEnergy { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
        }
    }
}
