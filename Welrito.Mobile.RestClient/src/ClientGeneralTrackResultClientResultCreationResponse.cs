/*
 * Wraps a ClientGeneralTrackResult together with a flag that tells whether it set a new highscore,
 * and converts the pair to and from JSON for both Newtonsoft.Json and System.Text.Json. The nested
 * result is written and read by delegating to ClientGeneralTrackResult, so its JSON shape comes
 * entirely from that class. Both deserializers end in the public constructor, and its null check
 * means JSON without a "result" property fails with ArgumentNullException instead of producing an
 * empty response.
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
    /// <summary> A ClientGeneralTrackResultClientResultCreationResponse. </summary>
    [global::Newtonsoft.Json.JsonConverter(typeof(ClientGeneralTrackResultClientResultCreationResponse.ClientGeneralTrackResultClientResultCreationResponseNewtonsoftConverter))]
    [global::System.Text.Json.Serialization.JsonConverter(typeof(ClientGeneralTrackResultClientResultCreationResponse.ClientGeneralTrackResultClientResultCreationResponseConverter))]
    public class ClientGeneralTrackResultClientResultCreationResponse : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ClientGeneralTrackResultClientResultCreationResponse. </summary>
        /// <param name="result"> The result. </param>
        /// <param name="newHighscore"> The newHighscore. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="result"/> is null. </exception>
        public ClientGeneralTrackResultClientResultCreationResponse(ClientGeneralTrackResult result, bool newHighscore)
        {
            // Null is rejected only here; the Result setter accepts null afterwards.
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            Result = result;
            NewHighscore = newHighscore;
        }

        /// <summary> The result. </summary>
        public ClientGeneralTrackResult Result { get; set; }
        /// <summary> The newHighscore. </summary>
        public bool NewHighscore { get; set; }

        /// <summary>
        /// Newtonsoft writer. Both fields are written unconditionally, e.g.
        /// {"result":{...},"newHighscore":true}. It must stay in step with
        /// IUtf8JsonSerializable.Write.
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
        /// An absent newHighscore leaves false, a duplicate name keeps its last value, and unknown
        /// names are skipped.
        /// </summary>
        internal static ClientGeneralTrackResultClientResultCreationResponse DeserializeClientGeneralTrackResultClientResultCreationResponse(JToken element)
        {
            ClientGeneralTrackResult result = default;
            bool newHighscore = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("result"))
                {
                    // The nested object goes through ClientGeneralTrackResult's JToken overload,
                    // so that class's default and null rules apply inside it.
                    result = ClientGeneralTrackResult.DeserializeClientGeneralTrackResult(property.Item2);
                    continue;
                }
                if (property.NameEquals("newHighscore"))
                {
                    newHighscore = property.Item2.GetBoolean();
                    continue;
                }
            }
            return new ClientGeneralTrackResultClientResultCreationResponse(result, newHighscore);
        }

        /// <summary>
        /// Writes JSON null for a null model itself and otherwise defers to Write.
        /// </summary>
        internal class ClientGeneralTrackResultClientResultCreationResponseNewtonsoftConverter : JsonConverter<ClientGeneralTrackResultClientResultCreationResponse>
        {
            public override void WriteJson(global::Newtonsoft.Json.JsonWriter writer, ClientGeneralTrackResultClientResultCreationResponse model, global::Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override ClientGeneralTrackResultClientResultCreationResponse ReadJson(global::Newtonsoft.Json.JsonReader reader, Type typeToConvert, ClientGeneralTrackResultClientResultCreationResponse existingValue, bool hasExistingValue, global::Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == global::Newtonsoft.Json.JsonToken.Null)
                    return null;
                // A Newtonsoft null token maps to null; otherwise the whole object is loaded into
                // a JObject before it is deserialized.
                return DeserializeClientGeneralTrackResultClientResultCreationResponse(global::Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }
        internal class ClientGeneralTrackResultClientResultCreationResponseConverter : global::System.Text.Json.Serialization.JsonConverter<ClientGeneralTrackResultClientResultCreationResponse>
        {
            public override void Write(global::System.Text.Json.Utf8JsonWriter writer, ClientGeneralTrackResultClientResultCreationResponse model, global::System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override ClientGeneralTrackResultClientResultCreationResponse Read(ref global::System.Text.Json.Utf8JsonReader reader, Type typeToConvert, global::System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue advances the reader past this one value, and the document can be
                // disposed on return because the response has already been built from it.
                using var document = global::System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeClientGeneralTrackResultClientResultCreationResponse(document.RootElement);
            }
        }

        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("result");
            writer.WriteObjectValue(Result);
            writer.WritePropertyName("newHighscore");
            writer.WriteBooleanValue(NewHighscore);
            writer.WriteEndObject();
        }

        /// <summary>
        /// System.Text.Json counterpart. If "result" is a JSON null, EnumerateObject in the nested
        /// reader throws InvalidOperationException because that value is not an object.
        /// </summary>
        internal static ClientGeneralTrackResultClientResultCreationResponse DeserializeClientGeneralTrackResultClientResultCreationResponse(JsonElement element)
        {
            ClientGeneralTrackResult result = default;
            bool newHighscore = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("result"))
                {
                    result = ClientGeneralTrackResult.DeserializeClientGeneralTrackResult(property.Value);
                    continue;
                }
                if (property.NameEquals("newHighscore"))
                {
                    // GetBoolean accepts only true and false tokens; a quoted "true" throws
                    // InvalidOperationException.
                    newHighscore = property.Value.GetBoolean();
                    continue;
                }
            }
            return new ClientGeneralTrackResultClientResultCreationResponse(result, newHighscore);
        }
    }
}
