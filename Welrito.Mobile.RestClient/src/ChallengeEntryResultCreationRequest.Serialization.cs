/*
 * Converts ChallengeEntryResultCreationRequest to and from JSON under both Newtonsoft.Json and
 * System.Text.Json, with one write method and one parse method for each library. The two converter
 * classes named in the class attributes are the entry points. Each hands writing to its library's
 * Write method and reading to the matching DeserializeChallengeEntryResultCreationRequest
 * overload, which rebuilds the model through its internal ten-argument constructor. These pairs
 * are kept in step only by hand: both writers emit the same property names in the same order, and
 * both readers match the same names. A new property therefore has to be added to all four methods
 * and to the constructor.
 */
#nullable disable

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
using System;
using System.Text.Json;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [Newtonsoft.Json.JsonConverter(typeof(ChallengeEntryResultCreationRequestNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ChallengeEntryResultCreationRequestConverter))]
    public partial class ChallengeEntryResultCreationRequest : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Writes the Newtonsoft form. Required fields are written unconditionally, so a default
        /// value such as Guid.Empty, 0 or false goes out as it is. The four nullable fields first
        /// pass an Optional.IsDefined check and are left out when it fails.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("challengeEntryId");
            writer.WriteStringValue(ChallengeEntryId);
            writer.WritePropertyName("assessedBpm");
            writer.WriteNumberValue(AssessedBpm);
            writer.WritePropertyName("isPracticeMode");
            writer.WriteBooleanValue(IsPracticeMode);
            // A set score is written as a number, and the else branch writes "intonationScore":
            // null rather than dropping the property. The rhythm, quality and operation id blocks
            // below follow the same pattern.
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
            // overallScore is a plain double, so it is always written, even though it sits between
            // the optional scores.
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
                    writer.WriteStringValue(OperationId.Value);
                }
                else
                {
                    writer.WriteNull("operationId");
                }
            }
            // playedSeconds and finishedSong close the property list, and WriteEndObject has to
            // come last to balance the WriteStartObject at the top.
            writer.WritePropertyName("playedSeconds");
            writer.WriteNumberValue(PlayedSeconds);
            writer.WritePropertyName("finishedSong");
            writer.WriteBooleanValue(FinishedSong);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Parses a Newtonsoft token by walking its properties once and matching each name exactly.
        /// Unmatched names are skipped, and a repeated name overwrites the earlier value because
        /// the last assignment wins. Fields that are absent keep their defaults:
        /// {"assessedBpm":120,"overallScore":87.5} gives ChallengeEntryId Guid.Empty, AssessedBpm
        /// 120, IsPracticeMode false, OverallScore 87.5, PlayedSeconds 0 and FinishedSong false.
        /// </summary>
        internal static ChallengeEntryResultCreationRequest DeserializeChallengeEntryResultCreationRequest(JToken element)
        {
            Guid challengeEntryId = default;
            int assessedBpm = default;
            bool isPracticeMode = default;
            // The four nullable fields are held in Optional wrappers while parsing and are turned
            // into double? or Guid? by Optional.ToNullable when the model is built.
            Optional<double?> intonationScore = default;
            Optional<double?> rhythmScore = default;
            double overallScore = default;
            Optional<double?> qualityScore = default;
            Optional<Guid?> operationId = default;
            int playedSeconds = default;
            bool finishedSong = default;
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
                if (property.NameEquals("isPracticeMode"))
                {
                    isPracticeMode = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("intonationScore"))
                {
                    // Only the nullable fields check for a JSON null token. A null on a required
                    // field such as assessedBpm or overallScore goes straight to GetInt32 or
                    // GetDouble.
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
            // Uses the internal constructor because only it takes all ten values, including the
            // nullable scores and operation id; the public constructor has no parameters for them.
            return new ChallengeEntryResultCreationRequest(challengeEntryId, assessedBpm, isPracticeMode, Optional.ToNullable(intonationScore), Optional.ToNullable(rhythmScore), overallScore, Optional.ToNullable(qualityScore), Optional.ToNullable(operationId), playedSeconds, finishedSong);
        }

        /// <summary>
        /// Writes the System.Text.Json form and is reached through
        /// ChallengeEntryResultCreationRequestConverter. Its property names, order and null
        /// handling match the Newtonsoft Write above, so both libraries produce the same JSON for
        /// one instance.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("challengeEntryId");
            // Utf8JsonWriter.WriteStringValue(Guid) writes the id as a JSON string in the standard
            // hyphenated form.
            writer.WriteStringValue(ChallengeEntryId);
            writer.WritePropertyName("assessedBpm");
            writer.WriteNumberValue(AssessedBpm);
            writer.WritePropertyName("isPracticeMode");
            writer.WriteBooleanValue(IsPracticeMode);
            if (Optional.IsDefined(IntonationScore))
            {
                if (IntonationScore != null)
                {
                    writer.WritePropertyName("intonationScore");
                    writer.WriteNumberValue(IntonationScore.Value);
                }
                else
                {
                    // WriteNull(string) writes the property name and a null value in a single
                    // call, so no WritePropertyName comes before it.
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
        /// Parses a System.Text.Json element with the same exact name matching, defaults and
        /// last-wins rule as the JToken overload. EnumerateObject throws InvalidOperationException
        /// when the element is not an object. GetGuid, GetInt32, GetDouble and GetBoolean throw
        /// when a value has the wrong kind or format, for example a string that is not a Guid for
        /// challengeEntryId.
        /// </summary>
        internal static ChallengeEntryResultCreationRequest DeserializeChallengeEntryResultCreationRequest(JsonElement element)
        {
            Guid challengeEntryId = default;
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
                if (property.NameEquals("challengeEntryId"))
                {
                    challengeEntryId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("assessedBpm"))
                {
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
                    // The Null check must come before GetDouble, which throws on an element whose
                    // ValueKind is Null.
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
                    // GetGuid accepts only a string in a Guid format; any other string throws
                    // FormatException.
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
            return new ChallengeEntryResultCreationRequest(challengeEntryId, assessedBpm, isPracticeMode, Optional.ToNullable(intonationScore), Optional.ToNullable(rhythmScore), overallScore, Optional.ToNullable(qualityScore), Optional.ToNullable(operationId), playedSeconds, finishedSong);
        }

        /// <summary>
        /// Newtonsoft converter named in the class attribute. It ignores existingValue and
        /// hasExistingValue, so every read builds a new instance.
        /// </summary>
        internal class ChallengeEntryResultCreationRequestNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ChallengeEntryResultCreationRequest>
        {
            public override void WriteJson(JsonWriter writer, ChallengeEntryResultCreationRequest model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    // A null model is written as a JSON null token instead of calling Write on it.
                    writer.WriteNull();
                }
                else
                {
                    model.Write(writer);
                }
            }

            public override ChallengeEntryResultCreationRequest ReadJson(JsonReader reader, Type typeToConvert, ChallengeEntryResultCreationRequest existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null token returns null before JObject.Load is reached.
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                // JObject.Load expects the reader to be on an object. An array here is not turned
                // into a model.
                var document = JObject.Load(reader);
                return ChallengeEntryResultCreationRequest.DeserializeChallengeEntryResultCreationRequest(document);
            }
        }

        /// <summary>
        /// System.Text.Json converter named in the class attribute. Reading parses the current
        /// value into a JsonDocument and passes its root element to the JsonElement overload.
        /// </summary>
        internal class ChallengeEntryResultCreationRequestConverter : System.Text.Json.Serialization.JsonConverter<ChallengeEntryResultCreationRequest>
        {
            public override void Write(Utf8JsonWriter writer, ChallengeEntryResultCreationRequest model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override ChallengeEntryResultCreationRequest Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes one complete JSON value and moves the reader past it. The
                // document is disposed only when Read returns, after the model is built, because
                // its JsonElement values read from the document's pooled buffers.
                using var document = JsonDocument.ParseValue(ref reader);
                return ChallengeEntryResultCreationRequest.DeserializeChallengeEntryResultCreationRequest(document.RootElement);
            }
        }
    }
}
