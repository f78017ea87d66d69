namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// Defines an instrument group with its information that is needed to show information about
    /// an instrument in a user interfave (e.g. Store).
    /// </summary>
    public class PublicAppStoreInstance
    {
        /// <summary>
        /// Initializes a new instance of the PublicAppStoreInstance class.
        /// </summary>
        public PublicAppStoreInstance() { }

        /// <summary>
        /// Initializes a new instance of the PublicAppStoreInstance class.
        /// </summary>
        public PublicAppStoreInstance(PublicInstrumentGroup instrumentGroup, string appStoreUrl, string appStoreIconUrl)
        {
            // All three arguments are required by Validate, yet the constructor accepts nulls; the
            // object is only checked when Validate is called.
            InstrumentGroup = instrumentGroup;
            AppStoreUrl = appStoreUrl;
            AppStoreIconUrl = appStoreIconUrl;
        }

        /// <summary>
        /// Gets or sets the id's and names of the instruments in the instrument group.
        /// </summary>
        [JsonProperty(PropertyName = "instrumentGroup")]
        public PublicInstrumentGroup InstrumentGroup { get; set; }

        /// <summary>
        /// Gets or sets the Url to the instrument group in the App Store, if it is available.
        /// </summary>
        [JsonProperty(PropertyName = "appStoreUrl")]
        public string AppStoreUrl { get; set; }

        /// <summary>
        /// Gets or sets the Url to the instrument group's icon.
        /// </summary>
        [JsonProperty(PropertyName = "appStoreIconUrl")]
        public string AppStoreIconUrl { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // AppStoreUrl is rejected when null here, although its description says "if it is
            // available"; an empty string still passes.
            if (InstrumentGroup == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InstrumentGroup");
            }
            if (AppStoreUrl == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "AppStoreUrl");
            }
            if (AppStoreIconUrl == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "AppStoreIconUrl");
            }
            // This is always true once the first check has passed; validation then continues into
            // the nested instrument group.
            if (InstrumentGroup != null)
            {
                InstrumentGroup.Validate();
            }
        }
    }
}
