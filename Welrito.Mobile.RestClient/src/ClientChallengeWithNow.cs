/*
 * Holds a challenge paired with a server time and registers one converter for each JSON library,
 * so either serializer reaches the hand-written readers and writers in the class's serialization
 * part. The constructor rejects a null challenge, but both properties have public setters, so the
 * values can change after construction.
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
    [Newtonsoft.Json.JsonConverter(typeof(ClientChallengeWithNow.ClientChallengeWithNowNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientChallengeWithNow.ClientChallengeWithNowConverter))]
    public partial class ClientChallengeWithNow
    {
        public ClientChallengeWithNow(ClientChallenge challenge, DateTimeOffset serverNow)
        {
            if (challenge == null)
            {
                throw new ArgumentNullException(nameof(challenge));
            }

            Challenge = challenge;
            ServerNow = serverNow;
        }

        public ClientChallenge Challenge { get; set; }
        public DateTimeOffset ServerNow { get; set; }

        /// <summary>
        /// Newtonsoft bridge: it writes a null model as a JSON null and returns null for a null
        /// token, and each successful read builds a new instance.
        /// </summary>
        internal class ClientChallengeWithNowNewtonsoftConverter : JsonConverter<ClientChallengeWithNow>
        {
            public override void WriteJson(JsonWriter writer, ClientChallengeWithNow model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            public override ClientChallengeWithNow ReadJson(JsonReader reader, Type typeToConvert, ClientChallengeWithNow existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                // JObject.Load needs the reader on an object; a non-object token fails here.
                return DeserializeClientChallengeWithNow(JObject.Load(reader));
            }
        }
        internal class ClientChallengeWithNowConverter : System.Text.Json.Serialization.JsonConverter<ClientChallengeWithNow>
        {
            /// <summary>
            /// Writing is delegated to WriteObjectValue instead of calling the model's Write method
            /// directly.
            /// </summary>
            public override void Write
                (Utf8JsonWriter writer, ClientChallengeWithNow model, JsonSerializerOptions options) =>
                writer.WriteObjectValue(model);

            /// <summary>
            /// For a JSON null, System.Text.Json by default returns null for this reference type
            /// without calling Read, so no null test appears here.
            /// </summary>
            public override ClientChallengeWithNow Read
                (ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue buffers exactly one complete JSON value and moves the reader past it.
                // The using disposes the document when Read returns, so the model is built from
                // RootElement before then.
                using var document = JsonDocument.ParseValue(ref reader);
                return ClientChallengeWithNow.DeserializeClientChallengeWithNow(document.RootElement);
            }
        }
    }
}
