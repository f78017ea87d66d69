/*
 * Models an accomplishment as an optional nullable Guid id, three required strings and a double
 * score threshold, and converts it to and from JSON with both System.Text.Json and
 * Newtonsoft.Json. The two attributes send each library's serializer to a nested converter. That
 * converter calls the matching Write method or the matching static DeserializeClientAccomplishment
 * overload, so each library has its own writer and reader pair. Both pairs use the same property
 * names and the same rules, and must be changed together. Deserialized instances are built by the
 * internal constructor, which skips the null checks the public one makes.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// These attributes make a plain serializer call in either library run the nested converters
    /// below, so no options have to be registered for this type.
    /// </summary>
    [JsonConverter(typeof(ClientAccomplishmentConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(ClientAccomplishmentNewtonsoftConverter))]
    public class ClientAccomplishment : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="ClientAccomplishment"/>. </summary>
        /// <param name="internalName"> The internalName. </param>
        /// <param name="localizedName"> The localizedName. </param>
        /// <param name="iconIdentifier"> The iconIdentifier. </param>
        /// <param name="scoreThreshold"> The scoreThreshold. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="internalName"/>, <paramref name="localizedName"/> or <paramref name="iconIdentifier"/> is null. </exception>
        public ClientAccomplishment(string internalName, string localizedName, string iconIdentifier, double scoreThreshold)
        {
            // Only the three strings are checked. scoreThreshold is a double and cannot be null,
            // and Id is not a parameter, so an instance built here starts with a null Id.
            if (internalName == null)
            {
                throw new ArgumentNullException(nameof(internalName));
            }
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (iconIdentifier == null)
            {
                throw new ArgumentNullException(nameof(iconIdentifier));
            }

            InternalName = internalName;
            LocalizedName = localizedName;
            IconIdentifier = iconIdentifier;
            ScoreThreshold = scoreThreshold;
        }

        /// <summary> Initializes a new instance of <see cref="ClientAccomplishment"/>. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="internalName"> The internalName. </param>
        /// <param name="localizedName"> The localizedName. </param>
        /// <param name="iconIdentifier"> The iconIdentifier. </param>
        /// <param name="scoreThreshold"> The scoreThreshold. </param>
        internal ClientAccomplishment(Guid? id, string internalName, string localizedName, string iconIdentifier, double scoreThreshold)
        {
            // No checks run here, because the deserializers call this constructor. A JSON object
            // that lacks internalName, for example, yields an instance whose InternalName is null
            // instead of an ArgumentNullException.
            Id = id;
            InternalName = internalName;
            LocalizedName = localizedName;
            IconIdentifier = iconIdentifier;
            ScoreThreshold = scoreThreshold;
        }

        /// <summary> Gets or sets the id. </summary>
        public Guid? Id { get; set; }
        /// <summary> Gets or sets the internalName. </summary>
        public string InternalName { get; set; }
        /// <summary> Gets or sets the localizedName. </summary>
        public string LocalizedName { get; set; }
        /// <summary> Gets or sets the iconIdentifier. </summary>
        public string IconIdentifier { get; set; }
        /// <summary> Gets or sets the scoreThreshold. </summary>
        public double ScoreThreshold { get; set; }

        /// <summary>
        /// Writes the same properties in the same order as the IUtf8JsonSerializable.Write below.
        /// The Newtonsoft converter's WriteJson reaches this method only for a non-null model.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            // id is the only optional property. It is emitted only when Optional.IsDefined accepts
            // Id. Inside that check, a value is written as a string and anything else as an
            // explicit JSON null.
            if (Optional.IsDefined(Id))
            {
                if (Id.HasValue)
                {
                    writer.WritePropertyName("id");
                    writer.WriteStringValue(Id.Value);
                }
                else
                {
                    writer.WriteNull("id");
                }
            }
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("iconIdentifier");
            writer.WriteStringValue(IconIdentifier);
            writer.WritePropertyName("scoreThreshold");
            writer.WriteNumberValue(ScoreThreshold);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Walks the object's properties and fills locals that start at their defaults. Unknown
        /// names fall through every check and are skipped. A repeated name overwrites the earlier
        /// value, and a missing property keeps its default, so an object without scoreThreshold
        /// gives ScoreThreshold 0.
        /// </summary>
        internal static ClientAccomplishment DeserializeClientAccomplishment(Newtonsoft.Json.Linq.JToken element)
        {
            // Optional keeps apart an id that never appeared and one that was sent as JSON null.
            // The null branch below sets it explicitly.
            Optional<Guid?> id = default;
            string internalName = default;
            string localizedName = default;
            string iconIdentifier = default;
            double scoreThreshold = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        id = null;
                        continue;
                    }
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("internalName"))
                {
                    internalName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("iconIdentifier"))
                {
                    iconIdentifier = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("scoreThreshold"))
                {
                    scoreThreshold = property.Item2.GetDouble();
                    continue;
                }
            }
            // Optional.ToNullable turns the tracked id into the Guid? the internal constructor
            // takes. Missing strings reach that constructor as null.
            return new ClientAccomplishment(Optional.ToNullable(id), internalName, localizedName, iconIdentifier, scoreThreshold);
        }

        /// <summary>
        /// Because this is an explicit interface implementation, it is reachable only through an
        /// IUtf8JsonSerializable reference, which is why the converter casts the model before
        /// writing.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(Id))
            {
                if (Id.HasValue)
                {
                    writer.WritePropertyName("id");
                    writer.WriteStringValue(Id.Value);
                }
                else
                {
                    writer.WriteNull("id");
                }
            }
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("iconIdentifier");
            writer.WriteStringValue(IconIdentifier);
            writer.WritePropertyName("scoreThreshold");
            writer.WriteNumberValue(ScoreThreshold);
            writer.WriteEndObject();
        }

        /// <summary>
        /// This is the System.Text.Json twin of the Newtonsoft reader and follows the same rules
        /// for missing, repeated and unknown properties. JsonElement.GetGuid and GetDouble throw
        /// when the value has the wrong kind or does not parse.
        /// </summary>
        internal static ClientAccomplishment DeserializeClientAccomplishment(JsonElement element)
        {
            Optional<Guid?> id = default;
            string internalName = default;
            string localizedName = default;
            string iconIdentifier = default;
            double scoreThreshold = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        id = null;
                        continue;
                    }
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("internalName"))
                {
                    internalName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("iconIdentifier"))
                {
                    iconIdentifier = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("scoreThreshold"))
                {
                    scoreThreshold = property.Value.GetDouble();
                    continue;
                }
            }
            return new ClientAccomplishment(Optional.ToNullable(id), internalName, localizedName, iconIdentifier, scoreThreshold);
        }

        /// <summary>
        /// This converter bridges the System.Text.Json serializer to the model's own
        /// IUtf8JsonSerializable writer and JsonElement reader.
        /// </summary>
        internal class ClientAccomplishmentConverter : JsonConverter<ClientAccomplishment>
        {
            public override void Write(Utf8JsonWriter writer, ClientAccomplishment model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue((IUtf8JsonSerializable)model);
            }
            public override ClientAccomplishment Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads the whole current value into a document. The model is built
                // before the using scope ends because the JsonElement values belong to that
                // document.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeClientAccomplishment(document.RootElement);
            }
        }

        internal class ClientAccomplishmentNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ClientAccomplishment>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, ClientAccomplishment model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as JSON null, so the model's Write method always has an
                // instance.
                if (model is null) writer.WriteNull(); else model.Write(writer);
            }
            public override ClientAccomplishment ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, ClientAccomplishment existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // JObject.Load requires the reader to be at an object, so a JSON null for this
                // type is returned as null before loading.
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null) return null;
                // existingValue is ignored, so each read builds a new instance. JObject.Load takes
                // the whole object from the reader before the properties are matched.
                return DeserializeClientAccomplishment(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }
    }
}
