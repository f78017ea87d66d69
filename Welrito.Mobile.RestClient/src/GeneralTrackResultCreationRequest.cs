/*
 * Holds the ten values of a result request and converts them to and from camelCase JSON with both
 * Newtonsoft.Json and System.Text.Json. Each library finds its own nested converter through its
 * own attribute. The Newtonsoft converter loads the payload into a JObject, and the
 * System.Text.Json converter loads it into a JsonDocument. Each passes the parsed tree to the
 * matching DeserializeGeneralTrackResultCreationRequest overload, which builds the object through
 * the internal constructor. On output, the two Write methods emit the same names in the same
 * order, so any property added or renamed must be changed in both writers, both readers and the
 * internal constructor.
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
    /// <summary>
    /// The two attributes are independent: the unqualified one resolves to Newtonsoft.Json's
    /// attribute, and the fully qualified one serves System.Text.Json, so each serializer picks the
    /// converter built for its own reader and writer types.
    /// </summary>
    [JsonConverter(typeof(GeneralTrackResultCreationRequestNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(GeneralTrackResultCreationRequestConverter))]
    public class GeneralTrackResultCreationRequest : Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Initializes a new instance of <see cref="GeneralTrackResultCreationRequest"/>.
        /// </summary>
        public GeneralTrackResultCreationRequest(Guid generalTrackId, int assessedBpm, bool isPracticeMode, double overallScore, int playedSeconds, bool finishedSong)
        {
            // This public constructor leaves IntonationScore, RhythmScore, QualityScore and
            // OperationId at null, so a caller who needs them sets the properties after
            // construction.
            GeneralTrackId = generalTrackId;
            AssessedBpm = assessedBpm;
            IsPracticeMode = isPracticeMode;
            OverallScore = overallScore;
            PlayedSeconds = playedSeconds;
            FinishedSong = finishedSong;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="GeneralTrackResultCreationRequest"/>.
        /// </summary>
        internal GeneralTrackResultCreationRequest(Guid generalTrackId, int assessedBpm, bool isPracticeMode, double? intonationScore, double? rhythmScore, double overallScore, double? qualityScore, Guid? operationId, int playedSeconds, bool finishedSong)
        {
            // Both deserializers end here with every value already parsed, including the four
            // nullable ones after Optional.ToNullable has turned them into plain nullables.
            GeneralTrackId = generalTrackId;
            AssessedBpm = assessedBpm;
            IsPracticeMode = isPracticeMode;
            IntonationScore = intonationScore;
            RhythmScore = rhythmScore;
            OverallScore = overallScore;
            QualityScore = qualityScore;
            OperationId = operationId;
            PlayedSeconds = playedSeconds;
            FinishedSong = finishedSong;
        }

        /// <summary>
        /// All properties have public setters and no range checks, so values such as a negative
        /// AssessedBpm or PlayedSeconds pass through construction and serialization unchanged.
        /// </summary>
        public Guid GeneralTrackId { get; set; }
        public int AssessedBpm { get; set; }
        public bool IsPracticeMode { get; set; }
        /// <summary>
        /// The four nullable properties are the only ones whose JSON output depends on
        /// Optional.IsDefined; every non-nullable property is written unconditionally.
        /// </summary>
        public double? IntonationScore { get; set; }
        public double? RhythmScore { get; set; }
        public double OverallScore { get; set; }
        public double? QualityScore { get; set; }
        public Guid? OperationId { get; set; }
        public int PlayedSeconds { get; set; }
        public bool FinishedSong { get; set; }

        /// <summary>
        /// Writes the object as one JSON object, with the six non-nullable properties always
        /// present. This is the method the Newtonsoft converter reaches through its
        /// INewtonsoftJsonSerializable cast, so its output must stay in step with the
        /// Utf8JsonWriter version further down.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("generalTrackId");
            writer.WriteStringValue(GeneralTrackId);
            writer.WritePropertyName("assessedBpm");
            writer.WriteNumberValue(AssessedBpm);
            writer.WritePropertyName("isPracticeMode");
            writer.WriteBooleanValue(IsPracticeMode);
            // A nullable score is written only when Optional.IsDefined accepts it. Inside that
            // branch, a present value becomes a number and a null becomes an explicit JSON null
            // under the same property name.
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
            // overallScore sits between rhythmScore and qualityScore in the output. The readers
            // match by name rather than position, so the order matters only to consumers that
            // compare raw text.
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
            // OperationId follows the same pattern as the scores, but a present value is written
            // as a Guid string rather than a number.
            if (Optional.IsDefined(OperationId))
            {
                if (OperationId != null)
                {
                    writer.WritePropertyName("operationId");
                    writer.WriteStringValue(OperationId.Value);
                }
                else
                {
                    writer.WriteNull("operationId");
                }
            }
            writer.WritePropertyName("playedSeconds");
            writer.WriteNumberValue(PlayedSeconds);
            writer.WritePropertyName("finishedSong");
            writer.WriteBooleanValue(FinishedSong);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Builds an instance from a Newtonsoft token by walking its properties and matching each
        /// name against the ten known ones. Names that match nothing are skipped. If a name appears
        /// twice, the later value overwrites the earlier one. Any required property that is absent
        /// keeps its C# default, such as 0 for assessedBpm or false for finishedSong, and no error
        /// is raised.
        /// </summary>
        internal static GeneralTrackResultCreationRequest DeserializeGeneralTrackResultCreationRequest(JToken element)
        {
            Guid generalTrackId = default;
            int assessedBpm = default;
            bool isPracticeMode = default;
            // The nullable fields are held as Optional rather than plain nullables, so the loop
            // can record an explicit JSON null separately from a property that never appeared.
            Optional<double?> intonationScore = default;
            Optional<double?> rhythmScore = default;
            double overallScore = default;
            Optional<double?> qualityScore = default;
            Optional<Guid?> operationId = default;
            int playedSeconds = default;
            bool finishedSong = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("generalTrackId"))
                {
                    generalTrackId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("assessedBpm"))
                {
                    assessedBpm = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("isPracticeMode"))
                {
                    isPracticeMode = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("intonationScore"))
                {
                    // A JSON null must be caught before GetDouble is called, because only these
                    // four fields accept null. A null sent for a non-nullable field such as
                    // overallScore goes straight to its getter.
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
                if (property.NameEquals("operationId"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        operationId = null;
                        continue;
                    }
                    operationId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("playedSeconds"))
                {
                    playedSeconds = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("finishedSong"))
                {
                    finishedSong = property.Item2.GetBoolean();
                    continue;
                }
            }
            // Optional.ToNullable converts each Optional into the nullable type the internal
            // constructor expects. Required fields are passed as collected.
            return new GeneralTrackResultCreationRequest(generalTrackId, assessedBpm, isPracticeMode, Optional.ToNullable(intonationScore), Optional.ToNullable(rhythmScore), overallScore, Optional.ToNullable(qualityScore), Optional.ToNullable(operationId), playedSeconds, finishedSong);
        }
        /// <summary>
        /// This is the System.Text.Json counterpart of the public Write above, with the same names,
        /// the same order and the same null handling. It is implemented explicitly, so it is
        /// reachable only through an IUtf8JsonSerializable reference.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("generalTrackId");
            writer.WriteStringValue(GeneralTrackId);
            writer.WritePropertyName("assessedBpm");
            writer.WriteNumberValue(AssessedBpm);
            writer.WritePropertyName("isPracticeMode");
            writer.WriteBooleanValue(IsPracticeMode);
            // As in the Newtonsoft writer, Utf8JsonWriter.WriteNull(name) emits the property name
            // and a null value in one call, so no separate WritePropertyName is needed in the else
            // branches.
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
            if (Optional.IsDefined(OperationId))
            {
                if (OperationId != null)
                {
                    writer.WritePropertyName("operationId");
                    // Utf8JsonWriter writes a Guid in its standard hyphenated form, which GetGuid
                    // in the reader below parses back.
                    writer.WriteStringValue(OperationId.Value);
                }
                else
                {
                    writer.WriteNull("operationId");
                }
            }
            writer.WritePropertyName("playedSeconds");
            writer.WriteNumberValue(PlayedSeconds);
            writer.WritePropertyName("finishedSong");
            writer.WriteBooleanValue(FinishedSong);
            writer.WriteEndObject();
        }

        /// <summary>
        /// This is the JsonElement version of the Newtonsoft reader, with the same matching rules:
        /// unknown names are ignored, the last duplicate wins, and absent required fields keep
        /// their defaults. JsonElement.EnumerateObject throws InvalidOperationException if the
        /// element is not a JSON object.
        /// </summary>
        internal static GeneralTrackResultCreationRequest DeserializeGeneralTrackResultCreationRequest(JsonElement element)
        {
            Guid generalTrackId = default;
            int assessedBpm = default;
            bool isPracticeMode = default;
            Optional<double?> intonationScore = default;
            Optional<double?> rhythmScore = default;
            double overallScore = default;
            Optional<double?> qualityScore = default;
            Optional<Guid?> operationId = default;
            int playedSeconds = default;
            bool finishedSong = default;
            foreach (var property in element.EnumerateObject())
            {
                // JsonProperty.NameEquals compares names ordinally, so "GeneralTrackId" with a
                // capital G does not match and the field stays at its default.
                if (property.NameEquals("generalTrackId"))
                {
                    generalTrackId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("assessedBpm"))
                {
                    // GetInt32 throws if the number has a fraction or does not fit in an Int32.
                    // For example, 120.5 or 3000000000 for assessedBpm fails rather than being
                    // rounded or clipped.
                    assessedBpm = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("isPracticeMode"))
                {
                    isPracticeMode = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("intonationScore"))
                {
                    // The null check has to come first, because JsonElement.GetDouble throws
                    // InvalidOperationException when the value kind is Null rather than Number.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        intonationScore = null;
                        continue;
                    }
                    intonationScore = property.Value.GetDouble();
                    continue;
                }
                if (property.NameEquals("rhythmScore"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        rhythmScore = null;
                        continue;
                    }
                    rhythmScore = property.Value.GetDouble();
                    continue;
                }
                if (property.NameEquals("overallScore"))
                {
                    overallScore = property.Value.GetDouble();
                    continue;
                }
                if (property.NameEquals("qualityScore"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        qualityScore = null;
                        continue;
                    }
                    qualityScore = property.Value.GetDouble();
                    continue;
                }
                if (property.NameEquals("operationId"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        operationId = null;
                        continue;
                    }
                    // GetGuid throws FormatException when the string is not a parseable Guid, and
                    // InvalidOperationException when the value is not a string at all.
                    operationId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("playedSeconds"))
                {
                    playedSeconds = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("finishedSong"))
                {
                    finishedSong = property.Value.GetBoolean();
                    continue;
                }
            }
            return new GeneralTrackResultCreationRequest(generalTrackId, assessedBpm, isPracticeMode, Optional.ToNullable(intonationScore), Optional.ToNullable(rhythmScore), overallScore, Optional.ToNullable(qualityScore), Optional.ToNullable(operationId), playedSeconds, finishedSong);
        }
        /// <summary>
        /// This converter is wired to the Newtonsoft.Json attribute on the class and only forwards
        /// to the class's own Write and Deserialize methods.
        /// </summary>
        internal class GeneralTrackResultCreationRequestNewtonsoftConverter : JsonConverter<GeneralTrackResultCreationRequest>
        {
            public override void WriteJson(JsonWriter writer, GeneralTrackResultCreationRequest model, global::Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as a bare JSON null, so Write is never called on a null
                // reference.
                if (model == null)
                    writer.WriteNull();
                else
                    ((Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable)model).Write(writer);
            }

            /// <summary>
            /// A JSON null token yields a null model. For any other token, JObject.Load reads the
            /// whole object from the reader's current position and throws if that token does not
            /// start an object, such as a number or an array.
            /// </summary>
            public override GeneralTrackResultCreationRequest ReadJson(JsonReader reader, Type typeToConvert, GeneralTrackResultCreationRequest existingValue, bool hasExistingValue, global::Newtonsoft.Json.JsonSerializer options)
                => reader.TokenType == JsonToken.Null ? null : DeserializeGeneralTrackResultCreationRequest(JObject.Load(reader));
        }

        /// <summary>
        /// This converter is wired to the System.Text.Json attribute on the class. It delegates
        /// writing to WriteObjectValue and reading to the JsonElement deserializer.
        /// </summary>
        internal class GeneralTrackResultCreationRequestConverter : System.Text.Json.Serialization.JsonConverter<GeneralTrackResultCreationRequest>
        {
            public override void Write(Utf8JsonWriter writer, GeneralTrackResultCreationRequest model, JsonSerializerOptions options)
                => writer.WriteObjectValue(model);

            public override GeneralTrackResultCreationRequest Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes exactly one complete JSON value and leaves the reader
                // positioned after it, as a System.Text.Json converter's Read is expected to do.
                using var document = JsonDocument.ParseValue(ref reader);
                // The document is disposed when Read returns. This is sound because the
                // deserializer copies every value into Guid, number and bool fields before
                // returning, so no JsonElement outlives its document.
                return DeserializeGeneralTrackResultCreationRequest(document.RootElement);
            }
        }
    }
}
