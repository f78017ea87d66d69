/*
 * Serializes ClientDevice to and from JSON for Newtonsoft.Json and System.Text.Json, with a
 * matching writer and reader for each library. The writers emit id, appCenterId, platform,
 * createdAt, updatedAt and appStoreInstance every time. They emit user, reminderNotificationSentAt
 * and iso639KeyLanguageCode only when Optional.IsDefined reports them set. The readers collect
 * each value in a local by key name, wrapping the optional ones in Optional and unwrapping them at
 * the end, then build the model through the internal constructor without validation. The nested
 * user and app store instance objects go to their own types' readers.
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
    public partial class ClientDevice : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Newtonsoft writer, called from ClientDeviceNewtonsoftConverter.WriteJson. The key order
        /// here is fixed, but the readers do not depend on it.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("appCenterId");
            writer.WriteStringValue(AppCenterId);
            writer.WritePropertyName("platform");
            writer.WriteStringValue(Platform);
            // Optional member: the key is written only when IsDefined reports it set, and the else
            // branch writes "user": null explicitly. The same pattern repeats for
            // reminderNotificationSentAt and iso639KeyLanguageCode.
            if (Optional.IsDefined(User))
            {
                if (User != null)
                {
                    writer.WritePropertyName("user");
                    writer.WriteObjectValue(User);
                }
                else
                {
                    writer.WriteNull("user");
                }
            }
            writer.WritePropertyName("createdAt");
            // "O" is the round-trip format specifier, matching the "O" the readers pass to
            // GetDateTimeOffset for createdAt, updatedAt and reminderNotificationSentAt.
            writer.WriteStringValue(CreatedAt, "O");
            writer.WritePropertyName("updatedAt");
            writer.WriteStringValue(UpdatedAt, "O");
            if (Optional.IsDefined(ReminderNotificationSentAt))
            {
                if (ReminderNotificationSentAt != null)
                {
                    writer.WritePropertyName("reminderNotificationSentAt");
                    // .Value is read only inside the null check, because .Value on an empty
                    // DateTimeOffset? throws InvalidOperationException.
                    writer.WriteStringValue(ReminderNotificationSentAt.Value, "O");
                }
                else
                {
                    writer.WriteNull("reminderNotificationSentAt");
                }
            }
            if (Optional.IsDefined(Iso639KeyLanguageCode))
            {
                if (Iso639KeyLanguageCode != null)
                {
                    writer.WritePropertyName("iso639KeyLanguageCode");
                    writer.WriteStringValue(Iso639KeyLanguageCode);
                }
                else
                {
                    writer.WriteNull("iso639KeyLanguageCode");
                }
            }
            // AppStoreInstance has no IsDefined test. It is written every time, like the other
            // members that the public constructor requires.
            writer.WritePropertyName("appStoreInstance");
            writer.WriteObjectValue(AppStoreInstance);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Newtonsoft reader over the JObject from ReadJson. A key matching none of the names falls
        /// through the if chain and is ignored, and a repeated key overwrites the value read
        /// earlier.
        /// </summary>
        internal static ClientDevice DeserializeClientDevice(JToken element)
        {
            // Required values start at their defaults, so a missing "id" or "createdAt" leaves the
            // default Guid or DateTimeOffset instead of throwing.
            Guid id = default;
            Guid appCenterId = default;
            string platform = default;
            // These Optional locals hold the keys that may be absent or null. They are unwrapped
            // with .Value or Optional.ToNullable in the constructor call at the end.
            Optional<User> user = default;
            DateTimeOffset createdAt = default;
            DateTimeOffset updatedAt = default;
            Optional<DateTimeOffset?> reminderNotificationSentAt = default;
            Optional<string> iso639KeyLanguageCode = default;
            ClientAppStoreInstance appStoreInstance = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("appCenterId"))
                {
                    appCenterId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("platform"))
                {
                    platform = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("user"))
                {
                    // A JSON null is caught before User.DeserializeUser, so the nested reader only
                    // receives a non-null token.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        user = null;
                        continue;
                    }
                    user = User.DeserializeUser(property.Item2);
                    continue;
                }
                if (property.NameEquals("createdAt"))
                {
                    createdAt = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("updatedAt"))
                {
                    updatedAt = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("reminderNotificationSentAt"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        reminderNotificationSentAt = null;
                        continue;
                    }
                    reminderNotificationSentAt = property.Item2.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("iso639KeyLanguageCode"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        iso639KeyLanguageCode = null;
                        continue;
                    }
                    // The language code is taken as a plain string; no format check happens here.
                    iso639KeyLanguageCode = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("appStoreInstance"))
                {
                    // Unlike user, there is no null test before the nested reader is called.
                    appStoreInstance = ClientAppStoreInstance.DeserializeClientAppStoreInstance(property.Item2);
                    continue;
                }
            }
            // Ends in the internal constructor, which accepts a null platform or appStoreInstance.
            // Example: a payload with no "platform" key gives Platform == null, which the public
            // constructor would reject.
            return new ClientDevice(id, appCenterId, platform, user.Value, createdAt, updatedAt, Optional.ToNullable(reminderNotificationSentAt), iso639KeyLanguageCode.Value, appStoreInstance);
        }

        /// <summary>
        /// System.Text.Json twin of Write(JsonWriter). Any change to keys or order belongs in both,
        /// so the two libraries keep producing the same shape.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            // Utf8JsonWriter.WriteStringValue(Guid) writes the Guid as a JSON string.
            writer.WriteStringValue(Id);
            writer.WritePropertyName("appCenterId");
            writer.WriteStringValue(AppCenterId);
            writer.WritePropertyName("platform");
            // Utf8JsonWriter writes a JSON null when Platform is null, which can happen after the
            // setter or the deserializer has left it null.
            writer.WriteStringValue(Platform);
            if (Optional.IsDefined(User))
            {
                if (User != null)
                {
                    writer.WritePropertyName("user");
                    writer.WriteObjectValue(User);
                }
                else
                {
                    writer.WriteNull("user");
                }
            }
            writer.WritePropertyName("createdAt");
            writer.WriteStringValue(CreatedAt, "O");
            writer.WritePropertyName("updatedAt");
            writer.WriteStringValue(UpdatedAt, "O");
            if (Optional.IsDefined(ReminderNotificationSentAt))
            {
                if (ReminderNotificationSentAt != null)
                {
                    writer.WritePropertyName("reminderNotificationSentAt");
                    writer.WriteStringValue(ReminderNotificationSentAt.Value, "O");
                }
                else
                {
                    writer.WriteNull("reminderNotificationSentAt");
                }
            }
            if (Optional.IsDefined(Iso639KeyLanguageCode))
            {
                if (Iso639KeyLanguageCode != null)
                {
                    writer.WritePropertyName("iso639KeyLanguageCode");
                    writer.WriteStringValue(Iso639KeyLanguageCode);
                }
                else
                {
                    writer.WriteNull("iso639KeyLanguageCode");
                }
            }
            writer.WritePropertyName("appStoreInstance");
            writer.WriteObjectValue(AppStoreInstance);
            writer.WriteEndObject();
        }

        /// <summary>
        /// System.Text.Json reader, called with the root element from ClientDeviceConverter.Read,
        /// and following the same key rules as the JToken overload.
        /// </summary>
        internal static ClientDevice DeserializeClientDevice(JsonElement element)
        {
            Guid id = default;
            Guid appCenterId = default;
            string platform = default;
            Optional<User> user = default;
            DateTimeOffset createdAt = default;
            DateTimeOffset updatedAt = default;
            Optional<DateTimeOffset?> reminderNotificationSentAt = default;
            Optional<string> iso639KeyLanguageCode = default;
            ClientAppStoreInstance appStoreInstance = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    // JsonElement.GetGuid throws InvalidOperationException for a non-string value
                    // and FormatException for a string that is not a Guid, so one bad id stops the
                    // whole read.
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("appCenterId"))
                {
                    appCenterId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("platform"))
                {
                    // JsonElement.GetString returns null for a JSON null and throws
                    // InvalidOperationException for numbers, booleans, objects or arrays.
                    platform = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("user"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        user = null;
                        continue;
                    }
                    user = User.DeserializeUser(property.Value);
                    continue;
                }
                if (property.NameEquals("createdAt"))
                {
                    createdAt = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("updatedAt"))
                {
                    updatedAt = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("reminderNotificationSentAt"))
                {
                    // Null is checked first so that GetDateTimeOffset only ever sees a non-null
                    // value.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        reminderNotificationSentAt = null;
                        continue;
                    }
                    reminderNotificationSentAt = property.Value.GetDateTimeOffset("O");
                    continue;
                }
                if (property.NameEquals("iso639KeyLanguageCode"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        iso639KeyLanguageCode = null;
                        continue;
                    }
                    // As in the Newtonsoft reader, the code is stored as given, with no format
                    // check.
                    iso639KeyLanguageCode = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("appStoreInstance"))
                {
                    // The nested element goes straight to ClientAppStoreInstance's reader, with no
                    // null test as there is for user.
                    appStoreInstance = ClientAppStoreInstance.DeserializeClientAppStoreInstance(property.Value);
                    continue;
                }
            }
            return new ClientDevice(id, appCenterId, platform, user.Value, createdAt, updatedAt, Optional.ToNullable(reminderNotificationSentAt), iso639KeyLanguageCode.Value, appStoreInstance);
        }
    }
}
