/*
 * Defines the lesson category model and converts it to and from JSON with both Newtonsoft.Json and
 * System.Text.Json. All four properties are required. Both deserializers collect the values into
 * locals and then call the public constructor, so a payload that lacks internalName, imageUrl or
 * timestamp, or sends any of them as null, throws ArgumentNullException. The timestamp bytes are
 * written and read as a base64 string, with the same format code on both sides.
 */
#nullable disable

using System;
using System.Text.Json;
using Welrito.Mobile.RestClient.Internal;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// The attributes send each library's serialization through the nested converters below.
    /// </summary>
    [Newtonsoft.Json.JsonConverter(typeof(LessonCategory.LessonCategoryNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(LessonCategory.LessonCategoryConverter))]
    public class LessonCategory : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of LessonCategory. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="internalName"> The internal name. </param>
        /// <param name="imageUrl"> The image url. </param>
        /// <param name="timestamp"> The timestamp. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="internalName"/>, <paramref name="imageUrl"/> or <paramref name="timestamp"/> is null. </exception>
        public LessonCategory(Guid id, string internalName, string imageUrl, byte[] timestamp)
        {
            // These checks also guard deserialization, since both deserializers construct through
            // this constructor. An id is not checked, so a missing id yields the default Guid.
            if (internalName == null)
            {
                throw new ArgumentNullException(nameof(internalName));
            }
            if (imageUrl == null)
            {
                throw new ArgumentNullException(nameof(imageUrl));
            }
            if (timestamp == null)
            {
                throw new ArgumentNullException(nameof(timestamp));
            }

            Id = id;
            InternalName = internalName;
            ImageUrl = imageUrl;
            Timestamp = timestamp;
        }

        /// <summary> The id. </summary>
        public Guid Id { get; set; }
        /// <summary> The internal name. </summary>
        public string InternalName { get; set; }
        /// <summary> The image url. </summary>
        public string ImageUrl { get; set; }
        /// <summary> The timestamp. </summary>
        public byte[] Timestamp { get; set; }

        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            NewtonsoftCompatibilityExtensions.WriteStringValue(writer, Id);
            writer.WritePropertyName("internalName");
            NewtonsoftCompatibilityExtensions.WriteStringValue(writer, InternalName);
            writer.WritePropertyName("imageUrl");
            NewtonsoftCompatibilityExtensions.WriteStringValue(writer, ImageUrl);
            writer.WritePropertyName("timestamp");
            // The "D" format code passed here matches the one passed in both deserializers; the
            // write and read sides must use the same code to round-trip the bytes.
            NewtonsoftCompatibilityExtensions.WriteBase64StringValue(writer, Timestamp, "D");
            writer.WriteEndObject();
        }

        /// <summary>
        /// Unknown properties are ignored, and a repeated name keeps its last value.
        /// </summary>
        internal static LessonCategory DeserializeLessonCategory(Newtonsoft.Json.Linq.JToken element)
        {
            Guid id = default;
            string internalName = null;
            string imageUrl = null;
            byte[] timestamp = null;
            foreach ((string, Newtonsoft.Json.Linq.JToken) property in NewtonsoftCompatibilityExtensions.EnumerateObject(element))
            {
                if (NewtonsoftCompatibilityExtensions.NameEquals(property, "id"))
                {
                    id = NewtonsoftCompatibilityExtensions.GetGuid(property.Item2);
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "internalName"))
                {
                    internalName = NewtonsoftCompatibilityExtensions.GetString(property.Item2);
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "imageUrl"))
                {
                    imageUrl = NewtonsoftCompatibilityExtensions.GetString(property.Item2);
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "timestamp"))
                {
                    timestamp = NewtonsoftCompatibilityExtensions.GetBytesFromBase64(property.Item2, "D");
                }
            }
            // If, for example, the object has only "id" and "timestamp", internalName is still
            // null here and the constructor throws ArgumentNullException for internalName.
            return new LessonCategory(id, internalName, imageUrl, timestamp);
        }

        /// <summary>
        /// This is an explicit interface implementation, reachable only through
        /// IUtf8JsonSerializable. All four properties are always written, in the same order as the
        /// Newtonsoft writer.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("imageUrl");
            writer.WriteStringValue(ImageUrl);
            writer.WritePropertyName("timestamp");
            Utf8JsonWriterExtensions.WriteBase64StringValue(writer, Timestamp, "D");
            writer.WriteEndObject();
        }

        internal static LessonCategory DeserializeLessonCategory(JsonElement element)
        {
            Guid id = default;
            string internalName = null;
            string imageUrl = null;
            byte[] timestamp = null;
            foreach (JsonProperty property in element.EnumerateObject())
            {
                // A local is needed because GetBytesFromBase64 takes its argument with the in
                // modifier, which requires a variable rather than a property such as
                // property.Value.
                JsonElement value;
                if (property.NameEquals("id"))
                {
                    value = property.Value;
                    // GetGuid throws FormatException for a string that is not a GUID, so a bad id
                    // aborts the whole read.
                    id = value.GetGuid();
                }
                else if (property.NameEquals("internalName"))
                {
                    value = property.Value;
                    internalName = value.GetString();
                }
                else if (property.NameEquals("imageUrl"))
                {
                    value = property.Value;
                    imageUrl = value.GetString();
                }
                else if (property.NameEquals("timestamp"))
                {
                    value = property.Value;
                    timestamp = JsonElementExtensions.GetBytesFromBase64(in value, "D");
                }
            }
            // This call goes through the public constructor's null checks, unlike in models built
            // through an internal constructor.
            return new LessonCategory(id, internalName, imageUrl, timestamp);
        }

        internal class LessonCategoryNewtonsoftConverter : Newtonsoft.Json.JsonConverter<LessonCategory>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, LessonCategory model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null) writer.WriteNull();
                else model.Write(writer);
            }

            public override LessonCategory ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, LessonCategory existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null) return null;
                // Loads the full object before reading; a null model is written as JSON null and
                // is read back as null above.
                return DeserializeLessonCategory(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        internal class LessonCategoryConverter : System.Text.Json.Serialization.JsonConverter<LessonCategory>
        {
            public override void Write(Utf8JsonWriter writer, LessonCategory model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override LessonCategory Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads one whole value and advances the reader past it. The model is
                // built before the document is disposed at the end of the method.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeLessonCategory(document.RootElement);
            }
        }
    }
}
