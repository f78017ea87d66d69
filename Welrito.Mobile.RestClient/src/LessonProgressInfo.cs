/*
 * Holds one lesson's progress, an id, a percentage and a star count, and maps it to a JSON object
 * with the keys "lessonId", "progressPercentage" and "numberOfStars" for both Newtonsoft.Json and
 * System.Text.Json. The attributes send each library to a nested converter. The Newtonsoft one
 * calls Write or the JToken deserializer. The System.Text.Json one hands writing to
 * Utf8JsonWriterExtensions and reads by parsing a JsonDocument for the JsonElement deserializer.
 * The key names are literals in all four methods, so a rename must be made in each of them.
 */
#nullable disable

using System;
using System.Text.Json;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> The LessonProgressInfo. </summary>
    [Newtonsoft.Json.JsonConverter(typeof(LessonProgressInfoNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(LessonProgressInfoConverter))]
    public class LessonProgressInfo : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of LessonProgressInfo. </summary>
        /// <param name="lessonId"> The LessonId. </param>
        /// <param name="progressPercentage"> The ProgressPercentage. </param>
        /// <param name="numberOfStars"> The NumberOfStars. </param>
        public LessonProgressInfo(Guid lessonId, double progressPercentage, int numberOfStars)
        {
            // No value is checked, so a percentage above 100 or a negative star count is stored as
            // given.
            LessonId = lessonId;
            ProgressPercentage = progressPercentage;
            NumberOfStars = numberOfStars;
        }
        /// <summary> The LessonId. </summary>
        public Guid LessonId { get; set; }
        /// <summary> The ProgressPercentage. </summary>
        public double ProgressPercentage { get; set; }
        /// <summary> The NumberOfStars. </summary>
        public int NumberOfStars { get; set; }

        /// <summary>
        /// All three keys are always written, in the same order as the System.Text.Json writer,
        /// since none of the values can be null.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("lessonId");
            writer.WriteStringValue(LessonId);
            writer.WritePropertyName("progressPercentage");
            writer.WriteNumberValue(ProgressPercentage);
            writer.WritePropertyName("numberOfStars");
            writer.WriteNumberValue(NumberOfStars);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Each known key overwrites its local, so with a duplicated key the last value wins, and
        /// unknown keys fall through the loop untouched. A missing key keeps its default, so
        /// {"numberOfStars": 3} gives progress 0 and 3 stars.
        /// </summary>
        internal static LessonProgressInfo DeserializeLessonProgressInfo(JToken element)
        {
            Guid lessonId = default;
            double progressPercentage = default;
            int numberOfStars = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("lessonId"))
                {
                    lessonId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("progressPercentage"))
                {
                    progressPercentage = property.Item2.GetDouble();
                    continue;
                }
                if (property.NameEquals("numberOfStars"))
                {
                    numberOfStars = property.Item2.GetInt32();
                    continue;
                }
            }
            return new LessonProgressInfo(lessonId, progressPercentage, numberOfStars);
        }

        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("lessonId");
            writer.WriteStringValue(LessonId);
            writer.WritePropertyName("progressPercentage");
            // Utf8JsonWriter throws ArgumentException for NaN or infinity, so such a
            // ProgressPercentage cannot be written through this path.
            writer.WriteNumberValue(ProgressPercentage);
            writer.WritePropertyName("numberOfStars");
            writer.WriteNumberValue(NumberOfStars);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Follows the same rules as the JToken overload. NameEquals is an ordinal, case-sensitive
        /// match, so a key spelled "LessonId" is ignored. GetInt32 throws for 2.5 or for
        /// 3000000000, and GetGuid throws FormatException for a string that is not a GUID.
        /// </summary>
        internal static LessonProgressInfo DeserializeLessonProgressInfo(JsonElement element)
        {
            Guid lessonId = default;
            double progressPercentage = default;
            int numberOfStars = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("lessonId"))
                {
                    lessonId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("progressPercentage"))
                {
                    progressPercentage = property.Value.GetDouble();
                    continue;
                }
                if (property.NameEquals("numberOfStars"))
                {
                    numberOfStars = property.Value.GetInt32();
                    continue;
                }
            }
            return new LessonProgressInfo(lessonId, progressPercentage, numberOfStars);
        }

        internal class LessonProgressInfoNewtonsoftConverter : Newtonsoft.Json.JsonConverter<LessonProgressInfo>
        {
            public override void WriteJson(JsonWriter writer, LessonProgressInfo model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model becomes the JSON literal null rather than an object.
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            public override LessonProgressInfo ReadJson(JsonReader reader, Type typeToConvert, LessonProgressInfo existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null token maps straight to a null model.
                if (reader.TokenType == JsonToken.Null) return null;
                // JObject.Load expects the reader to be on an object. An array at this position
                // fails.
                return LessonProgressInfo.DeserializeLessonProgressInfo(JObject.Load(reader));
            }
        }

        internal class LessonProgressInfoConverter : System.Text.Json.Serialization.JsonConverter<LessonProgressInfo>
        {
            public override void Write(System.Text.Json.Utf8JsonWriter writer, LessonProgressInfo model, System.Text.Json.JsonSerializerOptions options)
            {
                // System.Text.Json does not pass a null value of a reference type to a converter
                // that leaves HandleNull false, so model is not expected to be null here.
                Utf8JsonWriterExtensions.WriteObjectValue(writer, model);
            }

            public override LessonProgressInfo Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue reads exactly one JSON value from the reader. The using disposes the
                // document once Read returns, which is after the deserializer has copied the Guid,
                // double and int out of RootElement.
                using var document = JsonDocument.ParseValue(ref reader);
                return LessonProgressInfo.DeserializeLessonProgressInfo(document.RootElement);
            }
        }
    }
}
