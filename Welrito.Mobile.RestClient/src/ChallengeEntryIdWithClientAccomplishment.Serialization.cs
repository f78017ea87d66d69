/*
 * Serializes a challenge entry id together with an optional nested ClientAccomplishment and a
 * personal high score, in parallel for System.Text.Json and Newtonsoft. Both Write methods always
 * write challengeEntryId and personalHighscore. They write the accomplishment only when
 * Optional.IsDefined accepts it, passing the nested object to WriteObjectValue. The converters
 * load the full object and call the matching DeserializeChallengeEntryIdWithClientAccomplishment
 * overload.
 */
using System;
using System.Text.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [JsonConverter(typeof(ChallengeEntryIdWithClientAccomplishmentNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ChallengeEntryIdWithClientAccomplishmentConverter))]
    public partial class ChallengeEntryIdWithClientAccomplishment: INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Properties are written in the order id, accomplishment, high score. The readers here
        /// collect values by name, so the order matters only to consumers that compare raw text.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("challengeEntryId");
            // Utf8JsonWriter writes a Guid in its hyphenated 36-character form.
            writer.WriteStringValue(ChallengeEntryId);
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
            writer.WritePropertyName("personalHighscore");
            // Utf8JsonWriter throws ArgumentException for NaN or infinite doubles, so
            // PersonalHighscore must be finite to serialize.
            writer.WriteNumberValue(PersonalHighscore);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Newtonsoft counterpart with the same names and order; keep both methods in step when
        /// adding a property.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("challengeEntryId");
            writer.WriteStringValue(ChallengeEntryId);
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
            writer.WritePropertyName("personalHighscore");
            writer.WriteNumberValue(PersonalHighscore);
            writer.WriteEndObject();
        }

        internal class ChallengeEntryIdWithClientAccomplishmentNewtonsoftConverter : JsonConverter<ChallengeEntryIdWithClientAccomplishment>
        {
            /// <summary>
            /// A null model is written as a JSON null token, so the read side returns null for it.
            /// </summary>
            public override void WriteJson(JsonWriter writer, ChallengeEntryIdWithClientAccomplishment model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                ((INewtonsoftJsonSerializable)model).Write(writer);
            }
            public override ChallengeEntryIdWithClientAccomplishment ReadJson(JsonReader reader, Type typeToConvert, ChallengeEntryIdWithClientAccomplishment existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A null token gives a null model; otherwise needs an object token at the reader,
                // and other tokens make JObject.Load throw.
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                var json = JObject.Load(reader);
                return DeserializeChallengeEntryIdWithClientAccomplishment(json);
            }
        }
        internal class ChallengeEntryIdWithClientAccomplishmentConverter : System.Text.Json.Serialization.JsonConverter<ChallengeEntryIdWithClientAccomplishment>
        {
            public override void Write(Utf8JsonWriter writer, ChallengeEntryIdWithClientAccomplishment model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            /// <summary>
            /// ParseValue takes one complete value and moves the reader past it. The document is
            /// disposed when Read returns, so anything built from its elements has to hold copies
            /// rather than the elements themselves.
            /// </summary>
            public override ChallengeEntryIdWithClientAccomplishment Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeChallengeEntryIdWithClientAccomplishment(document.RootElement);
            }
        }
    }
}
