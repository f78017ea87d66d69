/*
 * Pairs a ClientChallengeWithNow with an optional rank and attaches one converter for each JSON
 * library to the class. Callers build it through the public constructor, which requires a
 * challenge and leaves Rank null. The deserializers use the internal constructor, which sets both
 * members without any check.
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
    [Newtonsoft.Json.JsonConverter(typeof(ClientChallengeWithRankInfo.ClientChallengeWithRankInfoNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientChallengeWithRankInfo.ClientChallengeWithRankInfoConverter))]
    public partial class ClientChallengeWithRankInfo
    {
        public ClientChallengeWithRankInfo(ClientChallengeWithNow challengeWithNow)
        {
            if (challengeWithNow == null)
            {
                throw new ArgumentNullException(nameof(challengeWithNow));
            }

            ChallengeWithNow = challengeWithNow;
        }

        /// <summary>
        /// Called by both DeserializeClientChallengeWithRankInfo overloads. Because it does not
        /// validate, parsed input can produce an instance that the public constructor would refuse.
        /// </summary>
        internal ClientChallengeWithRankInfo(ClientChallengeWithNow challengeWithNow, int? rank)
        {
            ChallengeWithNow = challengeWithNow;
            Rank = rank;
        }

        public ClientChallengeWithNow ChallengeWithNow { get; set; }
        public int? Rank { get; set; }


        /// <summary>
        /// Newtonsoft bridge: a null model is written as a JSON null, a null token reads back as
        /// null, and any other read builds a new instance.
        /// </summary>
        internal class ClientChallengeWithRankInfoNewtonsoftConverter : JsonConverter<ClientChallengeWithRankInfo>
        {
            public override void WriteJson(JsonWriter writer, ClientChallengeWithRankInfo model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            public override ClientChallengeWithRankInfo ReadJson(JsonReader reader, Type typeToConvert, ClientChallengeWithRankInfo existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                // Needs an object token; a JSON null is turned into a null model above.
                return DeserializeClientChallengeWithRankInfo(JObject.Load(reader));
            }
        }
        internal class ClientChallengeWithRankInfoConverter : System.Text.Json.Serialization.JsonConverter<ClientChallengeWithRankInfo>
        {
            public override void Write
                (Utf8JsonWriter writer, ClientChallengeWithRankInfo model, JsonSerializerOptions options) =>
                writer.WriteObjectValue(model);

            /// <summary>
            /// For a JSON null, System.Text.Json by default returns null for this reference type
            /// without calling Read.
            /// </summary>
            public override ClientChallengeWithRankInfo Read
                (ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue copies one whole value out of the reader into a document. The
                // document is disposed on return, after the model has been built from it.
                using var document = JsonDocument.ParseValue(ref reader);
                return ClientChallengeWithRankInfo.DeserializeClientChallengeWithRankInfo(document.RootElement);
            }
        }
    }
}
