namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Result of a verification of platform specific purchase events.
    /// Separate classes get derived that add additional data required by the
    /// platform
    /// </summary>
    public partial class SubscriptionRestoreInfo
    {
        /// <summary>
        /// Initializes a new instance of the SubscriptionRestoreInfo class.
        /// </summary>
        public SubscriptionRestoreInfo()
        {
            // Id, ProductId and PurchaseState start null, so Validate fails on a default instance.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the SubscriptionRestoreInfo class.
        /// </summary>
        public SubscriptionRestoreInfo(string id, System.DateTime transactionDateUtc, string productId, bool autoRenewing, string purchaseState, int purchaseSource, string purchaseToken = default(string))
        {
            // PurchaseToken is optional, and PurchaseSource is an int with no range check.
            Id = id;
            TransactionDateUtc = transactionDateUtc;
            ProductId = productId;
            AutoRenewing = autoRenewing;
            PurchaseToken = purchaseToken;
            PurchaseState = purchaseState;
            PurchaseSource = purchaseSource;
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
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets transactionDateUtc
        /// </summary>
        [JsonProperty(PropertyName = "transactionDateUtc")]
        public System.DateTime TransactionDateUtc { get; set; }

        /// <summary>
        /// Gets or sets productId
        /// </summary>
        [JsonProperty(PropertyName = "productId")]
        public string ProductId { get; set; }

        /// <summary>
        /// Gets or sets autoRenewing
        /// </summary>
        [JsonProperty(PropertyName = "autoRenewing")]
        public bool AutoRenewing { get; set; }

        /// <summary>
        /// Gets or sets purchaseToken
        /// </summary>
        [JsonProperty(PropertyName = "purchaseToken")]
        public string PurchaseToken { get; set; }

        /// <summary>
        /// Gets or sets purchaseState
        /// </summary>
        [JsonProperty(PropertyName = "purchaseState")]
        public string PurchaseState { get; set; }

        /// <summary>
        /// Gets or sets purchaseSource
        /// </summary>
        [JsonProperty(PropertyName = "purchaseSource")]
        public int PurchaseSource { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only Id, ProductId and PurchaseState are required; TransactionDateUtc is a value
            // type and never checked, so default(DateTime) passes.
            if (Id == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Id");
            }
            if (ProductId == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "ProductId");
            }
            if (PurchaseState == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "PurchaseState");
            }
        }
    }
}
