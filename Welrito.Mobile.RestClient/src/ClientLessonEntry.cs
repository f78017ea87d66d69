/*
 * Describes one lesson entry (its id, an ordinal, the parent lesson id, a discriminator string,
 * and a localized name and image URL) and converts it to and from JSON for both Newtonsoft.Json
 * and System.Text.Json. Both writers emit all six fields unconditionally and in the same order.
 * Both readers collect the properties they find into defaults and pass them to the only
 * constructor. Its null checks make the three string properties required, so a payload lacking any
 * of them fails with ArgumentNullException, while absent Guid or ordinal properties are accepted
 * silently.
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
    /// <summary> A ClientLessonEntry. </summary>
    [global::Newtonsoft.Json.JsonConverter(typeof(ClientLessonEntry.ClientLessonEntryNewtonsoftConverter))]
    [global::System.Text.Json.Serialization.JsonConverter(typeof(ClientLessonEntry.ClientLessonEntryConverter))]
    public class ClientLessonEntry : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ClientLessonEntry. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="ordinal"> The ordinal. </param>
        /// <param name="lessonId"> The lessonId. </param>
        /// <param name="discriminator"> The discriminator. </param>
        /// <param name="localizedName"> The localizedName. </param>
        /// <param name="localizedImageUrl"> The localizedImageUrl. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="discriminator"/> or <paramref name="localizedName"/> or <paramref name="localizedImageUrl"/> is null. </exception>
        public ClientLessonEntry(Guid id, int ordinal, Guid lessonId, string discriminator, string localizedName, string localizedImageUrl)
        {
            // The checks run in parameter order, so when both discriminator and localizedName are
            // null the exception names discriminator.
            if (discriminator == null)
            {
                throw new ArgumentNullException(nameof(discriminator));
            }
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (localizedImageUrl == null)
            {
                throw new ArgumentNullException(nameof(localizedImageUrl));
            }

            // The Guid and int parameters are not checked, so default ids and ordinal 0 pass
            // through.
            Id = id;
            Ordinal = ordinal;
            LessonId = lessonId;
            Discriminator = discriminator;
            LocalizedName = localizedName;
            LocalizedImageUrl = localizedImageUrl;
        }

        /// <summary> The id. </summary>
        public Guid Id { get; set; }
        /// <summary> The ordinal. </summary>
        public int Ordinal { get; set; }
        /// <summary> The lessonId. </summary>
        public Guid LessonId { get; set; }
        /// <summary> The discriminator. </summary>
        public string Discriminator { get; set; }
        /// <summary> The localizedName. </summary>
        public string LocalizedName { get; set; }
        /// <summary> The localizedImageUrl. </summary>
        public string LocalizedImageUrl { get; set; }

        /// <summary>
        /// Newtonsoft writer with no optional handling. It must list the same names in the same
        /// order as IUtf8JsonSerializable.Write so the two libraries produce matching output.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("ordinal");
            writer.WriteNumberValue(Ordinal);
            writer.WritePropertyName("lessonId");
            writer.WriteStringValue(LessonId);
            writer.WritePropertyName("discriminator");
            writer.WriteStringValue(Discriminator);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("localizedImageUrl");
            writer.WriteStringValue(LocalizedImageUrl);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Absent Guid or ordinal properties leave their defaults, but an absent string property
        /// stays null and makes the constructor throw. Duplicate names keep their last value.
        /// </summary>
        internal static ClientLessonEntry DeserializeClientLessonEntry(JToken element)
        {
            Guid id = default;
            int ordinal = default;
            Guid lessonId = default;
            string discriminator = default;
            string localizedName = default;
            string localizedImageUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("ordinal"))
                {
                    ordinal = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("lessonId"))
                {
                    lessonId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("discriminator"))
                {
                    discriminator = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("localizedImageUrl"))
                {
                    localizedImageUrl = property.Item2.GetString();
                    continue;
                }
            }
            // For deserialized data, the constructor is where the required string fields are
            // enforced.
            return new ClientLessonEntry(id, ordinal, lessonId, discriminator, localizedName, localizedImageUrl);
        }

        /// <summary>
        /// Newtonsoft converter; it writes JSON null for a null model itself and otherwise calls
        /// Write.
        /// </summary>
        internal class ClientLessonEntryNewtonsoftConverter : JsonConverter<ClientLessonEntry>
        {
            public override void WriteJson(global::Newtonsoft.Json.JsonWriter writer, ClientLessonEntry model, global::Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override ClientLessonEntry ReadJson(global::Newtonsoft.Json.JsonReader reader, Type typeToConvert, ClientLessonEntry existingValue, bool hasExistingValue, global::Newtonsoft.Json.JsonSerializer options)
            {
                // A Newtonsoft null token yields a null entry without reaching the constructor's
                // checks; any other token is loaded into a JObject.
                if (reader.TokenType == global::Newtonsoft.Json.JsonToken.Null)
                    return null;
                return DeserializeClientLessonEntry(global::Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }
        /// <summary>
        /// System.Text.Json converter; by default the serializer deals with null values before
        /// either method would be called.
        /// </summary>
        internal class ClientLessonEntryConverter : global::System.Text.Json.Serialization.JsonConverter<ClientLessonEntry>
        {
            public override void Write(global::System.Text.Json.Utf8JsonWriter writer, ClientLessonEntry model, global::System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override ClientLessonEntry Read(ref global::System.Text.Json.Utf8JsonReader reader, Type typeToConvert, global::System.Text.Json.JsonSerializerOptions options)
            {
                // Parses exactly the current value and moves the reader past it. The document is
                // freed on return, after the entry has been built from its values.
                using var document = global::System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeClientLessonEntry(document.RootElement);
            }
        }

        /// <summary>
        /// Same six fields, in the same order, as the Newtonsoft Write.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("ordinal");
            // Ordinal is written as a JSON number, and the reader's GetInt32 expects a whole
            // number within int range.
            writer.WriteNumberValue(Ordinal);
            writer.WritePropertyName("lessonId");
            writer.WriteStringValue(LessonId);
            writer.WritePropertyName("discriminator");
            writer.WriteStringValue(Discriminator);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("localizedImageUrl");
            writer.WriteStringValue(LocalizedImageUrl);
            writer.WriteEndObject();
        }

        /// <summary>
        /// System.Text.Json reader, called by ClientLessonEntryConverter.Read; the default and
        /// duplicate rules match the JToken overload.
        /// </summary>
        internal static ClientLessonEntry DeserializeClientLessonEntry(JsonElement element)
        {
            Guid id = default;
            int ordinal = default;
            Guid lessonId = default;
            string discriminator = default;
            string localizedName = default;
            string localizedImageUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                // NameEquals is exact and case-sensitive, so "Id" or "ID" is not recognized and id
                // keeps its default.
                if (property.NameEquals("id"))
                {
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("ordinal"))
                {
                    // GetInt32 throws FormatException for a value such as 2.5 or one beyond int
                    // range.
                    ordinal = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("lessonId"))
                {
                    lessonId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("discriminator"))
                {
                    // GetString returns null for a JSON null, which the constructor then rejects
                    // just as it would an absent property; a number here makes GetString throw
                    // InvalidOperationException.
                    discriminator = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("localizedImageUrl"))
                {
                    localizedImageUrl = property.Value.GetString();
                    continue;
                }
            }
            return new ClientLessonEntry(id, ordinal, lessonId, discriminator, localizedName, localizedImageUrl);
        }
    }
}
