/*
 * Carries one scored challenge result: two GUIDs, a BPM, a required overall score, three optional
 * scores and an optional accomplishment object. It converts this to and from JSON with
 * Newtonsoft.Json (JsonWriter/JToken) and with System.Text.Json (Utf8JsonWriter/JsonElement). The
 * two writer/reader pairs share property names, output order and null handling, so one must change
 * with the other. Readers gather values in local variables and build the object once at the end
 * through the internal constructor. The nested converters named in the class attributes route each
 * serializer to these methods.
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
    /// <summary> The ClientChallengeEntryResult. </summary>
    [JsonConverter(typeof(ClientChallengeEntryResult.ClientChallengeEntryResultNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientChallengeEntryResult.ClientChallengeEntryResultConverter))]
    public class ClientChallengeEntryResult : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ClientChallengeEntryResult. </summary>
        /// <param name="challengeEntryId"> The challengeEntryId. </param>
        /// <param name="assessedBpm"> The assessedBpm. </param>
        /// <param name="id"> The id. </param>
        /// <param name="overallScore"> The overallScore. </param>
        public ClientChallengeEntryResult(Guid challengeEntryId, int assessedBpm, Guid id, double overallScore)
        {
            // Only the four required values are set. IntonationScore, RhythmScore, QualityScore
            // and Accomplishment keep their language defaults, which are null.
            ChallengeEntryId = challengeEntryId;
            AssessedBpm = assessedBpm;
            Id = id;
            OverallScore = overallScore;
        }

        /// <summary> Initializes a new instance of ClientChallengeEntryResult. </summary>
        /// <param name="challengeEntryId"> The challengeEntryId. </param>
        /// <param name="assessedBpm"> The assessedBpm. </param>
        /// <param name="id"> The id. </param>
        /// <param name="intonationScore"> The intonationScore. </param>
        /// <param name="rhythmScore"> The rhythmScore. </param>
        /// <param name="overallScore"> The overallScore. </param>
        /// <param name="qualityScore"> The qualityScore. </param>
        /// <param name="accomplishment"> The accomplishment. </param>
        internal ClientChallengeEntryResult(Guid challengeEntryId, int assessedBpm, Guid id, double? intonationScore, double? rhythmScore, double overallScore, double? qualityScore, ClientAccomplishment accomplishment)
        {
            // Used by both readers. It accepts every value as collected, including null for any
            // optional score or accomplishment, and checks nothing.
            ChallengeEntryId = challengeEntryId;
            AssessedBpm = assessedBpm;
            Id = id;
            IntonationScore = intonationScore;
            RhythmScore = rhythmScore;
            OverallScore = overallScore;
            QualityScore = qualityScore;
            Accomplishment = accomplishment;
        }

        /// <summary> Gets or sets the challengeEntryId. </summary>
        public Guid ChallengeEntryId { get; set; }
        /// <summary> Gets or sets the assessedBpm. </summary>
        public int AssessedBpm { get; set; }
        /// <summary> Gets or sets the id. </summary>
        public Guid Id { get; set; }
        /// <summary> Gets or sets the intonationScore. </summary>
        public double? IntonationScore { get; set; }
        /// <summary> Gets or sets the rhythmScore. </summary>
        public double? RhythmScore { get; set; }
        /// <summary> Gets or sets the overallScore. </summary>
        public double OverallScore { get; set; }
        /// <summary> Gets or sets the qualityScore. </summary>
        public double? QualityScore { get; set; }
        /// <summary> Gets or sets the accomplishment. </summary>
        public ClientAccomplishment Accomplishment { get; set; }

        /// <summary>
        /// The required values challengeEntryId, assessedBpm, id and overallScore are always
        /// written. Each optional value sits behind an Optional.IsDefined gate and, inside it, is
        /// written either as its value or as an explicit JSON null. Output order is fixed:
        /// challengeEntryId, assessedBpm, id, intonationScore, rhythmScore, overallScore,
        /// qualityScore, accomplishment.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("challengeEntryId");
            writer.WriteStringValue(ChallengeEntryId);
            writer.WritePropertyName("assessedBpm");
            writer.WriteNumberValue(AssessedBpm);
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            if (Optional.IsDefined(IntonationScore))
            {
                if (IntonationScore != null)
                {
                    writer.WritePropertyName("intonationScore");
                    writer.WriteNumberValue(IntonationScore.Value);
                }
                else
                {
                    writer.WriteNull("intonationScore");
                }
            }
            if (Optional.IsDefined(RhythmScore))
            {
                if (RhythmScore != null)
                {
                    writer.WritePropertyName("rhythmScore");
                    writer.WriteNumberValue(RhythmScore.Value);
                }
                else
                {
                    writer.WriteNull("rhythmScore");
                }
            }
            writer.WritePropertyName("overallScore");
            writer.WriteNumberValue(OverallScore);
            if (Optional.IsDefined(QualityScore))
            {
                if (QualityScore != null)
                {
                    writer.WritePropertyName("qualityScore");
                    writer.WriteNumberValue(QualityScore.Value);
                }
                else
                {
                    writer.WriteNull("qualityScore");
                }
            }
            // Accomplishment is a nested model, so it is emitted through WriteObjectValue rather
            // than as a number.
            if (Optional.IsDefined(Accomplishment))
            {
                if (Accomplishment != null)
                {
                    writer.WritePropertyName("accomplishment");
                    writer.WriteObjectValue(Accomplishment);
                }
                else
                {
                    writer.WriteNull("accomplishment");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Matches exact property names; unknown names are skipped and a repeated name keeps its
        /// last value. An absent required property keeps its default, so a payload with no
        /// overallScore yields 0, one with no assessedBpm yields 0, and one with no id yields
        /// Guid.Empty.
        /// </summary>
        internal static ClientChallengeEntryResult DeserializeClientChallengeEntryResult(JToken element)
        {
            Guid challengeEntryId = default;
            int assessedBpm = default;
            Guid id = default;
            // Optional values are kept in Optional wrappers while reading and unwrapped only when
            // the object is constructed.
            Optional<double?> intonationScore = default;
            Optional<double?> rhythmScore = default;
            double overallScore = default;
            Optional<double?> qualityScore = default;
            Optional<ClientAccomplishment> accomplishment = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("challengeEntryId"))
                {
                    challengeEntryId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("assessedBpm"))
                {
                    assessedBpm = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("intonationScore"))
                {
                    // Each nullable value checks for a JSON null first and stores null instead of
                    // reading a number. The same pattern repeats for rhythmScore, qualityScore and
                    // accomplishment.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        intonationScore = null;
                        continue;
                    }
                    intonationScore = property.Item2.GetDouble();
                    continue;
                }
                if (property.NameEquals("rhythmScore"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        rhythmScore = null;
                        continue;
                    }
                    rhythmScore = property.Item2.GetDouble();
                    continue;
                }
                if (property.NameEquals("overallScore"))
                {
                    overallScore = property.Item2.GetDouble();
                    continue;
                }
                if (property.NameEquals("qualityScore"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        qualityScore = null;
                        continue;
                    }
                    qualityScore = property.Item2.GetDouble();
                    continue;
                }
                if (property.NameEquals("accomplishment"))
                {
                    // A JSON null accomplishment is kept as null rather than passed to the nested
                    // reader.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        accomplishment = null;
                        continue;
                    }
                    accomplishment = ClientAccomplishment.DeserializeClientAccomplishment(property.Item2);
                    continue;
                }
            }
            // Optional.ToNullable turns each score wrapper into its double? value, and
            // accomplishment.Value unwraps the nested model before the internal constructor runs.
            return new ClientChallengeEntryResult(challengeEntryId, assessedBpm, id, Optional.ToNullable(intonationScore), Optional.ToNullable(rhythmScore), overallScore, Optional.ToNullable(qualityScore), accomplishment.Value);
        }

        /// <summary>
        /// Utf8JsonWriter mirror of the Newtonsoft Write above. Property names are u8 literals,
        /// while the null branches pass names to WriteNull as strings.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("challengeEntryId"u8);
            writer.WriteStringValue(ChallengeEntryId);
            writer.WritePropertyName("assessedBpm"u8);
            writer.WriteNumberValue(AssessedBpm);
            writer.WritePropertyName("id"u8);
            writer.WriteStringValue(Id);
            if (Optional.IsDefined(IntonationScore))
            {
                if (IntonationScore != null)
                {
                    writer.WritePropertyName("intonationScore"u8);
                    writer.WriteNumberValue(IntonationScore.Value);
                }
                else
                {
                    writer.WriteNull("intonationScore");
                }
            }
            if (Optional.IsDefined(RhythmScore))
            {
                if (RhythmScore != null)
                {
                    writer.WritePropertyName("rhythmScore"u8);
                    writer.WriteNumberValue(RhythmScore.Value);
                }
                else
                {
                    writer.WriteNull("rhythmScore");
                }
            }
            writer.WritePropertyName("overallScore"u8);
            writer.WriteNumberValue(OverallScore);
            if (Optional.IsDefined(QualityScore))
            {
                if (QualityScore != null)
                {
                    writer.WritePropertyName("qualityScore"u8);
                    writer.WriteNumberValue(QualityScore.Value);
                }
                else
                {
                    writer.WriteNull("qualityScore");
                }
            }
            if (Optional.IsDefined(Accomplishment))
            {
                if (Accomplishment != null)
                {
                    writer.WritePropertyName("accomplishment"u8);
                    writer.WriteObjectValue(Accomplishment);
                }
                else
                {
                    writer.WriteNull("accomplishment");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same matching rules and defaults as the JToken reader. EnumerateObject throws
        /// InvalidOperationException when the element is not an object. GetGuid and GetDouble throw
        /// when a value has the wrong JSON kind, for example overallScore sent as the string
        /// "87.5".
        /// </summary>
        internal static ClientChallengeEntryResult DeserializeClientChallengeEntryResult(JsonElement element)
        {
            Guid challengeEntryId = default;
            int assessedBpm = default;
            Guid id = default;
            Optional<double?> intonationScore = default;
            Optional<double?> rhythmScore = default;
            double overallScore = default;
            Optional<double?> qualityScore = default;
            Optional<ClientAccomplishment> accomplishment = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("challengeEntryId"u8))
                {
                    challengeEntryId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("assessedBpm"u8))
                {
                    // JsonElement.GetInt32 throws FormatException for a number that is not a whole
                    // Int32, such as 120.5 or 3000000000, and that fails the whole read.
                    assessedBpm = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("id"u8))
                {
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("intonationScore"u8))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        intonationScore = null;
                        continue;
                    }
                    intonationScore = property.Value.GetDouble();
                    continue;
                }
                if (property.NameEquals("rhythmScore"u8))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        rhythmScore = null;
                        continue;
                    }
                    rhythmScore = property.Value.GetDouble();
                    continue;
                }
                if (property.NameEquals("overallScore"u8))
                {
                    overallScore = property.Value.GetDouble();
                    continue;
                }
                if (property.NameEquals("qualityScore"u8))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        qualityScore = null;
                        continue;
                    }
                    qualityScore = property.Value.GetDouble();
                    continue;
                }
                if (property.NameEquals("accomplishment"u8))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        accomplishment = null;
                        continue;
                    }
                    // The nested object is handed to the accomplishment class's own JsonElement
                    // reader.
                    accomplishment = ClientAccomplishment.DeserializeClientAccomplishment(property.Value);
                    continue;
                }
            }
            return new ClientChallengeEntryResult(challengeEntryId, assessedBpm, id, Optional.ToNullable(intonationScore), Optional.ToNullable(rhythmScore), overallScore, Optional.ToNullable(qualityScore), accomplishment.Value);
        }

        internal class ClientChallengeEntryResultNewtonsoftConverter : JsonConverter<ClientChallengeEntryResult>
        {
            public override void WriteJson(JsonWriter writer, ClientChallengeEntryResult model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as JSON null because Write needs an instance.
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            public override ClientChallengeEntryResult ReadJson(JsonReader reader, Type typeToConvert, ClientChallengeEntryResult existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                // JObject.Load throws unless the reader is on an object, so a JSON null is read
                // back as a null model before it.
                return ClientChallengeEntryResult.DeserializeClientChallengeEntryResult(JObject.Load(reader));
            }
        }

        internal class ClientChallengeEntryResultConverter : System.Text.Json.Serialization.JsonConverter<ClientChallengeEntryResult>
        {
            public override void Write(Utf8JsonWriter writer, ClientChallengeEntryResult model, System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override ClientChallengeEntryResult Read(ref Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue consumes one complete JSON value from the reader. The document is
                // disposed when Read returns, after the result has been built from RootElement.
                using var document = JsonDocument.ParseValue(ref reader);
                return ClientChallengeEntryResult.DeserializeClientChallengeEntryResult(document.RootElement);
            }
        }
    }
}
