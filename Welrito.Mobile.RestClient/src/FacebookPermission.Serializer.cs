/*
 * Converts a FacebookPermission, a pair of optional strings stored as "permission" and "status",
 * to and from JSON under both Newtonsoft.Json and System.Text.Json. The attributes route each
 * library to a nested converter. That converter writes through the Write method for its writer
 * type and reads by loading a JObject or a JsonDocument and passing it to the matching Deserialize
 * overload. The list result model in this document calls DeserializeFacebookPermission once per
 * array item.
 */
#nullable disable

using System;
using System.Text.Json;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [JsonConverter(typeof(FacebookPermission.FacebookPermissionNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(FacebookPermission.FacebookPermissionConverter))]
    public class FacebookPermission : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of FacebookPermission. </summary>
        public FacebookPermission()
        {
        }

        /// <summary> Initializes a new instance of FacebookPermission. </summary>
        /// <param name="permission"> Gets or sets the permission. </param>
        /// <param name="status"> Gets or sets the status. </param>
        internal FacebookPermission(string permission, string status)
        {
            Permission = permission;
            Status = status;
        }

        /// <summary> Gets or sets the permission. </summary>
        public string Permission { get; set; }
        /// <summary> Gets or sets the status. </summary>
        public string Status { get; set; }

        /// <summary>
        /// Kept in step with the Utf8JsonWriter Write below: both emit "permission" before "status"
        /// and apply the same gate and null handling.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            // Each string is written only when Optional.IsDefined accepts it, and inside that gate
            // a null string is written as an explicit null. With Permission "a" and Status "b",
            // the output is {"permission":"a","status":"b"}.
            if (Optional.IsDefined(Permission))
            {
                if (Permission != null)
                {
                    writer.WritePropertyName("permission");
                    writer.WriteStringValue(Permission);
                }
                else
                {
                    writer.WriteNull("permission");
                }
            }
            if (Optional.IsDefined(Status))
            {
                if (Status != null)
                {
                    writer.WritePropertyName("status");
                    writer.WriteStringValue(Status);
                }
                else
                {
                    writer.WriteNull("status");
                }
            }
            writer.WriteEndObject();
        }

        internal class FacebookPermissionNewtonsoftConverter : JsonConverter<FacebookPermission>
        {
            public override void WriteJson(JsonWriter writer, FacebookPermission model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is handled here by writing a JSON null, so Write is never called on
                // null.
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            public override FacebookPermission ReadJson(JsonReader reader, Type typeToConvert, FacebookPermission existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A null token reads as a null model; JObject.Load needs an object token, so a non-object element throws here.
                if (reader.TokenType == JsonToken.Null) return null;
                return DeserializeFacebookPermission(JObject.Load(reader));
            }
        }

        /// <summary> Deserializes the model from a raw response. </summary>
        /// <param name="element"> The result to deserialize. </param>
        internal static FacebookPermission DeserializeFacebookPermission(JToken element)
        {
            // Both start undefined. A missing property leaves its Optional untouched, while an
            // explicit JSON null assigns null in the branch below.
            Optional<string> permission = default;
            Optional<string> status = default;
            // Unknown names are skipped, and a repeated name overwrites the earlier value:
            // {"status":"a","status":"b"} ends with Status "b".
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("permission"))
                {
                    if (property.Value.Type == JTokenType.Null)
                    {
                        permission = null;
                        continue;
                    }
                    permission = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("status"))
                {
                    if (property.Value.Type == JTokenType.Null)
                    {
                        status = null;
                        continue;
                    }
                    status = property.Value.GetString();
                    continue;
                }
            }
            // Both values go to the internal constructor as read, with no check on their content.
            return new FacebookPermission(permission.Value, status.Value);
        }

        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(Permission))
            {
                if (Permission != null)
                {
                    writer.WritePropertyName("permission");
                    writer.WriteStringValue(Permission);
                }
                else
                {
                    writer.WriteNull("permission");
                }
            }
            if (Optional.IsDefined(Status))
            {
                if (Status != null)
                {
                    writer.WritePropertyName("status");
                    writer.WriteStringValue(Status);
                }
                else
                {
                    writer.WriteNull("status");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary> Deserializes the model from a raw response. </summary>
        /// <param name="element"> The result to deserialize. </param>
        internal static FacebookPermission DeserializeFacebookPermission(JsonElement element)
        {
            Optional<string> permission = default;
            Optional<string> status = default;
            // This is the same scan as the JToken overload. EnumerateObject throws
            // InvalidOperationException if the element is not an object, which is what happens to
            // a non-object item inside a list result.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("permission"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        permission = null;
                        continue;
                    }
                    // JsonElement.GetString throws InvalidOperationException for a number,
                    // boolean, object or array, so "permission": 5 fails instead of being turned
                    // into text.
                    permission = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("status"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        status = null;
                        continue;
                    }
                    status = property.Value.GetString();
                    continue;
                }
            }
            return new FacebookPermission(permission.Value, status.Value);
        }

        internal class FacebookPermissionConverter : System.Text.Json.Serialization.JsonConverter<FacebookPermission>
        {
            public override void Write(Utf8JsonWriter writer, FacebookPermission model, JsonSerializerOptions options)
            {
                // The model is passed on without a null check. With the default HandleNull,
                // System.Text.Json writes a null itself and does not hand a null model to this
                // method.
                writer.WriteObjectValue(model);
            }

            public override FacebookPermission Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads one complete value and leaves the reader after it. The strings
                // taken out by GetString are new instances, so the model stays usable after the
                // document is disposed.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeFacebookPermission(document.RootElement);
            }
        }
    }
}
