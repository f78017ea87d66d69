/*
 * Pairs a general track id with a personal highscore and an optional client accomplishment, and
 * converts the result to and from JSON for Newtonsoft.Json and System.Text.Json through the nested
 * converters named in the class attributes. The accomplishment is the one field whose absence
 * matters. The writers gate it on Optional.IsDefined and may write it as an explicit JSON null.
 * The readers hold it in an Optional, so a JSON null and a missing key are recorded differently
 * before the value is unwrapped for the internal constructor. Neither constructor validates its
 * arguments.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using global::Azure.Core;
    using global::Newtonsoft.Json;
    using global::Welrito.Mobile.RestClient.Internal;
    using System;

    [JsonConverter(typeof(GeneralTrackIdWithClientAccomplishmentNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(GeneralTrackIdWithClientAccomplishmentConverter))]
    public class GeneralTrackIdWithClientAccomplishment : INewtonsoftJsonSerializable, global::Azure.Core.IUtf8JsonSerializable
    {
        /// <summary>
        /// Public constructor for callers building a model; it leaves Accomplishment unset, that
        /// is, null.
        /// </summary>
        public GeneralTrackIdWithClientAccomplishment(Guid generalTrackId, double personalHighscore)
        {
            GeneralTrackId = generalTrackId;
            PersonalHighscore = personalHighscore;
        }

        /// <summary>
        /// Used by the deserializers so that a parsed accomplishment, possibly null, can be
        /// supplied. Because it is internal, outside callers set Accomplishment through its
        /// property instead.
        /// </summary>
        internal GeneralTrackIdWithClientAccomplishment(Guid generalTrackId, ClientAccomplishment accomplishment, double personalHighscore)
        {
            GeneralTrackId = generalTrackId;
            Accomplishment = accomplishment;
            PersonalHighscore = personalHighscore;
        }

        /// <summary> Gets or sets the general track id. </summary>
        public Guid GeneralTrackId { get; set; }
        /// <summary> Gets or sets the accomplishment. </summary>
        public ClientAccomplishment Accomplishment { get; set; }
        /// <summary> Gets or sets the personal highscore. </summary>
        public double PersonalHighscore { get; set; }

        /// <summary>
        /// generalTrackId and personalHighscore are always written. accomplishment is written only
        /// when Optional.IsDefined reports it defined: as an object when non-null, and as
        /// "accomplishment": null otherwise. Key names and order must stay aligned with the
        /// System.Text.Json Write below and with the deserializers.
        /// </summary>
        public void Write(global::Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("generalTrackId");
            writer.WriteStringValue(GeneralTrackId);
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
        /// A missing generalTrackId leaves Guid.Empty and a missing personalHighscore leaves 0,
        /// with no error, since nothing is validated. Unknown keys are ignored, and a repeated key
        /// keeps its last value.
        /// </summary>
        internal static GeneralTrackIdWithClientAccomplishment DeserializeGeneralTrackIdWithClientAccomplishment(global::Newtonsoft.Json.Linq.JToken element)
        {
            Guid generalTrackId = default;
            Optional<ClientAccomplishment> accomplishment = default;
            double personalHighscore = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("generalTrackId"))
                {
                    generalTrackId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("accomplishment"))
                {
                    // The null check comes before DeserializeClientAccomplishment so that a JSON
                    // null is stored as a null value instead of being handed to the nested
                    // deserializer.
                    if (property.Item2.Type == global::Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        // The cast gives the null literal the type ClientAccomplishment, so it
                        // goes through the same conversion into Optional as the real value
                        // assigned on the next path.
                        accomplishment = (ClientAccomplishment)null;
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
            // accomplishment.Value unwraps the Optional for the internal constructor, which stores
            // whatever it receives without a null check.
            return new GeneralTrackIdWithClientAccomplishment(generalTrackId, accomplishment.Value, personalHighscore);
        }

        /// <summary>
        /// Explicit interface implementation for System.Text.Json, with the same accomplishment
        /// handling as the Newtonsoft Write above.
        /// </summary>
        void global::Azure.Core.IUtf8JsonSerializable.Write(global::System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("generalTrackId");
            writer.WriteStringValue(GeneralTrackId);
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

        internal static GeneralTrackIdWithClientAccomplishment DeserializeGeneralTrackIdWithClientAccomplishment(global::System.Text.Json.JsonElement element)
        {
            Guid generalTrackId = default;
            Optional<ClientAccomplishment> accomplishment = default;
            double personalHighscore = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("generalTrackId"))
                {
                    // JsonElement.GetGuid throws FormatException when the string is not in a GUID
                    // format, so an id such as "abc" fails the whole read.
                    generalTrackId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("accomplishment"))
                {
                    // Same null-first rule as the Newtonsoft reader, tested here through
                    // ValueKind.
                    if (property.Value.ValueKind == global::System.Text.Json.JsonValueKind.Null)
                    {
                        accomplishment = (ClientAccomplishment)null;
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
            return new GeneralTrackIdWithClientAccomplishment(generalTrackId, accomplishment.Value, personalHighscore);
        }
        /// <summary>
        /// A null model is written as JSON null, and ReadJson reads a JSON null back as null.
        /// </summary>
        internal class GeneralTrackIdWithClientAccomplishmentNewtonsoftConverter : JsonConverter<GeneralTrackIdWithClientAccomplishment>
        {
            public override void WriteJson(JsonWriter writer, GeneralTrackIdWithClientAccomplishment model, JsonSerializer options)
            {
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            public override GeneralTrackIdWithClientAccomplishment ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, GeneralTrackIdWithClientAccomplishment existingValue, bool hasExistingValue, JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                return DeserializeGeneralTrackIdWithClientAccomplishment(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }
        internal class GeneralTrackIdWithClientAccomplishmentConverter : global::System.Text.Json.Serialization.JsonConverter<GeneralTrackIdWithClientAccomplishment>
        {
            public override void Write(global::System.Text.Json.Utf8JsonWriter writer, GeneralTrackIdWithClientAccomplishment model, global::System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override GeneralTrackIdWithClientAccomplishment Read(ref global::System.Text.Json.Utf8JsonReader reader, Type typeToConvert, global::System.Text.Json.JsonSerializerOptions options)
            {
                // The document is disposed when Read returns, so
                // DeserializeGeneralTrackIdWithClientAccomplishment must finish with RootElement,
                // including the nested accomplishment, before then.
                using var document = global::System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeGeneralTrackIdWithClientAccomplishment(document.RootElement);
            }
        }
    }
}
