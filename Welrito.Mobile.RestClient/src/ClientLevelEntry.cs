/*
 * Models one level entry (an id, a nested general track and an entry number, plus an optional
 * premium override) and converts it to and from JSON with both Newtonsoft.Json and
 * System.Text.Json. An attribute for each library points it to a nested converter. The Newtonsoft
 * converter calls the public Write or the JToken reader. The System.Text.Json converter hands
 * writing to WriteObjectValue and reading to the JsonElement reader. Both writers emit the same
 * camelCase names in the same order, and both readers match those names in any order.
 */
#nullable restore

using System;
using System.Text.Json;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// Each library reads only its own attribute, so both are needed for the two serialization
    /// paths to use these hand-written property names instead of the library's default
    /// reflection-based handling.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientLevelEntryConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(ClientLevelEntryNewtonsoftConverter))]
    public class ClientLevelEntry : INewtonsoftJsonSerializable, Azure.Core.IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ClientLevelEntry. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="generalTrack"/> is null. </exception>
        public ClientLevelEntry(Guid id, ClientGeneralTrack generalTrack, int levelEntryNumber)
        {
            // Only the public constructor guards generalTrack. Both readers use the internal
            // constructor, which has no such check, so a payload without generalTrack yields an
            // entry whose GeneralTrack is null rather than an exception.
            if (generalTrack == null)
            {
                throw new ArgumentNullException(nameof(generalTrack));
            }

            Id = id;
            GeneralTrack = generalTrack;
            LevelEntryNumber = levelEntryNumber;
        }

        /// <summary> Initializes a new instance of ClientLevelEntry. </summary>
        internal ClientLevelEntry(Guid id, ClientGeneralTrack generalTrack, int levelEntryNumber, bool? isPremiumOverride)
        {
            Id = id;
            GeneralTrack = generalTrack;
            LevelEntryNumber = levelEntryNumber;
            IsPremiumOverride = isPremiumOverride;
        }

        public Guid Id { get; set; }

        public ClientGeneralTrack GeneralTrack { get; set; }

        public int LevelEntryNumber { get; set; }

        /// <summary>
        /// Null and unset can differ on the wire, because Write may emit an explicit JSON null for
        /// this property instead of leaving it out.
        /// </summary>
        public bool? IsPremiumOverride { get; set; }


        /// <summary>
        /// Writes id, generalTrack and levelEntryNumber every time, in that order.
        /// isPremiumOverride is written only when Optional.IsDefined accepts it: as a boolean when
        /// it has a value and as an explicit JSON null otherwise.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("generalTrack");
            // The nested track is written through WriteObjectValue, so its shape is decided by
            // ClientGeneralTrack, not by this class.
            writer.WriteObjectValue(GeneralTrack);
            writer.WritePropertyName("levelEntryNumber");
            writer.WriteNumberValue(LevelEntryNumber);
            if (Optional.IsDefined(IsPremiumOverride))
            {
                if (IsPremiumOverride != null)
                {
                    writer.WritePropertyName("isPremiumOverride");
                    writer.WriteBooleanValue(IsPremiumOverride.Value);
                }
                else
                {
                    writer.WriteNull("isPremiumOverride");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Visits every property of the token and matches by name, so order does not matter,
        /// unknown names are skipped and a repeated name overwrites the earlier one:
        /// {"levelEntryNumber":3,"levelEntryNumber":5} gives 5. Properties that never appear keep
        /// their defaults, for example Guid.Empty for id and 0 for levelEntryNumber.
        /// </summary>
        internal static ClientLevelEntry DeserializeClientLevelEntry(Newtonsoft.Json.Linq.JToken element)
        {
            Guid id = default;
            ClientGeneralTrack generalTrack = default;
            int levelEntryNumber = default;
            Optional<bool?> isPremiumOverride = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("generalTrack"))
                {
                    generalTrack = ClientGeneralTrack.DeserializeClientGeneralTrack(property.Item2);
                    continue;
                }
                if (property.NameEquals("levelEntryNumber"))
                {
                    levelEntryNumber = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("isPremiumOverride"))
                {
                    // The null test comes before GetBoolean so that a JSON null is stored as null
                    // rather than handed to the boolean reader.
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        isPremiumOverride = null;
                        continue;
                    }
                    isPremiumOverride = property.Item2.GetBoolean();
                    continue;
                }
            }
            // The internal constructor is the only one that sets the override at construction, and
            // it skips the null check on generalTrack.
            return new ClientLevelEntry(id, generalTrack, levelEntryNumber, Optional.ToNullable(isPremiumOverride));
        }
        /// <summary>
        /// Mirrors the Newtonsoft Write step for step. A property change must be made in both
        /// writers and both readers to keep the two formats matching.
        /// </summary>
        void Azure.Core.IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("generalTrack");
            writer.WriteObjectValue(GeneralTrack);
            writer.WritePropertyName("levelEntryNumber");
            writer.WriteNumberValue(LevelEntryNumber);
            if (Optional.IsDefined(IsPremiumOverride))
            {
                if (IsPremiumOverride != null)
                {
                    writer.WritePropertyName("isPremiumOverride");
                    writer.WriteBooleanValue(IsPremiumOverride.Value);
                }
                else
                {
                    writer.WriteNull("isPremiumOverride");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Follows the same name matching and defaults as the JToken reader. GetGuid and GetInt32
        /// throw when the value is not a valid GUID string or does not fit an Int32, e.g. 3.5 or
        /// 3000000000.
        /// </summary>
        internal static ClientLevelEntry DeserializeClientLevelEntry(JsonElement element)
        {
            Guid id = default;
            ClientGeneralTrack generalTrack = default;
            int levelEntryNumber = default;
            Optional<bool?> isPremiumOverride = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("generalTrack"))
                {
                    generalTrack = ClientGeneralTrack.DeserializeClientGeneralTrack(property.Value);
                    continue;
                }
                if (property.NameEquals("levelEntryNumber"))
                {
                    levelEntryNumber = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("isPremiumOverride"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        isPremiumOverride = null;
                        continue;
                    }
                    isPremiumOverride = property.Value.GetBoolean();
                    continue;
                }
            }
            return new ClientLevelEntry(id, generalTrack, levelEntryNumber, Optional.ToNullable(isPremiumOverride));
        }
        internal class ClientLevelEntryNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ClientLevelEntry>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, ClientLevelEntry model,
                Newtonsoft.Json.JsonSerializer options)
            {
                // A null model becomes a JSON null instead of a call to Write on it.
                if (model == null) writer.WriteNull();
                else model.Write(writer);
            }

            /// <summary>
            /// existingValue is ignored, so every read builds a new instance from the loaded
            /// object.
            /// </summary>
            public override ClientLevelEntry ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert,
                ClientLevelEntry existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null) return null;
                // JObject.Load expects the reader to be on an object, so an array here fails.
                return ClientLevelEntry.DeserializeClientLevelEntry(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        internal class ClientLevelEntryConverter : System.Text.Json.Serialization.JsonConverter<ClientLevelEntry>
        {           
            public override void Write(Utf8JsonWriter writer, ClientLevelEntry model, JsonSerializerOptions options)
            {                   
                writer.WriteObjectValue(model);
            }

            public override ClientLevelEntry Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes exactly one complete JSON value and leaves the reader after
                // it, as a converter must. The document is disposed when Read returns, so the
                // returned model must not keep any JsonElement from it.
                using var document = JsonDocument.ParseValue(ref reader);
                return ClientLevelEntry.DeserializeClientLevelEntry(document.RootElement);
            }
        }
    }
}
