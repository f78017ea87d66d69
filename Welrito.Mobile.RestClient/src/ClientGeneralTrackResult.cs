/*
 * Holds one scored track result (two Guids, an int BPM, a required overall score, and optional
 * intonation, rhythm and quality scores plus an accomplishment) and converts it to and from JSON
 * for both Newtonsoft.Json and System.Text.Json. The two attributes send each library to a nested
 * converter. The Newtonsoft converter calls the public Write and the JToken deserializer. The
 * System.Text.Json converter hands the model to WriteObjectValue and parses into a JsonDocument
 * before calling the JsonElement deserializer. Both deserializers walk the object's properties,
 * keep the last value seen for each known name, skip unknown names and build the instance through
 * the internal full constructor. The two writers and the two readers are kept in step by hand, so
 * a new field must be added to all four.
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
    /// <summary> A ClientGeneralTrackResult. </summary>
    [global::Newtonsoft.Json.JsonConverter(typeof(ClientGeneralTrackResult.ClientGeneralTrackResultNewtonsoftConverter))]
    [global::System.Text.Json.Serialization.JsonConverter(typeof(ClientGeneralTrackResult.ClientGeneralTrackResultConverter))]
    public class ClientGeneralTrackResult : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ClientGeneralTrackResult. </summary>
        /// <param name="generalTrackId"> The generalTrackId. </param>
        /// <param name="assessedBpm"> The assessedBpm. </param>
        /// <param name="id"> The id. </param>
        /// <param name="overallScore"> The overallScore. </param>
        public ClientGeneralTrackResult(Guid generalTrackId, int assessedBpm, Guid id, double overallScore)
        {
            // Only the four non-nullable values are taken here; the three nullable scores and
            // Accomplishment start as null and must be set through their properties afterwards.
            GeneralTrackId = generalTrackId;
            AssessedBpm = assessedBpm;
            Id = id;
            OverallScore = overallScore;
        }

        /// <summary> Initializes a new instance of ClientGeneralTrackResult. </summary>
        /// <param name="generalTrackId"> The generalTrackId. </param>
        /// <param name="assessedBpm"> The assessedBpm. </param>
        /// <param name="id"> The id. </param>
        /// <param name="intonationScore"> The intonationScore. </param>
        /// <param name="rhythmScore"> The rhythmScore. </param>
        /// <param name="overallScore"> The overallScore. </param>
        /// <param name="qualityScore"> The qualityScore. </param>
        /// <param name="accomplishment"> The accomplishment. </param>
        internal ClientGeneralTrackResult(Guid generalTrackId, int assessedBpm, Guid id, double? intonationScore, double? rhythmScore, double overallScore, double? qualityScore, ClientAccomplishment accomplishment)
        {
            // Called by both deserializers with every field they collected, including the defaults
            // left for properties that never appeared in the JSON.
            GeneralTrackId = generalTrackId;
            AssessedBpm = assessedBpm;
            Id = id;
            IntonationScore = intonationScore;
            RhythmScore = rhythmScore;
            OverallScore = overallScore;
            QualityScore = qualityScore;
            Accomplishment = accomplishment;
        }

        /// <summary> The generalTrackId. </summary>
        public Guid GeneralTrackId { get; set; }
        /// <summary> The assessedBpm. </summary>
        public int AssessedBpm { get; set; }
        /// <summary> The id. </summary>
        public Guid Id { get; set; }
        /// <summary> The intonationScore. </summary>
        public double? IntonationScore { get; set; }
        /// <summary> The rhythmScore. </summary>
        public double? RhythmScore { get; set; }
        /// <summary> The overallScore. </summary>
        public double OverallScore { get; set; }
        /// <summary> The qualityScore. </summary>
        public double? QualityScore { get; set; }
        /// <summary> The accomplishment. </summary>
        public ClientAccomplishment Accomplishment { get; set; }

        /// <summary>
        /// Newtonsoft-side writer, reached from
        /// ClientGeneralTrackResultNewtonsoftConverter.WriteJson. Its property names, order and
        /// null handling mirror IUtf8JsonSerializable.Write, so an edit to one must be repeated in
        /// the other to keep both libraries' output identical.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("generalTrackId");
            // Guids go out as JSON strings, which is the form the readers' GetGuid calls expect
            // when the value comes back.
            writer.WriteStringValue(GeneralTrackId);
            writer.WritePropertyName("assessedBpm");
            writer.WriteNumberValue(AssessedBpm);
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            // The three nullable scores and Accomplishment are emitted only when
            // Optional.IsDefined accepts them; inside, the null branch writes an explicit JSON
            // null for that name rather than omitting it.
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
            // overallScore is a plain double and is written unconditionally by both writers, e.g.
            // 87.5 becomes "overallScore": 87.5.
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
            // Accomplishment is written as one nested value through WriteObjectValue rather than
            // field by field here.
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
        /// Newtonsoft-side reader, used by ReadJson after JObject.Load. Locals start at default, so
        /// a property absent from the JSON does not fail but leaves a default Guid, 0 or 0.0; an
        /// object holding only "overallScore": 3 yields AssessedBpm 0 and both ids at their
        /// default.
        /// </summary>
        internal static ClientGeneralTrackResult DeserializeClientGeneralTrackResult(JToken element)
        {
            Guid generalTrackId = default;
            int assessedBpm = default;
            Guid id = default;
            // The nullable scores and Accomplishment are held in Optional wrappers and unwrapped
            // at construction through Optional.ToNullable and .Value.
            Optional<double?> intonationScore = default;
            Optional<double?> rhythmScore = default;
            double overallScore = default;
            Optional<double?> qualityScore = default;
            Optional<ClientAccomplishment> accomplishment = default;
            // Names are tested one after another; a name that appears twice keeps its last value,
            // and a name matching none of the tests is skipped.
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
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("intonationScore"))
                {
                    // An explicit JSON null is stored as null here, so GetDouble is reached only
                    // for non-null tokens.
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
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        accomplishment = null;
                        continue;
                    }
                    // The nested object is parsed by ClientAccomplishment's own JToken
                    // deserializer.
                    accomplishment = ClientAccomplishment.DeserializeClientAccomplishment(property.Item2);
                    continue;
                }
            }
            // The Optional wrappers are unwrapped here so the internal constructor receives plain
            // double? values and a plain ClientAccomplishment.
            return new ClientGeneralTrackResult(generalTrackId, assessedBpm, id, Optional.ToNullable(intonationScore), Optional.ToNullable(rhythmScore), overallScore, Optional.ToNullable(qualityScore), accomplishment.Value);
        }

        /// <summary>
        /// Newtonsoft converter named by the class attribute; it writes JSON null for a null model
        /// itself and otherwise defers to the public Write.
        /// </summary>
        internal class ClientGeneralTrackResultNewtonsoftConverter : JsonConverter<ClientGeneralTrackResult>
        {
            public override void WriteJson(global::Newtonsoft.Json.JsonWriter writer, ClientGeneralTrackResult model, global::Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override ClientGeneralTrackResult ReadJson(global::Newtonsoft.Json.JsonReader reader, Type typeToConvert, ClientGeneralTrackResult existingValue, bool hasExistingValue, global::Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null maps back to a null model; any other token is loaded into a JObject,
                // and Newtonsoft throws there unless the reader is positioned at the start of an
                // object.
                if (reader.TokenType == global::Newtonsoft.Json.JsonToken.Null)
                    return null;
                return DeserializeClientGeneralTrackResult(global::Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }
        /// <summary>
        /// System.Text.Json converter named by the class attribute. By default System.Text.Json
        /// deals with null values itself and calls neither Read nor Write for them, which is why
        /// neither method checks for null.
        /// </summary>
        internal class ClientGeneralTrackResultConverter : global::System.Text.Json.Serialization.JsonConverter<ClientGeneralTrackResult>
        {
            public override void Write(global::System.Text.Json.Utf8JsonWriter writer, ClientGeneralTrackResult model, global::System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override ClientGeneralTrackResult Read(ref global::System.Text.Json.Utf8JsonReader reader, Type typeToConvert, global::System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue consumes exactly one JSON value and leaves the reader after it, as a
                // converter must. The document is disposed on return, after the deserializer has
                // already read every field into the new instance.
                using var document = global::System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeClientGeneralTrackResult(document.RootElement);
            }
        }

        /// <summary>
        /// System.Text.Json writer, implemented explicitly so it is reached only through
        /// IUtf8JsonSerializable; keep it aligned with the public Newtonsoft Write above.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("generalTrackId");
            writer.WriteStringValue(GeneralTrackId);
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
        /// System.Text.Json reader, called by ClientGeneralTrackResultConverter.Read and by
        /// ClientGeneralTrackResultClientResultCreationResponse for its nested result. It follows
        /// the same rules as the JToken overload: absent names leave defaults, a duplicate keeps
        /// its last value, and unknown names are skipped.
        /// </summary>
        internal static ClientGeneralTrackResult DeserializeClientGeneralTrackResult(JsonElement element)
        {
            Guid generalTrackId = default;
            int assessedBpm = default;
            Guid id = default;
            Optional<double?> intonationScore = default;
            Optional<double?> rhythmScore = default;
            double overallScore = default;
            Optional<double?> qualityScore = default;
            Optional<ClientAccomplishment> accomplishment = default;
            foreach (var property in element.EnumerateObject())
            {
                // JsonProperty.NameEquals compares exactly and case-sensitively, so
                // "GeneralTrackId" would not match and the field would keep its default.
                if (property.NameEquals("generalTrackId"))
                {
                    // GetGuid throws unless the value is a JSON string in a Guid format it
                    // accepts.
                    generalTrackId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("assessedBpm"))
                {
                    // GetInt32 throws FormatException when the number is not a whole value within
                    // int range, e.g. 120.5 or 3000000000.
                    assessedBpm = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("id"))
                {
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("intonationScore"))
                {
                    // ValueKind is tested first because GetDouble throws on a JSON null.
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
                    // This property has no null test, so a JSON null for overallScore makes
                    // GetDouble throw InvalidOperationException instead of leaving 0.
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
                if (property.NameEquals("accomplishment"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        accomplishment = null;
                        continue;
                    }
                    // ClientAccomplishment supplies the JsonElement reader for the nested object.
                    accomplishment = ClientAccomplishment.DeserializeClientAccomplishment(property.Value);
                    continue;
                }
            }
            return new ClientGeneralTrackResult(generalTrackId, assessedBpm, id, Optional.ToNullable(intonationScore), Optional.ToNullable(rhythmScore), overallScore, Optional.ToNullable(qualityScore), accomplishment.Value);
        }
    }
}
