/*
 * Maps an ExerciseResultCreationRequest to and from JSON along two parallel paths, one on
 * System.Text.Json and one on Newtonsoft.Json, which write and read the same ten camelCase
 * property names, so both libraries see one wire shape. The nested converters in the companion
 * partial call the Newtonsoft Write method and both Deserialize overloads, and the
 * System.Text.Json converter passes its JsonDocument root to the JsonElement overload. Neither
 * side checks ranges: scores, BPM and seconds pass through unchanged. A field added to the model
 * has to be added to all four methods, or the two libraries will disagree on it.
 */
#nullable disable

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class ExerciseResultCreationRequest : Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Writes properties in a fixed order, with the required ones written unconditionally, so
        /// an all-default instance still emits exerciseId, assessedBpm, isPracticeMode,
        /// overallScore, playedSeconds and finishedSong as a zero GUID, 0 and false.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("exerciseId"u8);
            // Utf8JsonWriter writes a Guid as a string in the hyphenated 8-4-4-4-12 form, which
            // GetGuid on the read side accepts.
            writer.WriteStringValue(ExerciseId);
            writer.WritePropertyName("assessedBpm"u8);
            writer.WriteNumberValue(AssessedBpm);
            writer.WritePropertyName("isPracticeMode"u8);
            writer.WriteBooleanValue(IsPracticeMode);
            // Each of the four nullable fields goes through this same two-level test: the property
            // is emitted only when Optional.IsDefined accepts the value, and it then carries
            // either the number or an explicit JSON null.
            if (Optional.IsDefined(IntonationScore))
            {
                if (IntonationScore != null)
                {
                    writer.WritePropertyName("intonationScore"u8);
                    writer.WriteNumberValue(IntonationScore.Value);
                }
                else
                {
                    // Takes the name as a string rather than a UTF-8 literal, but the property
                    // name written is the same.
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
            // overallScore is a plain double, so it is always written, even as 0.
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
            // operationId follows the same pattern as the scores and writes the GUID held in the
            // nullable when one is present.
            if (Optional.IsDefined(OperationId))
            {
                if (OperationId != null)
                {
                    writer.WritePropertyName("operationId"u8);
                    writer.WriteStringValue(OperationId.Value);
                }
                else
                {
                    writer.WriteNull("operationId");
                }
            }
            // playedSeconds and finishedSong close the object and are always written.
            writer.WritePropertyName("playedSeconds"u8);
            writer.WriteNumberValue(PlayedSeconds);
            writer.WritePropertyName("finishedSong"u8);
            writer.WriteBooleanValue(FinishedSong);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Mirrors the System.Text.Json writer field for field and in the same order, so edit the
        /// two together; the Newtonsoft converter in the companion partial sends every non-null
        /// model here.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("exerciseId");
            // Values are written through the project's compatibility helpers, so the formatting of
            // GUIDs and numbers on this path depends on those helpers rather than on Newtonsoft
            // defaults.
            global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteStringValue(writer, this.ExerciseId);
            writer.WritePropertyName("assessedBpm");
            global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteNumberValue(writer, this.AssessedBpm);
            writer.WritePropertyName("isPracticeMode");
            global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteBooleanValue(writer, this.IsPracticeMode);
            if (global::Azure.Core.Optional.IsDefined(this.IntonationScore))
            {
                if (this.IntonationScore != null)
                {
                    writer.WritePropertyName("intonationScore");
                    global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteNumberValue(writer, this.IntonationScore.Value);
                }
                else
                {
                    global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteNull(writer, "intonationScore");
                }
            }
            if (global::Azure.Core.Optional.IsDefined(this.RhythmScore))
            {
                if (this.RhythmScore != null)
                {
                    writer.WritePropertyName("rhythmScore");
                    global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteNumberValue(writer, this.RhythmScore.Value);
                }
                else
                {
                    global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteNull(writer, "rhythmScore");
                }
            }
            writer.WritePropertyName("overallScore");
            global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteNumberValue(writer, this.OverallScore);
            if (global::Azure.Core.Optional.IsDefined(this.QualityScore))
            {
                if (this.QualityScore != null)
                {
                    writer.WritePropertyName("qualityScore");
                    global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteNumberValue(writer, this.QualityScore.Value);
                }
                else
                {
                    global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteNull(writer, "qualityScore");
                }
            }
            if (global::Azure.Core.Optional.IsDefined(this.OperationId))
            {
                if (this.OperationId != null)
                {
                    writer.WritePropertyName("operationId");
                    global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteStringValue(writer, this.OperationId.Value);
                }
                else
                {
                    global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteNull(writer, "operationId");
                }
            }
            writer.WritePropertyName("playedSeconds");
            global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteNumberValue(writer, this.PlayedSeconds);
            writer.WritePropertyName("finishedSong");
            global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.WriteBooleanValue(writer, this.FinishedSong);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads one JSON object property by property: names are matched case-sensitively against
        /// the UTF-8 literals, unknown properties are skipped, and a repeated name keeps its last
        /// value.
        /// </summary>
        internal static ExerciseResultCreationRequest DeserializeExerciseResultCreationRequest(JsonElement element)
        {
            // Locals start at their defaults, so a missing required field does not fail; it yields
            // Guid.Empty, 0 or false in the built model.
            Guid exerciseId = default;
            int assessedBpm = default;
            bool isPracticeMode = default;
            // The nullable fields are held in Optional so the code can tell a property absent from
            // the JSON apart from one present as null, before Optional.ToNullable converts them
            // for the constructor.
            Optional<double?> intonationScore = default;
            Optional<double?> rhythmScore = default;
            double overallScore = default;
            Optional<double?> qualityScore = default;
            Optional<Guid?> operationId = default;
            int playedSeconds = default;
            bool finishedSong = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("exerciseId"u8))
                {
                    // GetGuid throws FormatException if the string is not a GUID and
                    // InvalidOperationException if the value is not a string, and either aborts
                    // the whole read.
                    exerciseId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("assessedBpm"u8))
                {
                    // GetInt32 throws for a value that is not a JSON number or does not fit an
                    // int, such as 120.5 or 3000000000.
                    assessedBpm = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("isPracticeMode"u8))
                {
                    isPracticeMode = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("intonationScore"u8))
                {
                    // The explicit null is checked first because GetDouble throws on a Null kind;
                    // "intonationScore": null sets the Optional to null and skips the GetDouble
                    // call.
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
                    // Unlike the scores around it, overallScore has no null check, so a JSON null
                    // here makes GetDouble throw.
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
                if (property.NameEquals("operationId"u8))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        operationId = null;
                        continue;
                    }
                    // Handles null the same way as the scores, but parses the value as a GUID.
                    operationId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("playedSeconds"u8))
                {
                    playedSeconds = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("finishedSong"u8))
                {
                    finishedSong = property.Value.GetBoolean();
                    continue;
                }
            }
            // Worked example: {"exerciseId": a GUID string, "assessedBpm": 120, "rhythmScore":
            // null, "overallScore": 0.8} yields AssessedBpm 120, RhythmScore null, OverallScore
            // 0.8, IsPracticeMode false, PlayedSeconds 0 and FinishedSong false, built through the
            // internal constructor that takes every field.
            return new ExerciseResultCreationRequest(exerciseId, assessedBpm, isPracticeMode, Optional.ToNullable(intonationScore), Optional.ToNullable(rhythmScore), overallScore, Optional.ToNullable(qualityScore), Optional.ToNullable(operationId), playedSeconds, finishedSong);
        }

        /// <summary>
        /// Runs the same algorithm over a Newtonsoft token tree, fed by JObject.Load in the
        /// Newtonsoft converter; property enumeration, name matching and value conversion come from
        /// the compatibility helpers, so their handling of case, duplicates and bad values decides
        /// this path's behavior.
        /// </summary>
        internal static ExerciseResultCreationRequest DeserializeExerciseResultCreationRequest(Newtonsoft.Json.Linq.JToken element)
        {
            Guid exerciseId = default;
            int assessedBpm = default;
            bool isPracticeMode = default;
            Optional<double?> intonationScore = default;
            Optional<double?> rhythmScore = default;
            double overallScore = default;
            Optional<double?> qualityScore = default;
            Optional<Guid?> operationId = default;
            int playedSeconds = default;
            bool finishedSong = default;
            foreach (var property in global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.EnumerateObject(element))
            {
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "exerciseId"))
                {
                    // Item2 of each enumerated pair is the value token, and its Type is what the
                    // null checks below inspect.
                    exerciseId = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetGuid(property.Item2);
                    continue;
                }
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "assessedBpm"))
                {
                    assessedBpm = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetInt32(property.Item2);
                    continue;
                }
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "isPracticeMode"))
                {
                    isPracticeMode = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetBoolean(property.Item2);
                    continue;
                }
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "intonationScore"))
                {
                    // JTokenType.Null does the job of JsonValueKind.Null on the other path and
                    // keeps explicit nulls out of the numeric conversion.
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        intonationScore = null;
                        continue;
                    }
                    intonationScore = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetDouble(property.Item2);
                    continue;
                }
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "rhythmScore"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        rhythmScore = null;
                        continue;
                    }
                    rhythmScore = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetDouble(property.Item2);
                    continue;
                }
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "overallScore"))
                {
                    // As on the System.Text.Json path, overallScore is converted without a null
                    // check.
                    overallScore = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetDouble(property.Item2);
                    continue;
                }
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "qualityScore"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        qualityScore = null;
                        continue;
                    }
                    qualityScore = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetDouble(property.Item2);
                    continue;
                }
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "operationId"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        operationId = null;
                        continue;
                    }
                    operationId = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetGuid(property.Item2);
                    continue;
                }
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "playedSeconds"))
                {
                    playedSeconds = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetInt32(property.Item2);
                    continue;
                }
                if (global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.NameEquals(property, "finishedSong"))
                {
                    finishedSong = global::Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions.GetBoolean(property.Item2);
                    continue;
                }
            }
            // Passes the locals to the same internal constructor, in the same order as the
            // JsonElement overload does.
            return new ExerciseResultCreationRequest(exerciseId, assessedBpm, isPracticeMode, Optional.ToNullable(intonationScore), Optional.ToNullable(rhythmScore), overallScore, Optional.ToNullable(qualityScore), Optional.ToNullable(operationId), playedSeconds, finishedSong);
        }
    }
}
