/*
 * Reads and writes a playlist group as JSON, once for Newtonsoft and once for System.Text.Json,
 * with the same keys and the same rules in both. Each writer emits id and internalName with no
 * check, then localizedName and playlists only when they are defined. Each reader walks the
 * object's properties, hands every nested playlist to ClientPlaylist's reader for the same JSON
 * stack, and builds the group through a four-argument constructor. The two converter classes only
 * adapt the stacks: they map a JSON null to a null group and otherwise load one value and call the
 * matching static reader. Because the two halves mirror each other key for key, a key changed in
 * one half has to be changed in the other to keep both formats the same.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Azure.Core;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
using NewtonsoftJsonSerialization = Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions;
using static Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class ClientPlaylistGroup : INewtonsoftJsonSerializable
    {
        /// <summary>
        /// Keys are written in a fixed order: id, internalName, localizedName, playlists. id and
        /// internalName have no Optional or null check before they are written.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            // localizedName follows the same omit-or-null rule as featureImageUrl on
            // ClientPlaylist.
            if (Optional.IsDefined(LocalizedName))
            {
                if (LocalizedName != null)
                {
                    writer.WritePropertyName("localizedName");
                    writer.WriteStringValue(LocalizedName);
                }
                else
                {
                    writer.WriteNull("localizedName");
                }
            }
            // IsCollectionDefined separates an untouched tracking list, which is omitted, from a
            // list the caller assigned, which is written even if empty, for example "playlists":
            // [].
            if (Optional.IsCollectionDefined(Playlists))
            {
                if (Playlists != null)
                {
                    writer.WritePropertyName("playlists");
                    writer.WriteStartArray();
                    foreach (var item in Playlists)
                    {
                        // Each element goes through WriteObjectValue; a null element in the list
                        // is passed on as is.
                        writer.WriteObjectValue(item);
                    }
                    writer.WriteEndArray();
                }
                else
                {
                    writer.WriteNull("playlists");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Keys are matched through NameEquals, and unknown keys are skipped. A key that appears
        /// twice keeps its last value. For example, {"internalName":"x"} yields an empty Guid id, a
        /// null LocalizedName and an empty Playlists list.
        /// </summary>
        internal static ClientPlaylistGroup DeserializeClientPlaylistGroup(Newtonsoft.Json.Linq.JToken element)
        {
            Guid id = default;
            string internalName = default;
            Optional<string> localizedName = default;
            // The Optional starts undefined; it differs from an explicit null only until
            // Optional.ToList at the end merges the two cases.
            Optional<IList<ClientPlaylist>> playlists = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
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
                    // A JSON null is checked first so it is stored as a null string instead of
                    // reaching GetString.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        localizedName = null;
                    }
                    else localizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("playlists"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        playlists = null;
                        // continue is needed here so the array branch below never calls
                        // EnumerateArray on a null token.
                        continue;
                    }
                    // A fresh list is made for each "playlists" key, so a repeated key replaces
                    // the earlier list instead of appending to it.
                    List<ClientPlaylist> array = new List<ClientPlaylist>();
                    // EnumerateArray expects an array; any other non-null kind fails the whole
                    // group.
                    foreach (var item in property.Item2.EnumerateArray())
                    {
                        // Items are read in array order through ClientPlaylist's JToken reader. An
                        // exception from any item leaves the method, so no partly filled list is
                        // kept.
                        array.Add(ClientPlaylist.DeserializeClientPlaylist(item));
                    }
                    playlists = array;
                    continue;
                }
            }
            // Optional.ToList turns an absent or null "playlists" into an empty change-tracking
            // list, so Playlists is not null after deserialization.
            return new ClientPlaylistGroup(id, internalName, localizedName.Value, Optional.ToList(playlists));
        }

        /// <summary>
        /// Lets Newtonsoft serializers read and write the group through the Write method and the
        /// JToken reader in this class.
        /// </summary>
        internal class ClientPlaylistGroupNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ClientPlaylistGroup>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, ClientPlaylistGroup model, Newtonsoft.Json.JsonSerializer options)
            {
                if(model == null)writer.WriteNull(); else model.Write(writer);
            }

            public override ClientPlaylistGroup ReadJson(Newtonsoft.Json.JsonReader reader, System.Type typeToConvert, ClientPlaylistGroup existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A null token returns null before JObject.Load, which expects an object, is
                // reached.
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null) return null;
                // JObject.Load moves the reader past the whole object, so the serializer continues
                // after the group.
                return ClientPlaylistGroup.DeserializeClientPlaylistGroup(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        /// <param name="writer"> The JSON writer. </param>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            // Writes the same keys in the same order as the Newtonsoft Write above, so both stacks
            // produce matching output for the same group.
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            // The same omit-or-null rule as the Newtonsoft writer: an undefined LocalizedName
            // leaves out the key, and a defined null writes "localizedName": null.
            if (Optional.IsDefined(LocalizedName))
            {
                if (LocalizedName != null)
                {
                    writer.WritePropertyName("localizedName");
                    writer.WriteStringValue(LocalizedName);
                }
                else
                {
                    writer.WriteNull("localizedName");
                }
            }
            if (Optional.IsCollectionDefined(Playlists))
            {
                if (Playlists != null)
                {
                    writer.WritePropertyName("playlists");
                    writer.WriteStartArray();
                    foreach (var item in Playlists)
                    {
                        writer.WriteObjectValue(item);
                    }
                    writer.WriteEndArray();
                }
                else
                {
                    writer.WriteNull("playlists");
                }
            }
            writer.WriteEndObject();
        }

        /// <param name="element"> The JSON element to deserialize. </param>
        internal static ClientPlaylistGroup DeserializeClientPlaylistGroup(JsonElement element)
        {
            // Follows the same rules as the JToken reader but checks JsonValueKind instead of
            // JTokenType. A missing key keeps its default, and unknown keys are skipped.
            Guid id = default;
            string internalName = default;
            Optional<string> localizedName = default;
            Optional<IList<ClientPlaylist>> playlists = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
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
                    // The null check comes first here as well, so an explicit null is stored as a
                    // null string and never reaches GetString.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        localizedName = null;
                    }
                    else localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("playlists"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        playlists = null;
                        continue;
                    }
                    // As in the Newtonsoft reader, each "playlists" key starts a new list, so the
                    // last occurrence wins.
                    List<ClientPlaylist> array = new List<ClientPlaylist>();
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        // Uses ClientPlaylist's JsonElement overload, so a System.Text.Json read
                        // never passes through Newtonsoft types.
                        array.Add(ClientPlaylist.DeserializeClientPlaylist(item));
                    }
                    playlists = array;
                    continue;
                }
            }
            // Optional.ToList makes Playlists non-null here too, so groups read by either stack
            // have the same shape.
            return new ClientPlaylistGroup(id, internalName, localizedName.Value, Optional.ToList(playlists));
        }

        /// <summary>
        /// Lets System.Text.Json serializers use IUtf8JsonSerializable.Write for output and the
        /// JsonElement reader for input.
        /// </summary>
        internal class ClientPlaylistGroupConverter : System.Text.Json.Serialization.JsonConverter<ClientPlaylistGroup>
        {
            public override void Write(Utf8JsonWriter writer, ClientPlaylistGroup model, JsonSerializerOptions options)
            {
                // The options argument is not forwarded; output depends only on
                // IUtf8JsonSerializable.Write.
                writer.WriteObjectValue(model);
            }


            public override ClientPlaylistGroup Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // The pooled document must be disposed before returning, so deserialization copies
                // values out of RootElement rather than keeping it.
                using var document = JsonDocument.ParseValue(ref reader);
                return ClientPlaylistGroup.DeserializeClientPlaylistGroup(document.RootElement);
            }
        }
    }
}
