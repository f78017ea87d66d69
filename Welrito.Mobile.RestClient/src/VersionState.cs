namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    public class VersionState
    {
        /// <summary>
        /// Initializes a new instance of the VersionState class.
        /// </summary>
        public VersionState() { }

        /// <summary>
        /// Initializes a new instance of the VersionState class.
        /// </summary>
        public VersionState(bool outdated, bool tooOld)
        {
            // Both flags are independent booleans; nothing prevents TooOld being true while
            // Outdated is false.
            Outdated = outdated;
            TooOld = tooOld;
        }

        /// <summary>
        /// Gets or sets outdated = if one should update, true if yes
        /// </summary>
        [JsonProperty(PropertyName = "outdated")]
        public bool Outdated { get; set; }

        /// <summary>
        /// Gets or sets true if the version is too old to use
        /// </summary>
        [JsonProperty(PropertyName = "tooOld")]
        public bool TooOld { get; set; }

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
