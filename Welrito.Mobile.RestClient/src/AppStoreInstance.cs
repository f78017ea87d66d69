/*
 * Describes one app store listing for a platform: store and review links, the native identifier,
 * the display name, and optional Sign in with Apple and Azure Notification Hub settings, all
 * mapped to JSON keys. Validate requires seven core strings and Timestamp to be non-null and
 * throws for the first one missing. Only when all of these are set does it delegate to
 * InstrumentGroup.Validate, and only if a group is present. InstrumentGroup and the Sign in with
 * Apple and notification hub fields may be null and are not checked.
 */
using System;
using Newtonsoft.Json;
using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public class AppStoreInstance
    {
        public AppStoreInstance ()
        {
        }

        /// <summary>
        /// Parameters after appName default to null, matching the properties Validate leaves
        /// unchecked. Nothing is checked at construction.
        /// </summary>
        public AppStoreInstance (Guid id, string platform, string appStoreUrl, string reviewUrl, string appCenterAppName, string appStoreIconUrl, string nativeAppIdentifier, byte[] timestamp, string appName, InstrumentGroup instrumentGroup = default, string signInWithAppleClientId = default, string signInWithAppleClientKeyId = default, string signInWithAppleClientPrivateKey = default, string azureNotificationHubName = default, string azureNotificationHubConnectionString = default)
        {
            Id = id;
            InstrumentGroup = instrumentGroup;
            Platform = platform;
            AppStoreUrl = appStoreUrl;
            ReviewUrl = reviewUrl;
            AppCenterAppName = appCenterAppName;
            AppStoreIconUrl = appStoreIconUrl;
            NativeAppIdentifier = nativeAppIdentifier;
            Timestamp = timestamp;
            AppName = appName;
            SignInWithAppleClientId = signInWithAppleClientId;
            SignInWithAppleClientKeyId = signInWithAppleClientKeyId;
            SignInWithAppleClientPrivateKey = signInWithAppleClientPrivateKey;
            AzureNotificationHubName = azureNotificationHubName;
            AzureNotificationHubConnectionString = azureNotificationHubConnectionString;
        }

        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        /// <summary>
        /// Optional here, so a null group passes Validate, whereas Challenge.Validate rejects a
        /// null InstrumentGroup.
        /// </summary>
        [JsonProperty(PropertyName = "instrumentGroup")]
        public InstrumentGroup InstrumentGroup { get; set; }

        [JsonProperty(PropertyName = "platform")]
        public string Platform { get; set; }

        [JsonProperty(PropertyName = "appStoreUrl")]
        public string AppStoreUrl { get; set; }

        [JsonProperty(PropertyName = "reviewUrl")]
        public string ReviewUrl { get; set; }

        [JsonProperty(PropertyName = "appCenterAppName")]
        public string AppCenterAppName { get; set; }

        [JsonProperty(PropertyName = "appStoreIconUrl")]
        public string AppStoreIconUrl { get; set; }

        [JsonProperty(PropertyName = "nativeAppIdentifier")]
        public string NativeAppIdentifier { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        [JsonProperty(PropertyName = "appName")]
        public string AppName { get; set; }

        [JsonProperty(PropertyName = "signInWithAppleClientId")]
        public string SignInWithAppleClientId { get; set; }

        [JsonProperty(PropertyName = "signInWithAppleClientKeyId")]
        public string SignInWithAppleClientKeyId { get; set; }

        /// <summary>
        /// Serialized under this key like every other property, so JSON written from an instance
        /// includes this value whenever it is set.
        /// </summary>
        [JsonProperty(PropertyName = "signInWithAppleClientPrivateKey")]
        public string SignInWithAppleClientPrivateKey { get; set; }

        [JsonProperty(PropertyName = "azureNotificationHubName")]
        public string AzureNotificationHubName { get; set; }

        [JsonProperty(PropertyName = "azureNotificationHubConnectionString")]
        public string AzureNotificationHubConnectionString { get; set; }

        /// <summary>
        /// Order of checks is Platform, AppStoreUrl, ReviewUrl, AppCenterAppName, AppStoreIconUrl,
        /// NativeAppIdentifier, Timestamp, AppName. The first null stops validation before the
        /// nested group is reached. URL strings are not checked for form.
        /// </summary>
        public virtual void Validate()
        {
            if (Platform == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Platform");
            }
            if (AppStoreUrl == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "AppStoreUrl");
            }
            if (ReviewUrl == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "ReviewUrl");
            }
            if (AppCenterAppName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "AppCenterAppName");
            }
            if (AppStoreIconUrl == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "AppStoreIconUrl");
            }
            if (NativeAppIdentifier == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "NativeAppIdentifier");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            if (AppName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "AppName");
            }
            if (InstrumentGroup != null)
            {
                InstrumentGroup.Validate();
            }
        }
    }
}
