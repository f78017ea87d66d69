/*
 * Pairs a level entry id and a personal highscore with an optional ClientAccomplishment and maps
 * them to a JSON object for both Newtonsoft.Json and System.Text.Json. Only "accomplishment" is
 * conditional: the writers emit it as a nested object, as an explicit null or not at all,
 * depending on Optional.IsDefined and a null check. The readers use an Optional local, so an
 * explicit null and an absent key take different paths. The nested converter classes connect each
 * library's read and write calls to the two Write methods and the two static deserializers.
 */
#nullable disable

using System;
using System.Text.Json;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> The LevelEntryIdWithClientAccomplishment. </summary>
    [Newtonsoft.Json.JsonConverter(typeof(LevelEntryIdWithClientAccomplishmentNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(LevelEntryIdWithClientAccomplishmentConverter))]
    public class LevelEntryIdWithClientAccomplishment : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of LevelEntryIdWithClientAccomplishment. </summary>
        /// <param name="levelEntryId"> The LevelEntryId. </param>
        /// <param name="personalHighscore"> The PersonalHighscore. </param>
        public LevelEntryIdWithClientAccomplishment(Guid levelEntryId, double personalHighscore)
        {
            // Leaves Accomplishment unset, so a caller that needs one assigns the property
            // afterwards; only the internal constructor takes it directly.
            LevelEntryId = levelEntryId;
            PersonalHighscore = personalHighscore;
        }

        /// <summary> Initializes a new instance of LevelEntryIdWithClientAccomplishment. </summary>
        /// <param name="levelEntryId"> The LevelEntryId. </param>
        /// <param name="accomplishment"> The Accomplishment. </param>
        /// <param name="personalHighscore"> The PersonalHighscore. </param>
        internal LevelEntryIdWithClientAccomplishment(Guid levelEntryId, ClientAccomplishment accomplishment, double personalHighscore)
        {
            // Both deserializers end here, passing the accomplishment they read alongside the two
            // required values.
            LevelEntryId = levelEntryId;
            Accomplishment = accomplishment;
            PersonalHighscore = personalHighscore;
        }
        /// <summary> The LevelEntryId. </summary>
        public Guid LevelEntryId { get; set; }
        /// <summary> The Accomplishment. </summary>
        public ClientAccomplishment Accomplishment { get; set; }
        /// <summary> The PersonalHighscore. </summary>
        public double PersonalHighscore { get; set; }

        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("levelEntryId");
            writer.WriteStringValue(LevelEntryId);
            // Optional.IsDefined decides whether the "accomplishment" key is written at all; only
            // then does the null check pick between the nested object and an explicit
            // "accomplishment": null.
            if (Optional.IsDefined(Accomplishment))
            {
                if (Accomplishment != null)
                {
                    writer.WritePropertyName("accomplishment");
                    // The nested object's shape comes from ClientAccomplishment through
                    // WriteObjectValue, not from this class.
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

        /// <summary>
        /// Known keys overwrite their locals, so a repeated key keeps its last value, and unknown
        /// keys are skipped. A missing levelEntryId or personalHighscore is not an error; the local
        /// keeps its default.
        /// </summary>
        internal static LevelEntryIdWithClientAccomplishment DeserializeLevelEntryIdWithClientAccomplishment(JToken element)
        {
            Guid levelEntryId = default;
            // Wrapped in Optional so that a key never seen leaves the default Optional, while a
            // JSON null assigns null through the branch below.
            Optional<ClientAccomplishment> accomplishment = default;
            double personalHighscore = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("levelEntryId"))
                {
                    levelEntryId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("accomplishment"))
                {
                    // The null token is caught here so that ClientAccomplishment's deserializer is
                    // only given a non-null token.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        accomplishment = null;
                        continue;
                    }
                    accomplishment = ClientAccomplishment.DeserializeClientAccomplishment(property.Item2);
                    continue;
                }
                if (property.NameEquals("personalHighscore"))
                {
                    personalHighscore = property.Item2.GetDouble();
                    continue;
                }
            }
            // For example, {"personalHighscore": 512.5} with no other keys leaves the Optional
            // untouched, the id at its default and the highscore at 512.5, and
            // accomplishment.Value is passed on.
            return new LevelEntryIdWithClientAccomplishment(levelEntryId, accomplishment.Value, personalHighscore);
        }

        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("levelEntryId");
            writer.WriteStringValue(LevelEntryId);
            // Same conditional pattern as the Newtonsoft writer, with the same key names and
            // order.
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

        /// <summary>
        /// NameEquals matches ordinally and case-sensitively, and GetDouble needs a number token,
        /// so "personalHighscore": "512.5" as a string throws InvalidOperationException.
        /// </summary>
        internal static LevelEntryIdWithClientAccomplishment DeserializeLevelEntryIdWithClientAccomplishment(JsonElement element)
        {
            Guid levelEntryId = default;
            Optional<ClientAccomplishment> accomplishment = default;
            double personalHighscore = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("levelEntryId"))
                {
                    levelEntryId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("accomplishment"))
                {
                    // ValueKind is checked before the nested deserializer runs, mirroring the
                    // JTokenType check in the JToken overload.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        accomplishment = null;
                        continue;
                    }
                    accomplishment = ClientAccomplishment.DeserializeClientAccomplishment(property.Value);
                    continue;
                }
                if (property.NameEquals("personalHighscore"))
                {
                    personalHighscore = property.Value.GetDouble();
                    continue;
                }
            }
            return new LevelEntryIdWithClientAccomplishment(levelEntryId, accomplishment.Value, personalHighscore);
        }

        internal class LevelEntryIdWithClientAccomplishmentNewtonsoftConverter : Newtonsoft.Json.JsonConverter<LevelEntryIdWithClientAccomplishment>
        {
            public override void WriteJson(JsonWriter writer, LevelEntryIdWithClientAccomplishment model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as the JSON literal null.
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            public override LevelEntryIdWithClientAccomplishment ReadJson(JsonReader reader, Type typeToConvert, LevelEntryIdWithClientAccomplishment existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // JObject.Load requires an object token at the reader's position, so a JSON null
                // there is turned into a null model before it is called.
                if (reader.TokenType == JsonToken.Null) return null;
                return LevelEntryIdWithClientAccomplishment.DeserializeLevelEntryIdWithClientAccomplishment(JObject.Load(reader));
            }
        }

        internal class LevelEntryIdWithClientAccomplishmentConverter : System.Text.Json.Serialization.JsonConverter<LevelEntryIdWithClientAccomplishment>
        {
            public override void Write(System.Text.Json.Utf8JsonWriter writer, LevelEntryIdWithClientAccomplishment model, System.Text.Json.JsonSerializerOptions options)
            {
                // Not reached for a null model, since System.Text.Json handles null for reference
                // types itself while HandleNull is not overridden.
                Utf8JsonWriterExtensions.WriteObjectValue(writer, model);
            }

            public override LevelEntryIdWithClientAccomplishment Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // All reading from RootElement, including the nested ClientAccomplishment, has to
                // finish inside the deserializer call, because the using disposes the document as
                // soon as Read returns.
                using var document = JsonDocument.ParseValue(ref reader);
                return LevelEntryIdWithClientAccomplishment.DeserializeLevelEntryIdWithClientAccomplishment(document.RootElement);
            }
        }
    }
}
