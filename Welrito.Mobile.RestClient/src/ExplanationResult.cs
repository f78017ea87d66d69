/*
 * Records that a user went through one explanation at a given time. Validate requires User,
 * Explanation and Timestamp and then validates User and Explanation. Explanation.Validate runs its
 * base class checks, requires the Entries list and validates every non-null entry.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    public class ExplanationResult
    {
        /// <summary>
        /// Initializes a new instance of the ExplanationResult class.
        /// </summary>
        public ExplanationResult()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ExplanationResult class.
        /// </summary>
        public ExplanationResult(System.Guid id, User user, Explanation explanation, System.DateTime assessedAt, byte[] timestamp, System.Guid? operationId = default(System.Guid?))
        {
            Id = id;
            User = user;
            Explanation = explanation;
            AssessedAt = assessedAt;
            Timestamp = timestamp;
            // OperationId is the only optional constructor argument and stays null unless one is
            // given.
            OperationId = operationId;
        }

        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        [JsonProperty(PropertyName = "user")]
        public User User { get; set; }

        [JsonProperty(PropertyName = "explanation")]
        public Explanation Explanation { get; set; }

        /// <summary>
        /// A missing assessedAt key in JSON leaves DateTime.MinValue, which Validate does not
        /// reject.
        /// </summary>
        [JsonProperty(PropertyName = "assessedAt")]
        public System.DateTime AssessedAt { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        [JsonProperty(PropertyName = "operationId")]
        public System.Guid? OperationId { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // The null checks come first, in the order User, Explanation, Timestamp. A null
            // Timestamp is therefore reported before any nested failure inside the explanation.
            if (User == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "User");
            }
            if (Explanation == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Explanation");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            // User is validated before Explanation, so when both hold invalid data the exception
            // comes from User.
            if (User != null)
            {
                User.Validate();
            }
            if (Explanation != null)
            {
                Explanation.Validate();
            }
        }
    }
}
