/*
 * Carries the result of one play of a level entry and maps it to a JSON object for both
 * Newtonsoft.Json and System.Text.Json. It holds an id, an assessed bpm, a practice flag, an
 * overall score, played seconds, a finished flag and four nullable values (intonation, rhythm and
 * quality scores plus an operation id). The six non-nullable values are always written, while each
 * nullable one is written as a value, as an explicit null or not at all, depending on
 * Optional.IsDefined and a null check. The readers keep an Optional local for each nullable key,
 * so an explicit null and an absent key take different paths, and Optional.ToNullable turns each
 * back into a nullable for the internal constructor. The nested converter classes route each
 * library to these methods.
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
    /// <summary> User generated creation request of the result of a lesson. </summary>
    [Newtonsoft.Json.JsonConverter(typeof(LevelEntryResultCreationRequestNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(LevelEntryResultCreationRequestConverter))]
    public class LevelEntryResultCreationRequest : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of LevelEntryResultCreationRequest. </summary>
        /// <param name="levelEntryId"> The LevelEntryId. </param>
        /// <param name="assessedBpm"> The AssessedBpm. </param>
        /// <param name="isPracticeMode"> The IsPracticeMode. </param>
        /// <param name="overallScore"> The OverallScore. </param>
        /// <param name="playedSeconds"> The PlayedSeconds. </param>
        /// <param name="finishedSong"> The FinishedSong. </param>
        public LevelEntryResultCreationRequest(Guid levelEntryId, int assessedBpm, bool isPracticeMode, double overallScore, int playedSeconds, bool finishedSong)
        {
            // The four nullable properties are not parameters here and stay null until set through
            // their setters.
            LevelEntryId = levelEntryId;
            AssessedBpm = assessedBpm;
            IsPracticeMode = isPracticeMode;
            OverallScore = overallScore;
            PlayedSeconds = playedSeconds;
            FinishedSong = finishedSong;
        }

        /// <summary> Initializes a new instance of LevelEntryResultCreationRequest. </summary>
        /// <param name="levelEntryId"> The LevelEntryId. </param>
        /// <param name="assessedBpm"> The AssessedBpm. </param>
        /// <param name="isPracticeMode"> The IsPracticeMode. </param>
        /// <param name="intonationScore"> The IntonationScore. </param>
        /// <param name="rhythmScore"> The RhythmScore. </param>
        /// <param name="overallScore"> The OverallScore. </param>
        /// <param name="qualityScore"> The QualityScore. </param>
        /// <param name="operationId"> The OperationId. </param>
        /// <param name="playedSeconds"> The PlayedSeconds. </param>
        /// <param name="finishedSong"> The FinishedSong. </param>
        internal LevelEntryResultCreationRequest(Guid levelEntryId, int assessedBpm, bool isPracticeMode, double? intonationScore, double? rhythmScore, double overallScore, double? qualityScore, Guid? operationId, int playedSeconds, bool finishedSong)
        {
            // Takes all ten values in the order the deserializers collect them, with the nullable
            // ones placed between the required ones, so positional calls must follow this order
            // rather than the public constructor's.
            LevelEntryId = levelEntryId;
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
        /// <summary> The LevelEntryId. </summary>
        public Guid LevelEntryId { get; set; }
        /// <summary> The AssessedBpm. </summary>
        public int AssessedBpm { get; set; }
        /// <summary> The IsPracticeMode. </summary>
        public bool IsPracticeMode { get; set; }
        /// <summary> The IntonationScore. </summary>
        public double? IntonationScore { get; set; }
        /// <summary> The RhythmScore. </summary>
        public double? RhythmScore { get; set; }
        /// <summary> The OverallScore. </summary>
        public double OverallScore { get; set; }
        /// <summary> The QualityScore. </summary>
        public double? QualityScore { get; set; }
        /// <summary> The OperationId. </summary>
        public Guid? OperationId { get; set; }
        /// <summary> The PlayedSeconds. </summary>
        public int PlayedSeconds { get; set; }
        /// <summary> The FinishedSong. </summary>
        public bool FinishedSong { get; set; }

        /// <summary>
        /// Keys are written in a fixed order: levelEntryId, assessedBpm, isPracticeMode,
        /// intonationScore, rhythmScore, overallScore, qualityScore, operationId, playedSeconds,
        /// finishedSong. The System.Text.Json writer uses the same names and order, and the readers
        /// accept them in any order.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("levelEntryId");
            // levelEntryId goes out as a JSON string, which the readers turn back into a Guid with
            // GetGuid.
            writer.WriteStringValue(LevelEntryId);
            writer.WritePropertyName("assessedBpm");
            writer.WriteNumberValue(AssessedBpm);
            writer.WritePropertyName("isPracticeMode");
            // Written as a JSON true or false literal, which is what GetBoolean expects when the
            // value is read back.
            writer.WriteBooleanValue(IsPracticeMode);
            // Optional.IsDefined decides whether the key appears at all; inside it, the null check
            // picks between the number and an explicit null. The same two-step pattern repeats for
            // rhythmScore, qualityScore and operationId.
            if (Optional.IsDefined(IntonationScore))
            {
                if (IntonationScore != null)
                {
                    writer.WritePropertyName("intonationScore");
                    // Value is read only inside the null check, because reading Value of a null
                    // double? throws InvalidOperationException.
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
            // Unlike the three scores around it, overallScore is a plain double and is written
            // unconditionally.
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
                    // The Guid is unwrapped from Guid? and written as a JSON string, matching how
                    // levelEntryId is written.
                    writer.WriteStringValue(OperationId.Value);
                }
                else
                {
                    writer.WriteNull("operationId");
                }
            }
            // playedSeconds and finishedSong close the object unconditionally, after every
            // conditional key.
            writer.WritePropertyName("playedSeconds");
            writer.WriteNumberValue(PlayedSeconds);
            writer.WritePropertyName("finishedSong");
            writer.WriteBooleanValue(FinishedSong);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Each known key overwrites its local, so a repeated key keeps its last value, and unknown
        /// keys are skipped. No key is required: a missing assessedBpm, overallScore or
        /// playedSeconds stays 0, and a missing flag stays false.
        /// </summary>
        internal static LevelEntryResultCreationRequest DeserializeLevelEntryResultCreationRequest(JToken element)
        {
            Guid levelEntryId = default;
            int assessedBpm = default;
            bool isPracticeMode = default;
            // The three scores and operationId use Optional locals, where the default Optional
            // stands for a key that never appeared and an assigned null for an explicit JSON null.
            Optional<double?> intonationScore = default;
            Optional<double?> rhythmScore = default;
            double overallScore = default;
            Optional<double?> qualityScore = default;
            Optional<Guid?> operationId = default;
            int playedSeconds = default;
            bool finishedSong = default;
            // Each key is tested against the names in turn and the first match moves on with
            // continue, so the input order of keys does not matter.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("levelEntryId"))
                {
                    levelEntryId = property.Item2.GetGuid();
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
                    // JSON null must be caught before GetDouble, so that only a non-null token is
                    // converted to a number.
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
                    // overallScore has no null branch, so a JSON null here reaches GetDouble like
                    // any other value.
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
                // operationId follows the same null-then-value pattern as the scores but reads a
                // GUID.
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
            // Optional.ToNullable converts each Optional local back into a nullable. The arguments
            // follow the internal constructor's order, with overallScore between rhythmScore and
            // qualityScore.
            return new LevelEntryResultCreationRequest(levelEntryId, assessedBpm, isPracticeMode, Optional.ToNullable(intonationScore), Optional.ToNullable(rhythmScore), overallScore, Optional.ToNullable(qualityScore), Optional.ToNullable(operationId), playedSeconds, finishedSong);
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through an IUtf8JsonSerializable
        /// reference; it writes exactly the same keys, order and conditions as the Newtonsoft Write
        /// above.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("levelEntryId");
            writer.WriteStringValue(LevelEntryId);
            writer.WritePropertyName("assessedBpm");
            writer.WriteNumberValue(AssessedBpm);
            writer.WritePropertyName("isPracticeMode");
            writer.WriteBooleanValue(IsPracticeMode);
            if (Optional.IsDefined(IntonationScore))
            {
                if (IntonationScore != null)
                {
                    writer.WritePropertyName("intonationScore");
                    // Utf8JsonWriter throws ArgumentException for NaN or infinity, which applies
                    // to each score written here and to OverallScore.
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
                    // Utf8JsonWriter writes a Guid in the standard hyphenated "D" format.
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
        /// Same rules as the JToken overload, with System.Text.Json's type checks. NameEquals is
        /// ordinal and case-sensitive, and GetInt32 throws for 120.5 or 3000000000. GetBoolean
        /// throws InvalidOperationException for the string "true", and GetGuid throws
        /// FormatException for a string that is not a GUID.
        /// </summary>
        internal static LevelEntryResultCreationRequest DeserializeLevelEntryResultCreationRequest(JsonElement element)
        {
            Guid levelEntryId = default;
            int assessedBpm = default;
            bool isPracticeMode = default;
            Optional<double?> intonationScore = default;
            Optional<double?> rhythmScore = default;
            double overallScore = default;
            Optional<double?> qualityScore = default;
            Optional<Guid?> operationId = default;
            int playedSeconds = default;
            bool finishedSong = default;
            // Take {"assessedBpm": 120, "isPracticeMode": false, "intonationScore": null,
            // "overallScore": 87.5, "playedSeconds": 95, "finishedSong": true}. It sets
            // intonationScore to null through its null branch, and rhythmScore, qualityScore and
            // operationId stay default Optionals because their keys are absent. levelEntryId keeps
            // its default, and the rest are filled directly.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("levelEntryId"))
                {
                    levelEntryId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("assessedBpm"))
                {
                    // A quoted "120" is a string token, so GetInt32 throws
                    // InvalidOperationException instead of parsing it.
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
                    // Checked by ValueKind before GetDouble, which throws
                    // InvalidOperationException on a null value.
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
                    // Reached only for a non-null token; GetGuid needs a JSON string in GUID form.
                    operationId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("playedSeconds"))
                {
                    // Read as Int32, so fractional seconds such as 95.5 make GetInt32 throw rather
                    // than being rounded.
                    playedSeconds = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("finishedSong"))
                {
                    finishedSong = property.Value.GetBoolean();
                    continue;
                }
            }
            // Builds the model through the internal constructor so the nullable values read above
            // are kept; the public constructor would drop them.
            return new LevelEntryResultCreationRequest(levelEntryId, assessedBpm, isPracticeMode, Optional.ToNullable(intonationScore), Optional.ToNullable(rhythmScore), overallScore, Optional.ToNullable(qualityScore), Optional.ToNullable(operationId), playedSeconds, finishedSong);
        }

        internal class LevelEntryResultCreationRequestNewtonsoftConverter : Newtonsoft.Json.JsonConverter<LevelEntryResultCreationRequest>
        {
            public override void WriteJson(JsonWriter writer, LevelEntryResultCreationRequest model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null request is written as the JSON literal null; otherwise the model's own
                // Newtonsoft Write produces the object.
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            public override LevelEntryResultCreationRequest ReadJson(JsonReader reader, Type typeToConvert, LevelEntryResultCreationRequest existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null token yields a null request without calling JObject.Load.
                if (reader.TokenType == JsonToken.Null) return null;
                // JObject.Load needs the reader on an object, so an array or number here makes it
                // throw before any property is read.
                return LevelEntryResultCreationRequest.DeserializeLevelEntryResultCreationRequest(JObject.Load(reader));
            }
        }

        internal class LevelEntryResultCreationRequestConverter : System.Text.Json.Serialization.JsonConverter<LevelEntryResultCreationRequest>
        {
            public override void Write(System.Text.Json.Utf8JsonWriter writer, LevelEntryResultCreationRequest model, System.Text.Json.JsonSerializerOptions options)
            {
                // model reaches here non-null, since System.Text.Json handles a null
                // reference-type value itself unless HandleNull is overridden.
                Utf8JsonWriterExtensions.WriteObjectValue(writer, model);
            }

            public override LevelEntryResultCreationRequest Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue consumes one complete JSON value and leaves the reader after it. The
                // using disposes the document when Read returns, which is after the deserializer
                // has copied every value out of RootElement.
                using var document = JsonDocument.ParseValue(ref reader);
                return LevelEntryResultCreationRequest.DeserializeLevelEntryResultCreationRequest(document.RootElement);
            }
        }
    }
}
