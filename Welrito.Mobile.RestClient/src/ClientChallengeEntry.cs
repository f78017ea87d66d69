/*
 * Carries one challenge entry (a GUID, a general track object and an optional premium flag) and
 * converts it to and from JSON with both Newtonsoft.Json and System.Text.Json. Each library has
 * its own pair of methods: a writer and a static reader over JsonWriter/JToken, and another over
 * Utf8JsonWriter/JsonElement. Both pairs use the same property names, order and null handling, so
 * a change to one must be made in the other. The two nested converters named in the class
 * attributes connect each serializer to these methods. The readers build the object through the
 * internal constructor, which, unlike the public one, does not reject a null general track.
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
    /// <summary> The ClientChallengeEntry. </summary>
    [JsonConverter(typeof(ClientChallengeEntry.ClientChallengeEntryNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientChallengeEntry.ClientChallengeEntryConverter))]
    public class ClientChallengeEntry : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ClientChallengeEntry. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="generalTrack"> The generalTrack. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="generalTrack"/> is null. </exception>
        public ClientChallengeEntry(Guid id, ClientGeneralTrack generalTrack)
        {
            // The readers go through the internal constructor, so this check applies only to
            // entries built directly by callers.
            if (generalTrack == null)
            {
                throw new ArgumentNullException(nameof(generalTrack));
            }

            Id = id;
            GeneralTrack = generalTrack;
        }

        /// <summary> Initializes a new instance of ClientChallengeEntry. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="generalTrack"> The generalTrack. </param>
        /// <param name="isPremiumOverride"> The isPremiumOverride. </param>
        internal ClientChallengeEntry(Guid id, ClientGeneralTrack generalTrack, bool? isPremiumOverride)
        {
            // No argument checks here. A payload without generalTrack produces an entry whose
            // GeneralTrack is null, and a payload without id leaves Id as Guid.Empty.
            Id = id;
            GeneralTrack = generalTrack;
            IsPremiumOverride = isPremiumOverride;
        }

        /// <summary> Gets or sets the id. </summary>
        public Guid Id { get; set; }
        /// <summary> Gets or sets the generalTrack. </summary>
        public ClientGeneralTrack GeneralTrack { get; set; }
        /// <summary> Gets or sets the isPremiumOverride. </summary>
        public bool? IsPremiumOverride { get; set; }

        /// <summary>
        /// Newtonsoft.Json form of the shape written by the Utf8JsonWriter Write below. id and
        /// generalTrack are written every time; isPremiumOverride is written only when
        /// Optional.IsDefined reports it set.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("generalTrack");
            writer.WriteObjectValue(GeneralTrack);
            // Inside the Optional.IsDefined gate, a null flag is written as an explicit JSON null
            // and a set flag as a JSON boolean.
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
        /// Matches properties by exact name. Unknown names are skipped, a repeated name overwrites
        /// the earlier value, and an absent name leaves the local at its default: Guid.Empty for id
        /// and null for generalTrack.
        /// </summary>
        internal static ClientChallengeEntry DeserializeClientChallengeEntry(JToken element)
        {
            Guid id = default;
            ClientGeneralTrack generalTrack = default;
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
                if (property.NameEquals("isPremiumOverride"))
                {
                    // A JSON null is stored as a null flag rather than being read as a boolean.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        isPremiumOverride = null;
                        continue;
                    }
                    isPremiumOverride = property.Item2.GetBoolean();
                    continue;
                }
            }
            // Goes through the internal constructor, so generalTrack is not null-checked.
            // Optional.ToNullable unwraps the flag holder into the bool? value.
            return new ClientChallengeEntry(id, generalTrack, Optional.ToNullable(isPremiumOverride));
        }

        /// <summary>
        /// Explicit implementation, reachable only through the IUtf8JsonSerializable interface. The
        /// u8 literals hand property names to Utf8JsonWriter already encoded as UTF-8.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id"u8);
            writer.WriteStringValue(Id);
            writer.WritePropertyName("generalTrack"u8);
            writer.WriteObjectValue(GeneralTrack);
            if (Optional.IsDefined(IsPremiumOverride))
            {
                if (IsPremiumOverride != null)
                {
                    writer.WritePropertyName("isPremiumOverride"u8);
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
        /// Uses the same matching rules as the JToken reader. JsonElement.EnumerateObject throws
        /// InvalidOperationException when the element is not an object, and GetGuid throws when id
        /// is not a GUID string, for example "abc".
        /// </summary>
        internal static ClientChallengeEntry DeserializeClientChallengeEntry(JsonElement element)
        {
            Guid id = default;
            ClientGeneralTrack generalTrack = default;
            Optional<bool?> isPremiumOverride = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"u8))
                {
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("generalTrack"u8))
                {
                    generalTrack = ClientGeneralTrack.DeserializeClientGeneralTrack(property.Value);
                    continue;
                }
                if (property.NameEquals("isPremiumOverride"u8))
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
            return new ClientChallengeEntry(id, generalTrack, Optional.ToNullable(isPremiumOverride));
        }

        internal class ClientChallengeEntryNewtonsoftConverter : JsonConverter<ClientChallengeEntry>
        {
            public override void WriteJson(JsonWriter writer, ClientChallengeEntry model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as JSON null because Write is an instance method and
                // cannot be called on null.
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }

            public override ClientChallengeEntry ReadJson(JsonReader reader, Type typeToConvert, ClientChallengeEntry existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // JObject.Load expects the reader to be on an object. A JSON null gives back null;
                // any other non-object token type here throws.
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                return ClientChallengeEntry.DeserializeClientChallengeEntry(JObject.Load(reader));
            }
        }

        internal class ClientChallengeEntryConverter : System.Text.Json.Serialization.JsonConverter<ClientChallengeEntry>
        {
            public override void Write(Utf8JsonWriter writer, ClientChallengeEntry model, System.Text.Json.JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override ClientChallengeEntry Read(ref Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue reads exactly one complete JSON value and moves the reader past it.
                // The document is disposed when Read returns, after the entry has been built from
                // RootElement.
                using var document = JsonDocument.ParseValue(ref reader);
                return ClientChallengeEntry.DeserializeClientChallengeEntry(document.RootElement);
            }
        }
    }
}
