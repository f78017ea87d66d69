/*
 * Describes one registered device: its App Center id, platform, creation and update times,
 * optional user, optional reminder time, optional language code, and the app store instance it is
 * linked to, all mapped to JSON keys. Validate requires Platform and AppStoreInstance and throws
 * for whichever is null first. It then validates the user if present, followed by the store
 * instance.
 */
using System;
using Newtonsoft.Json;
using Microsoft.Rest;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public class Device
    {
        public Device ()
        {
        }

        /// <summary>
        /// User, ReminderNotificationSentAt and Iso639KeyLanguageCode default to null, so a device
        /// can be built without a user.
        /// </summary>
        public Device (Guid id, Guid appCenterId, string platform, DateTime createdAt, DateTime updatedAt, AppStoreInstance appStoreInstance, User user = default, DateTime? reminderNotificationSentAt = default, string iso639KeyLanguageCode = default)
        {
            Id = id;
            AppCenterId = appCenterId;
            Platform = platform;
            User = user;
            CreatedAt = createdAt;
            UpdatedAt = updatedAt;
            ReminderNotificationSentAt = reminderNotificationSentAt;
            Iso639KeyLanguageCode = iso639KeyLanguageCode;
            AppStoreInstance = appStoreInstance;
        }

        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        [JsonProperty(PropertyName = "appCenterId")]
        public Guid AppCenterId { get; set; }

        [JsonProperty(PropertyName = "platform")]
        public string Platform { get; set; }

        [JsonProperty(PropertyName = "user")]
        public User User { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Null means no reminder time is recorded. CreatedAt and UpdatedAt are plain DateTime
        /// values and are never null.
        /// </summary>
        [JsonProperty(PropertyName = "reminderNotificationSentAt")]
        public DateTime? ReminderNotificationSentAt { get; set; }

        [JsonProperty(PropertyName = "iso639KeyLanguageCode")]
        public string Iso639KeyLanguageCode { get; set; }

        [JsonProperty(PropertyName = "appStoreInstance")]
        public AppStoreInstance AppStoreInstance { get; set; }

        /// <summary>
        /// This model has no Timestamp, and only two members are required. No check compares
        /// CreatedAt with UpdatedAt.
        /// </summary>
        public virtual void Validate()
        {
            if (Platform == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Platform");
            }
            if (AppStoreInstance == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "AppStoreInstance");
            }
            if (User != null)
            {
                User.Validate();
            }
            if (AppStoreInstance != null)
            {
                AppStoreInstance.Validate();
            }
        }
    }
}
