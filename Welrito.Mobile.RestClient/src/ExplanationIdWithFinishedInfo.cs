/*
 * Declares ExplanationIdWithFinishedInfo with its two settable properties and attaches one
 * converter per JSON library, each a thin shim over the Write and Deserialize methods of the
 * companion partial. On the Newtonsoft path a null model is written as JSON null, and a JSON null
 * is read back as a null reference.
 */
#nullable disable

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [Newtonsoft.Json.JsonConverter(typeof(ExplanationIdWithFinishedInfoNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ExplanationIdWithFinishedInfoConverter))]
    public partial class ExplanationIdWithFinishedInfo
    {
        /// <summary> Initializes a new instance of <see cref="ExplanationIdWithFinishedInfo"/>. </summary>
        /// <param name="explanationId"> The explanationId. </param>
        /// <param name="explanationFinished"> The explanationFinished. </param>
        public ExplanationIdWithFinishedInfo(Guid explanationId, bool explanationFinished)
        {
            // No validation is done: Guid.Empty and false are accepted like any other values.
            ExplanationId = explanationId;
            ExplanationFinished = explanationFinished;
        }

        /// <summary> The explanationId. </summary>
        public Guid ExplanationId { get; set; }
        /// <summary> The explanationFinished. </summary>
        public bool ExplanationFinished { get; set; }

#nullable disable
        internal partial class ExplanationIdWithFinishedInfoNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ExplanationIdWithFinishedInfo>
        {
            /// <summary>
            /// Null is handled here because model.Write is an instance method and cannot be called
            /// on a null reference.
            /// </summary>
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, ExplanationIdWithFinishedInfo model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model is null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override ExplanationIdWithFinishedInfo ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, ExplanationIdWithFinishedInfo existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                    return null;
                // JObject.Load requires the reader to be on an object, so a JSON null in this
                // position is returned as null before it.
                return DeserializeExplanationIdWithFinishedInfo(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        internal partial class ExplanationIdWithFinishedInfoConverter : JsonConverter<ExplanationIdWithFinishedInfo>
        {
            /// <summary>
            /// Delegates to the WriteObjectValue extension rather than calling Write directly.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, ExplanationIdWithFinishedInfo model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override ExplanationIdWithFinishedInfo Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue copies exactly one JSON value from the reader into a document and
                // moves the reader past it; disposing the document after the model is built works
                // because the model keeps only a Guid and a bool, not the element.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeExplanationIdWithFinishedInfo(document.RootElement);
            }
        }
#nullable restore
    }
}
