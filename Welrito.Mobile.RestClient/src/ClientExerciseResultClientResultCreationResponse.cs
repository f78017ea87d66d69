/*
 * Holds a created exercise result together with a flag saying whether it set a new high score, and
 * converts the pair to and from JSON with both Newtonsoft.Json and System.Text.Json. Each library
 * has a nested converter, registered by the class attributes, that hands writing to one of the two
 * Write methods and reading to the matching Deserialize overload. Both pairs use the same two
 * property names, "result" and "newHighscore", so either serializer produces interchangeable JSON.
 * Every read path ends in the public constructor, so no instance can be built from JSON that lacks
 * a result.
 */
#nullable disable

using System;
using Azure.Core;
using Newtonsoft.Json;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> The ClientExerciseResultClientResultCreationResponse. </summary>
    [JsonConverter(typeof(ClientExerciseResultClientResultCreationResponse.ClientExerciseResultClientResultCreationResponseNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientExerciseResultClientResultCreationResponse.ClientExerciseResultClientResultCreationResponseConverter))]
    public class ClientExerciseResultClientResultCreationResponse : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Newtonsoft.Json entry point: it only handles null itself and otherwise defers to the
        /// model's Write and the JToken-based deserializer.
        /// </summary>
        internal class ClientExerciseResultClientResultCreationResponseNewtonsoftConverter : JsonConverter<ClientExerciseResultClientResultCreationResponse>
        {
            public override void WriteJson(JsonWriter writer, ClientExerciseResultClientResultCreationResponse model, JsonSerializer options)
            {
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override ClientExerciseResultClientResultCreationResponse ReadJson(JsonReader reader, Type typeToConvert, ClientExerciseResultClientResultCreationResponse existingValue, bool hasExistingValue, JsonSerializer options)
            {
                // A null token reads as a null model instead of reaching JObject.Load, which
                // throws when the current token does not start an object.
                if (reader.TokenType == JsonToken.Null)
                    return null;
                // The object is buffered into a JObject first, so the deserializer can visit its
                // properties in any order.
                return DeserializeClientExerciseResultClientResultCreationResponse(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        internal class ClientExerciseResultClientResultCreationResponseConverter : System.Text.Json.Serialization.JsonConverter<ClientExerciseResultClientResultCreationResponse>
        {
            /// <summary>
            /// With default settings System.Text.Json writes nulls itself and calls this only with
            /// an object, so the cast reaches the explicit IUtf8JsonSerializable.Write below.
            /// </summary>
            public override void Write(System.Text.Json.Utf8JsonWriter writer, ClientExerciseResultClientResultCreationResponse model, System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue((IUtf8JsonSerializable)model);
            }

            public override ClientExerciseResultClientResultCreationResponse Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue reads exactly one JSON value and advances the reader past it; the
                // document is disposed on return, so the model is built from RootElement before
                // that happens.
                using var document = System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeClientExerciseResultClientResultCreationResponse(document.RootElement);
            }
        }
        /// <summary> Initializes a new instance of <see cref="ClientExerciseResultClientResultCreationResponse"/>. </summary>
        /// <param name="result"> The result. </param>
        /// <param name="newHighscore"> The new highscore. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="result"/> is null. </exception>
        public ClientExerciseResultClientResultCreationResponse(ClientExerciseResult result, bool newHighscore)
        {
            // This guards the one required reference, since newHighscore is a value type. The
            // deserializers rely on it as well: a JSON object without "result" ends here with
            // ArgumentNullException.
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            Result = result;
            NewHighscore = newHighscore;
        }

        /// <summary> Gets or sets the result. </summary>
        public ClientExerciseResult Result { get; set; }

        /// <summary> Gets or sets the new highscore. </summary>
        public bool NewHighscore { get; set; }

        /// <summary>
        /// Always emits both properties, result first, in the same order as the System.Text.Json
        /// writer below, so both libraries give the same text.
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
        /// Walks the object's properties once, overwriting the matching local for each known name
        /// and skipping any other name, so property order and extra fields don't matter and a
        /// repeated name keeps its last value.
        /// </summary>
        internal static ClientExerciseResultClientResultCreationResponse DeserializeClientExerciseResultClientResultCreationResponse(Newtonsoft.Json.Linq.JToken element)
        {
            ClientExerciseResult result = default;
            // A missing "newHighscore" leaves false; a missing "result" leaves null and makes the
            // constructor throw.
            bool newHighscore = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("result"))
                {
                    // The nested object is decoded by ClientExerciseResult's own JToken
                    // deserializer.
                    result = ClientExerciseResult.DeserializeClientExerciseResult(property.Item2);
                    continue;
                }
                if (property.NameEquals("newHighscore"))
                {
                    newHighscore = property.Item2.GetBoolean();
                    continue;
                }
            }
            return new ClientExerciseResultClientResultCreationResponse(result, newHighscore);
        }

        /// <summary>
        /// This is reached through the System.Text.Json converter's cast and writes the same shape
        /// as the Newtonsoft.Json Write above.
        /// </summary>
        void IUtf8JsonSerializable.Write(System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("result");
            writer.WriteObjectValue(Result);
            writer.WritePropertyName("newHighscore");
            writer.WriteBooleanValue(NewHighscore);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Works like the JToken deserializer, with the same rules: unknown names are skipped, the
        /// last duplicate wins, and a missing result is rejected by the constructor.
        /// </summary>
        internal static ClientExerciseResultClientResultCreationResponse DeserializeClientExerciseResultClientResultCreationResponse(System.Text.Json.JsonElement element)
        {
            ClientExerciseResult result = default;
            bool newHighscore = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("result"))
                {
                    result = ClientExerciseResult.DeserializeClientExerciseResult(property.Value);
                    continue;
                }
                if (property.NameEquals("newHighscore"))
                {
                    // JsonElement.GetBoolean throws InvalidOperationException for anything but the
                    // literals true and false, so a quoted "true" is rejected.
                    newHighscore = property.Value.GetBoolean();
                    continue;
                }
            }
            return new ClientExerciseResultClientResultCreationResponse(result, newHighscore);
        }
    }
}
