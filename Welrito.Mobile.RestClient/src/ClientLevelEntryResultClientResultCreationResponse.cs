/*
 * Pairs a level entry result with a newHighscore flag and serializes the pair with Newtonsoft.Json
 * and System.Text.Json. Writing nests the result through WriteObjectValue, and reading hands the
 * result property to ClientLevelEntryResult's matching reader, so the inner format is owned by
 * that class. Both readers build the response through the public constructor, so a payload without
 * a result property ends in an ArgumentNullException.
 */
#nullable restore

using System;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;
using System.Text.Json;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientLevelEntryResultClientResultCreationResponseConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(ClientLevelEntryResultClientResultCreationResponseNewtonsoftConverter))]
    public class ClientLevelEntryResultClientResultCreationResponse : INewtonsoftJsonSerializable, Azure.Core.IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ClientLevelEntryResultClientResultCreationResponse. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="result"/> is null. </exception>
        public ClientLevelEntryResultClientResultCreationResponse(ClientLevelEntryResult result, bool newHighscore)
        {
            // Both readers call this constructor, so the guard also applies on deserialization:
            // {"newHighscore": true} without result throws instead of returning a response with a
            // null Result.
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            Result = result;
            NewHighscore = newHighscore;
        }

        public ClientLevelEntryResult Result { get; set; }

        public bool NewHighscore { get; set; }

        /// <summary>
        /// Writes result then newHighscore, both every time. The Newtonsoft Write below emits the
        /// same two properties in the same order.
        /// </summary>
        void Azure.Core.IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("result");
            writer.WriteObjectValue(Result);
            writer.WritePropertyName("newHighscore");
            writer.WriteBooleanValue(NewHighscore);
            writer.WriteEndObject();
        }
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("result");
            writer.WriteObjectValue(Result);
            writer.WritePropertyName("newHighscore");
            writer.WriteBooleanValue(NewHighscore);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Matches properties by name in any order and ignores others. A missing newHighscore stays
        /// false, and a repeated name keeps its last value.
        /// </summary>
        internal static ClientLevelEntryResultClientResultCreationResponse DeserializeClientLevelEntryResultClientResultCreationResponse(Newtonsoft.Json.Linq.JToken element)
        {
            ClientLevelEntryResult result = default;
            bool newHighscore = default;
            foreach (var items in element.EnumerateObject())
            {
                if (items.NameEquals("result"))
                {
                    result = ClientLevelEntryResult.DeserializeClientLevelEntryResult(items.Item2);
                    continue;
                }
                if (items.NameEquals("newHighscore"))
                {
                    newHighscore = items.Item2.GetBoolean();
                    continue;
                }
            }
            return new ClientLevelEntryResultClientResultCreationResponse(result, newHighscore);
        }
        /// <summary>
        /// System.Text.Json counterpart of the reader above. GetBoolean throws unless the value is
        /// a JSON true or false.
        /// </summary>
        internal static ClientLevelEntryResultClientResultCreationResponse DeserializeClientLevelEntryResultClientResultCreationResponse(JsonElement element)
        {
            ClientLevelEntryResult result = default;
            bool newHighscore = default;
            foreach (var items in element.EnumerateObject())
            {
                if (items.NameEquals("result"))
                {
                    result = ClientLevelEntryResult.DeserializeClientLevelEntryResult(items.Value);
                    continue;
                }
                if (items.NameEquals("newHighscore"))
                {
                    newHighscore = items.Value.GetBoolean();
                    continue;
                }
            }
            return new ClientLevelEntryResultClientResultCreationResponse(result, newHighscore);
        }
        internal class ClientLevelEntryResultClientResultCreationResponseNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ClientLevelEntryResultClientResultCreationResponse>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, ClientLevelEntryResultClientResultCreationResponse model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as a JSON null rather than passed to Write.
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            public override ClientLevelEntryResultClientResultCreationResponse ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, ClientLevelEntryResultClientResultCreationResponse existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null returns null before JObject.Load, which needs an object token, so no
                // constructor runs in that case.
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null) return null;
                return ClientLevelEntryResultClientResultCreationResponse.DeserializeClientLevelEntryResultClientResultCreationResponse(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        internal class ClientLevelEntryResultClientResultCreationResponseConverter : System.Text.Json.Serialization.JsonConverter<ClientLevelEntryResultClientResultCreationResponse>
        {
            public override void Write(Utf8JsonWriter writer, ClientLevelEntryResultClientResultCreationResponse model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override ClientLevelEntryResultClientResultCreationResponse Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // The parsed document is disposed when Read returns, after the nested reader has
                // built the result from it.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeClientLevelEntryResultClientResultCreationResponse(document.RootElement);
            }
        }
    }
}
