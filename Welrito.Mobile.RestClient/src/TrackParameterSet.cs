namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    public partial class TrackParameterSet
    {
        /// <summary>
        /// Initializes a new instance of the TrackParameterSet class.
        /// </summary>
        public TrackParameterSet()
        {
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the TrackParameterSet class.
        /// </summary>
        public TrackParameterSet(System.Guid id, string name, double
            minDetectFrequency, double maxDetectFrequency, byte[] timestamp,
            string description = null)
        {
            // Arguments are stored as given with no check, so a null name or timestamp is caught
            // only by Validate.
            Id = id;
            Name = name;
            Description = description;
            MinDetectFrequency = minDetectFrequency;
            MaxDetectFrequency = maxDetectFrequency;
            Timestamp = timestamp;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Validate applies no range rule to the two frequencies, so a minimum above the maximum, a
        /// negative value or NaN all pass.
        /// </summary>
        [JsonProperty(PropertyName = "minDetectFrequency")]
        public double MinDetectFrequency { get; set; }

        [JsonProperty(PropertyName = "maxDetectFrequency")]
        public double MaxDetectFrequency { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Description is optional and not checked here.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            // An empty timestamp array passes this check; only null fails.
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
        }
    }
}
