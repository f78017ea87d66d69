/*
 * Serializes a challenge entry's rank info, made of an id, an optional rank and a participant
 * count, in parallel for System.Text.Json and Newtonsoft. Both Write methods always write
 * challengeEntryId and numberOfParticipants. They write rankInEntry only when Optional.IsDefined
 * accepts it, as a number or an explicit null. The converters load the full object and call the
 * matching DeserializeChallengeEntryRankInfo overload.
 */
using System;
using System.Text.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [JsonConverter(typeof(ChallengeEntryRankInfoNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ChallengeEntryRankInfoConverter))]
    public partial class ChallengeEntryRankInfo: INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Field names here and in the Newtonsoft Write must match the deserializer's names
        /// exactly, including case, because JsonProperty.NameEquals compares names ordinally.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("challengeEntryId");
            writer.WriteStringValue(ChallengeEntryId);
            if (Optional.IsDefined(RankInEntry))
            {
                if (RankInEntry != null)
                {
                    writer.WritePropertyName("rankInEntry");
                    // RankInEntry.Value is read only inside the non-null branch, where the
                    // nullable int is known to hold a value.
                    writer.WriteNumberValue(RankInEntry.Value);
                }
                else
                {
                    writer.WriteNull("rankInEntry");
                }
            }
            writer.WritePropertyName("numberOfParticipants");
            writer.WriteNumberValue(NumberOfParticipants);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Newtonsoft counterpart, with the same names and order as the method above.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("challengeEntryId");
            writer.WriteStringValue(ChallengeEntryId);
            if (Optional.IsDefined(RankInEntry))
            {
                if (RankInEntry != null)
                {
                    writer.WritePropertyName("rankInEntry");
                    writer.WriteNumberValue(RankInEntry.Value);
                }
                else
                {
                    writer.WriteNull("rankInEntry");
                }
            }
            writer.WritePropertyName("numberOfParticipants");
            writer.WriteNumberValue(NumberOfParticipants);
            writer.WriteEndObject();
        }

        internal class ChallengeEntryRankInfoNewtonsoftConverter : JsonConverter<ChallengeEntryRankInfo>
        {
            public override void WriteJson(JsonWriter writer, ChallengeEntryRankInfo model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                ((INewtonsoftJsonSerializable)model).Write(writer);
            }
            /// <summary>
            /// A null token gives a null model. Otherwise JObject.Load reads the whole object, so
            /// the order of properties in the input does not matter.
            /// </summary>
            public override ChallengeEntryRankInfo ReadJson(JsonReader reader, Type typeToConvert, ChallengeEntryRankInfo existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                var json = JObject.Load(reader);
                return DeserializeChallengeEntryRankInfo(json);
            }
        }
        internal class ChallengeEntryRankInfoConverter : System.Text.Json.Serialization.JsonConverter<ChallengeEntryRankInfo>
        {
            public override void Write(Utf8JsonWriter writer, ChallengeEntryRankInfo model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            /// <summary>
            /// ParseValue consumes exactly one value and advances the reader past it. The using
            /// disposes the document once the Guid and the ints have been read out.
            /// </summary>
            public override ChallengeEntryRankInfo Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeChallengeEntryRankInfo(document.RootElement);
            }
        }
    }
}
