/*
 * Models the scored result of a level entry: its own id, the id of the entry it belongs to, an
 * assessedBpm integer and an overall score, with optional intonation, rhythm and quality scores
 * and an optional accomplishment. It serializes with both Newtonsoft.Json and System.Text.Json.
 * Attributes on the class route each library to a nested converter. Those converters call the
 * explicit Utf8 writer, the public Newtonsoft writer or one of the two static readers. Writers and
 * readers share the same camelCase property names, and the readers match them in any order.
 */
#nullable restore

using System;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;
using System.Text.Json;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// Each attribute is read only by its own library, so both are needed for the two serialization
    /// paths to use these hand-written formats.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientLevelEntryResultConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(ClientLevelEntryResultNewtonsoftConverter))]
    public class ClientLevelEntryResult : INewtonsoftJsonSerializable, Azure.Core.IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ClientLevelEntryResult. </summary>
        public ClientLevelEntryResult(Guid levelEntryId, int assessedBpm, Guid id, double overallScore)
        {
            // The public constructor takes only the four values that are written every time. The
            // optional scores and the accomplishment stay null until set through their properties.
            LevelEntryId = levelEntryId;
            AssessedBpm = assessedBpm;
            Id = id;
            OverallScore = overallScore;
        }

        /// <summary> Initializes a new instance of ClientLevelEntryResult. </summary>
        internal ClientLevelEntryResult(Guid levelEntryId, int assessedBpm, Guid id, double? intonationScore, double? rhythmScore, double overallScore, double? qualityScore, ClientAccomplishment accomplishment)
        {
            // Used by both readers so the optional scores and the accomplishment can be filled
            // from a payload in one step.
            LevelEntryId = levelEntryId;
            AssessedBpm = assessedBpm;
            Id = id;
            IntonationScore = intonationScore;
            RhythmScore = rhythmScore;
            OverallScore = overallScore;
            QualityScore = qualityScore;
            Accomplishment = accomplishment;
        }

        public Guid LevelEntryId { get; set; }

        public int AssessedBpm { get; set; }

        public Guid Id { get; set; }

        /// <summary>
        /// These nullable scores may be absent, null or a number on the wire. OverallScore is the
        /// one score always written.
        /// </summary>
        public double? IntonationScore { get; set; }

        public double? RhythmScore { get; set; }

        public double OverallScore { get; set; }

        public double? QualityScore { get; set; }

        /// <summary>
        /// Neither constructor guards this reference, so null is a legal value and the writers
        /// handle it.
        /// </summary>
        public ClientAccomplishment Accomplishment { get; set; }

        /// <summary>
        /// Writes levelEntryId, assessedBpm, id and overallScore every time. Each nullable score
        /// and the accomplishment goes through the same two-step test: if Optional.IsDefined
        /// accepts it, a value is written under its name and a null is written as an explicit JSON
        /// null; otherwise the property is left out.
        /// </summary>
        void Azure.Core.IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("levelEntryId");
            writer.WriteStringValue(LevelEntryId);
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
            // overallScore sits between rhythmScore and qualityScore in the output. The readers do
            // not depend on this order, but keeping it the same in both writers keeps their
            // property order matching.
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
            if (Optional.IsDefined(Accomplishment))
            {
                if (Accomplishment != null)
                {
                    writer.WritePropertyName("accomplishment");
                    // The accomplishment's own layout comes from ClientAccomplishment through
                    // WriteObjectValue.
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
        /// Newtonsoft counterpart of the Utf8 writer above, with identical names, order and null
        /// handling. A change to one must be copied to the other.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("levelEntryId");
            writer.WriteStringValue(LevelEntryId);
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
        /// Loops over every property and matches on name: order is free, unknown names are ignored
        /// and a repeated name keeps its last value. A missing levelEntryId or id stays Guid.Empty,
        /// and a missing assessedBpm or overallScore stays 0. So {"overallScore": 87.5} alone gives
        /// a result with OverallScore 87.5, AssessedBpm 0 and both ids empty.
        /// </summary>
        internal static ClientLevelEntryResult DeserializeClientLevelEntryResult(Newtonsoft.Json.Linq.JToken element)
        {
            Guid levelEntryId = default;
            int assessedBpm = default;
            Guid id = default;
            Optional<double?> intonationScore = default;
            Optional<double?> rhythmScore = default;
            double overallScore = default;
            Optional<double?> qualityScore = default;
            Optional<ClientAccomplishment> accomplishment = default;
            foreach (var items in element.EnumerateObject())
            {
                if (items.NameEquals("levelEntryId"))
                {
                    levelEntryId = items.Item2.GetGuid();
                    continue;
                }
                if (items.NameEquals("assessedBpm"))
                {
                    assessedBpm = items.Item2.GetInt32();
                    continue;
                }
                if (items.NameEquals("id"))
                {
                    id = items.Item2.GetGuid();
                    continue;
                }
                if (items.NameEquals("intonationScore"))
                {
                    // The null test comes first so that a JSON null is recorded as null instead of
                    // being handed to GetDouble.
                    if (items.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        intonationScore = null;
                        continue;
                    }
                    intonationScore = items.Item2.GetDouble();
                    continue;
                }
                if (items.NameEquals("rhythmScore"))
                {
                    if (items.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        rhythmScore = null;
                        continue;
                    }
                    rhythmScore = items.Item2.GetDouble();
                    continue;
                }
                if (items.NameEquals("overallScore"))
                {
                    // Unlike the three optional scores, overallScore has no null test, so any
                    // value found here goes straight to GetDouble.
                    overallScore = items.Item2.GetDouble();
                    continue;
                }
                if (items.NameEquals("qualityScore"))
                {
                    if (items.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        qualityScore = null;
                        continue;
                    }
                    qualityScore = items.Item2.GetDouble();
                    continue;
                }
                // The nested accomplishment is parsed by ClientAccomplishment's own reader; only a
                // JSON null is handled here.
                if (items.NameEquals("accomplishment"))
                {
                    if (items.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        accomplishment = null;
                        continue;
                    }
                    accomplishment = ClientAccomplishment.DeserializeClientAccomplishment(items.Item2);
                    continue;
                }
            }
            // Arguments follow the internal constructor's order, where overallScore sits between
            // rhythmScore and qualityScore, so this positional list must change whenever that
            // signature does.
            return new ClientLevelEntryResult(levelEntryId, assessedBpm, id, Optional.ToNullable(intonationScore), Optional.ToNullable(rhythmScore), overallScore, Optional.ToNullable(qualityScore), accomplishment.Value);
        }
        /// <summary>
        /// Uses the same matching and defaults as the JToken reader, on a System.Text.Json element.
        /// GetGuid and GetInt32 throw for a non-GUID string or a number outside Int32, and
        /// GetDouble throws for a value that is not a JSON number.
        /// </summary>
        internal static ClientLevelEntryResult DeserializeClientLevelEntryResult(JsonElement element)
        {
            Guid levelEntryId = default;
            int assessedBpm = default;
            Guid id = default;
            Optional<double?> intonationScore = default;
            Optional<double?> rhythmScore = default;
            double overallScore = default;
            Optional<double?> qualityScore = default;
            Optional<ClientAccomplishment> accomplishment = default;
            foreach (var items in element.EnumerateObject())
            {
                if (items.NameEquals("levelEntryId"))
                {
                    levelEntryId = items.Value.GetGuid();
                    continue;
                }
                if (items.NameEquals("assessedBpm"))
                {
                    assessedBpm = items.Value.GetInt32();
                    continue;
                }
                if (items.NameEquals("id"))
                {
                    id = items.Value.GetGuid();
                    continue;
                }
                if (items.NameEquals("intonationScore"))
                {
                    if (items.Value.ValueKind == JsonValueKind.Null)
                    {
                        intonationScore = null;
                        continue;
                    }
                    intonationScore = items.Value.GetDouble();
                    continue;
                }
                if (items.NameEquals("rhythmScore"))
                {
                    if (items.Value.ValueKind == JsonValueKind.Null)
                    {
                        rhythmScore = null;
                        continue;
                    }
                    rhythmScore = items.Value.GetDouble();
                    continue;
                }
                if (items.NameEquals("overallScore"))
                {
                    overallScore = items.Value.GetDouble();
                    continue;
                }
                if (items.NameEquals("qualityScore"))
                {
                    if (items.Value.ValueKind == JsonValueKind.Null)
                    {
                        qualityScore = null;
                        continue;
                    }
                    qualityScore = items.Value.GetDouble();
                    continue;
                }
                if (items.NameEquals("accomplishment"))
                {
                    if (items.Value.ValueKind == JsonValueKind.Null)
                    {
                        accomplishment = null;
                        continue;
                    }
                    accomplishment = ClientAccomplishment.DeserializeClientAccomplishment(items.Value);
                    continue;
                }
            }
            return new ClientLevelEntryResult(levelEntryId, assessedBpm, id, Optional.ToNullable(intonationScore), Optional.ToNullable(rhythmScore), overallScore, Optional.ToNullable(qualityScore), accomplishment.Value);
        }
        internal class ClientLevelEntryResultNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ClientLevelEntryResult>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, ClientLevelEntryResult model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model becomes a JSON null; otherwise the public Newtonsoft writer does
                // the work.
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            /// <summary>
            /// existingValue and hasExistingValue are not used, so each call returns a fresh
            /// instance.
            /// </summary>
            public override ClientLevelEntryResult ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, ClientLevelEntryResult existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null) return null;
                // JObject.Load requires an object token, so a JSON null for this property is
                // returned as null before it.
                return ClientLevelEntryResult.DeserializeClientLevelEntryResult(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        internal class ClientLevelEntryResultConverter : System.Text.Json.Serialization.JsonConverter<ClientLevelEntryResult>
        {
            public override void Write(Utf8JsonWriter writer, ClientLevelEntryResult model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override ClientLevelEntryResult Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads one whole value and advances the reader past it. The using
                // disposes the document when Read returns, so the returned model must not keep any
                // JsonElement from it.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeClientLevelEntryResult(document.RootElement);
            }
        }
    }
}
