/*
 * Wraps a created challenge entry result together with a flag saying whether it set a new
 * highscore, and converts the pair to and from JSON with Newtonsoft.Json and System.Text.Json. The
 * writers emit result as a nested object followed by the newHighscore boolean. The readers collect
 * both values and then call the public constructor. Because that constructor rejects a null
 * result, a payload without result fails with ArgumentNullException instead of producing a
 * half-filled object. The nested converters named in the class attributes connect each serializer
 * to these methods.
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
    /// <summary> The ClientChallengeEntryResultClientResultCreationResponse. </summary>
    [JsonConverter(typeof(ClientChallengeEntryResultClientResultCreationResponse.ClientChallengeEntryResultClientResultCreationResponseNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientChallengeEntryResultClientResultCreationResponse.ClientChallengeEntryResultClientResultCreationResponseConverter))]
    public class ClientChallengeEntryResultClientResultCreationResponse : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ClientChallengeEntryResultClientResultCreationResponse. </summary>
        /// <param name="result"> The result. </param>
        /// <param name="newHighscore"> The newHighscore. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="result"/> is null. </exception>
        public ClientChallengeEntryResultClientResultCreationResponse(ClientChallengeEntryResult result, bool newHighscore)
        {
            // The readers construct through this constructor too, so this check also applies to
            // deserialized payloads.
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            Result = result;
            NewHighscore = newHighscore;
        }

        /// <summary> Gets or sets the result. </summary>
        public ClientChallengeEntryResult Result { get; set; }
        /// <summary> Gets or sets the newHighscore. </summary>
        public bool NewHighscore { get; set; }

        /// <summary>
        /// Both fields are written every time, with no optional handling. WriteObjectValue emits
        /// the nested result.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("result");
            writer.WriteObjectValue(Result);
            writer.WritePropertyName("newHighscore");
            writer.WriteBooleanValue(NewHighscore);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Unknown properties are skipped and a repeated name keeps its last value. An absent
        /// newHighscore reads as false, the bool default.
        /// </summary>
        internal static ClientChallengeEntryResultClientResultCreationResponse DeserializeClientChallengeEntryResultClientResultCreationResponse(JToken element)
        {
            ClientChallengeEntryResult result = default;
            bool newHighscore = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("result"))
                {
                    // The nested object goes to the result class's own JToken reader, so that
                    // reader's matching rules and defaults apply inside it.
                    result = ClientChallengeEntryResult.DeserializeClientChallengeEntryResult(property.Item2);
                    continue;
                }
                if (property.NameEquals("newHighscore"))
                {
                    newHighscore = property.Item2.GetBoolean();
                    continue;
                }
            }
            // Throws ArgumentNullException when no result property was found, because result is
            // still at its default of null.
            return new ClientChallengeEntryResultClientResultCreationResponse(result, newHighscore);
        }

        /// <summary>
        /// Utf8JsonWriter form of the Write above, with property names as u8 literals.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("result"u8);
            writer.WriteObjectValue(Result);
            writer.WritePropertyName("newHighscore"u8);
            writer.WriteBooleanValue(NewHighscore);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same rules as the JToken reader, applied to a JsonElement. EnumerateObject throws
        /// InvalidOperationException if the element is not an object.
        /// </summary>
        internal static ClientChallengeEntryResultClientResultCreationResponse DeserializeClientChallengeEntryResultClientResultCreationResponse(JsonElement element)
        {
            ClientChallengeEntryResult result = default;
            bool newHighscore = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("result"u8))
                {
                    result = ClientChallengeEntryResult.DeserializeClientChallengeEntryResult(property.Value);
                    continue;
                }
                if (property.NameEquals("newHighscore"u8))
                {
                    newHighscore = property.Value.GetBoolean();
                    continue;
                }
            }
            return new ClientChallengeEntryResultClientResultCreationResponse(result, newHighscore);
        }

        internal class ClientChallengeEntryResultClientResultCreationResponseNewtonsoftConverter : JsonConverter<ClientChallengeEntryResultClientResultCreationResponse>
        {
            public override void WriteJson(JsonWriter writer, ClientChallengeEntryResultClientResultCreationResponse model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as JSON null; otherwise Write serializes it.
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            public override ClientChallengeEntryResultClientResultCreationResponse ReadJson(JsonReader reader, Type typeToConvert, ClientChallengeEntryResultClientResultCreationResponse existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                // JObject.Load needs an object token, so a JSON null is returned as null before
                // it.
                return ClientChallengeEntryResultClientResultCreationResponse.DeserializeClientChallengeEntryResultClientResultCreationResponse(JObject.Load(reader));
            }
        }

        internal class ClientChallengeEntryResultClientResultCreationResponseConverter : System.Text.Json.Serialization.JsonConverter<ClientChallengeEntryResultClientResultCreationResponse>
        {
            public override void Write(Utf8JsonWriter writer, ClientChallengeEntryResultClientResultCreationResponse model, System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override ClientChallengeEntryResultClientResultCreationResponse Read(ref Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue reads one complete JSON value, and the document is disposed once Read
                // returns.
                using var document = JsonDocument.ParseValue(ref reader);
                return ClientChallengeEntryResultClientResultCreationResponse.DeserializeClientChallengeEntryResultClientResultCreationResponse(document.RootElement);
            }
        }
    }
}
