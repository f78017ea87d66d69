#nullable disable

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [Newtonsoft.Json.JsonConverter(typeof(ExerciseResultCreationRequestNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ExerciseResultCreationRequestConverter))]
    public partial class ExerciseResultCreationRequest
    {
        /// <summary> Initializes a new instance of <see cref="ExerciseResultCreationRequest"/>. </summary>
        /// <param name="exerciseId"> The exerciseId. </param>
        /// <param name="assessedBpm"> The assessedBpm. </param>
        /// <param name="isPracticeMode"> The isPracticeMode. </param>
        /// <param name="overallScore"> The overallScore. </param>
        /// <param name="playedSeconds"> The playedSeconds. </param>
        /// <param name="finishedSong"> The finishedSong. </param>
        public ExerciseResultCreationRequest(Guid exerciseId, int assessedBpm, bool isPracticeMode, double overallScore, int playedSeconds, bool finishedSong)
        {
            // The public constructor leaves the four optional values null, so a request built this
            // way writes none of those properties.
            ExerciseId = exerciseId;
            AssessedBpm = assessedBpm;
            IsPracticeMode = isPracticeMode;
            OverallScore = overallScore;
            PlayedSeconds = playedSeconds;
            FinishedSong = finishedSong;
        }

        /// <summary> Initializes a new instance of <see cref="ExerciseResultCreationRequest"/>. </summary>
        /// <param name="exerciseId"> The exerciseId. </param>
        /// <param name="assessedBpm"> The assessedBpm. </param>
        /// <param name="isPracticeMode"> The isPracticeMode. </param>
        /// <param name="intonationScore"> The intonationScore. </param>
        /// <param name="rhythmScore"> The rhythmScore. </param>
        /// <param name="overallScore"> The overallScore. </param>
        /// <param name="qualityScore"> The qualityScore. </param>
        /// <param name="operationId"> The operationId. </param>
        /// <param name="playedSeconds"> The playedSeconds. </param>
        /// <param name="finishedSong"> The finishedSong. </param>
        internal ExerciseResultCreationRequest(Guid exerciseId, int assessedBpm, bool isPracticeMode, double? intonationScore, double? rhythmScore, double overallScore, double? qualityScore, Guid? operationId, int playedSeconds, bool finishedSong)
        {
            // Used by deserialization so that optional scores and the operation id can be restored
            // as null when absent or sent as null.
            ExerciseId = exerciseId;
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

        /// <summary> The exerciseId. </summary>
        public Guid ExerciseId { get; set; }
        /// <summary> The assessedBpm. </summary>
        public int AssessedBpm { get; set; }
        /// <summary> The isPracticeMode. </summary>
        public bool IsPracticeMode { get; set; }
        /// <summary> The intonationScore. </summary>
        public double? IntonationScore { get; set; }
        /// <summary> The rhythmScore. </summary>
        public double? RhythmScore { get; set; }
        /// <summary> The overallScore. </summary>
        public double OverallScore { get; set; }
        /// <summary> The qualityScore. </summary>
        public double? QualityScore { get; set; }
        /// <summary> The operationId. </summary>
        public Guid? OperationId { get; set; }
        /// <summary> The playedSeconds. </summary>
        public int PlayedSeconds { get; set; }
        /// <summary> The finishedSong. </summary>
        public bool FinishedSong { get; set; }

#nullable disable
        internal partial class ExerciseResultCreationRequestNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ExerciseResultCreationRequest>
        {
            /// <summary>
            /// A null model is written as a JSON null literal rather than as an empty object.
            /// </summary>
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, ExerciseResultCreationRequest model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model is null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override ExerciseResultCreationRequest ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, ExerciseResultCreationRequest existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                    return null;
                // The whole object is loaded into a token tree first, so the reader must be
                // positioned on an object; any other token fails in JObject.Load.
                return DeserializeExerciseResultCreationRequest(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        internal partial class ExerciseResultCreationRequestConverter : JsonConverter<ExerciseResultCreationRequest>
        {
            public override void Write(Utf8JsonWriter writer, ExerciseResultCreationRequest model, JsonSerializerOptions options)
            {
                // Delegates to the model's own IUtf8JsonSerializable writer so both serializers
                // emit the same property names and order.
                writer.WriteObjectValue(model);
            }
            public override ExerciseResultCreationRequest Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // The parsed document is disposed when the method returns;
                // DeserializeExerciseResultCreationRequest copies every value out first, so
                // nothing refers back into its pooled memory.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeExerciseResultCreationRequest(document.RootElement);
            }
        }
#nullable restore
    }
}
