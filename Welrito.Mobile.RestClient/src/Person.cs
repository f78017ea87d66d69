namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// A person with a name and year of death.
    /// </summary>
    public partial class Person
    {
        /// <summary>
        /// Initializes a new instance of the Person class.
        /// </summary>
        public Person()
        {
            // Lastname and Timestamp start null, so Validate fails on a default instance.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the Person class.
        /// </summary>
        public Person(System.Guid id, string lastname, byte[] timestamp, string firstname = default(string), int? yearDeceased = default(int?))
        {
            // Firstname and YearDeceased are optional; YearDeceased has no range check.
            Id = id;
            Firstname = firstname;
            Lastname = lastname;
            YearDeceased = yearDeceased;
            Timestamp = timestamp;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// Gets or sets id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        /// <summary>
        /// Gets or sets firstname
        /// </summary>
        [JsonProperty(PropertyName = "firstname")]
        public string Firstname { get; set; }

        /// <summary>
        /// Gets or sets lastname
        /// </summary>
        [JsonProperty(PropertyName = "lastname")]
        public string Lastname { get; set; }

        /// <summary>
        /// Gets or sets yearDeceased
        /// </summary>
        [JsonProperty(PropertyName = "yearDeceased")]
        public int? YearDeceased { get; set; }

        /// <summary>
        /// Gets or sets timestamp
        /// </summary>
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
            // Only null is rejected; an empty Lastname passes.
            if (Lastname == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Lastname");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
        }
    }
}
