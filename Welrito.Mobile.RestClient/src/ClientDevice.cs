/*
 * Models a client device record and ties it to its JSON converters, so serialization by either
 * library runs through the class's hand-written Write methods and Deserialize readers. The public
 * constructor requires platform and appStoreInstance and leaves User, ReminderNotificationSentAt
 * and Iso639KeyLanguageCode null. The internal constructor sets all nine members without checks
 * and is the one the deserializers use. Every property has a public setter, so any value can
 * change after construction.
 */
#nullable disable

using System;
using System.Text.Json;
using Azure;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [Newtonsoft.Json.JsonConverter(typeof(ClientDevice.ClientDeviceNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientDevice.ClientDeviceConverter))]
    public partial class ClientDevice
    {
        /// <summary>
        /// Id and AppCenterId are Guids and cannot be null, so only the two reference-typed
        /// required arguments are tested.
        /// </summary>
        public ClientDevice(Guid id, Guid appCenterId, string platform, DateTimeOffset createdAt, DateTimeOffset updatedAt, ClientAppStoreInstance appStoreInstance)
        {
            if (platform == null)
            {
                throw new ArgumentNullException(nameof(platform));
            }
            if (appStoreInstance == null)
            {
                throw new ArgumentNullException(nameof(appStoreInstance));
            }

            Id = id;
            AppCenterId = appCenterId;
            Platform = platform;
            CreatedAt = createdAt;
            UpdatedAt = updatedAt;
            AppStoreInstance = appStoreInstance;
        }

        /// <summary>
        /// No validation happens here: the deserializers pass whatever they parsed, including nulls
        /// and default values.
        /// </summary>
        internal ClientDevice(Guid id, Guid appCenterId, string platform, User user, DateTimeOffset createdAt, DateTimeOffset updatedAt, DateTimeOffset? reminderNotificationSentAt, string iso639KeyLanguageCode, ClientAppStoreInstance appStoreInstance)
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

        public Guid Id { get; set; }
        public Guid AppCenterId { get; set; }
        public string Platform { get; set; }
        public User User { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
        public DateTimeOffset? ReminderNotificationSentAt { get; set; }
        public string Iso639KeyLanguageCode { get; set; }
        public ClientAppStoreInstance AppStoreInstance { get; set; }

        /// <summary>
        /// Newtonsoft bridge. A null model becomes a JSON null, and reading accepts a null or an
        /// object token.
        /// </summary>
        internal class ClientDeviceNewtonsoftConverter : JsonConverter<ClientDevice>
        {
            public override void WriteJson(JsonWriter writer, ClientDevice model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            /// <summary>
            /// A null token returns null, and any other read builds a new ClientDevice from the
            /// loaded object.
            /// </summary>
            public override ClientDevice ReadJson(JsonReader reader, Type typeToConvert, ClientDevice existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                return DeserializeClientDevice(JObject.Load(reader));
            }
        }
        /// <summary>
        /// System.Text.Json bridge: writing goes through WriteObjectValue and reading goes through
        /// DeserializeClientDevice(JsonElement).
        /// </summary>
        internal class ClientDeviceConverter : System.Text.Json.Serialization.JsonConverter<ClientDevice>
        {
            public override void Write
                (Utf8JsonWriter writer, ClientDevice model, JsonSerializerOptions options) =>
                writer.WriteObjectValue(model);

            /// <summary>
            /// For a JSON null, System.Text.Json by default returns null for this reference type
            /// without calling Read.
            /// </summary>
            public override ClientDevice Read
                (ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue buffers one complete value and moves the reader past it. The using
                // disposes the document once the model has been returned.
                using var document = JsonDocument.ParseValue(ref reader);
                return ClientDevice.DeserializeClientDevice(document.RootElement);
            }
        }
    }
}
