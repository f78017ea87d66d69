/*
 * Maps a playlist, made of an id, two names and a list of track groups, to and from JSON for both
 * Newtonsoft.Json and System.Text.Json. The two class attributes route each library to a nested
 * converter. The Newtonsoft converter calls the public Write and the JToken deserializer. The
 * System.Text.Json converter parses one value into a JsonDocument and calls the JsonElement
 * deserializer. Each group is written and read through ClientGeneralTrackGroup's own
 * serialization, and the two Write methods and two deserializers are parallel copies using the
 * same property names, so a field added or renamed must change in all four.
 */
using Azure.Core;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Welrito.Mobile.RestClient.Internal;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary> A playlist with track groups. </summary>
    [JsonConverter(typeof(ClientGeneralTrackGroupPlaylistNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientGeneralTrackGroupPlaylistConverter))]
    public class ClientGeneralTrackGroupPlaylist : Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ClientGeneralTrackGroupPlaylist"/>.
        /// </summary>
        /// <param name="groups"> The groups. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="internalName"/>, <paramref name="localizedName"/> or <paramref name="groups"/> is null. </exception>
        public ClientGeneralTrackGroupPlaylist(Guid id, string internalName, string localizedName, IEnumerable<ClientGeneralTrackGroup> groups)
        {
            // Id is a value type and is not checked; the three reference arguments are checked in
            // parameter order, so when several are null the exception names the first of them.
            if (internalName == null)
            {
                throw new ArgumentNullException(nameof(internalName));
            }
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (groups == null)
            {
                throw new ArgumentNullException(nameof(groups));
            }

            Id = id;
            InternalName = internalName;
            LocalizedName = localizedName;
            // ToList copies the sequence into a new list, so later changes to the caller's
            // collection do not reach Groups, and a lazily built sequence is enumerated exactly
            // once, here.
            Groups = groups.ToList();
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ClientGeneralTrackGroupPlaylist"/> for deserialization.
        /// </summary>
        /// <param name="groups"> The groups. </param>
        internal ClientGeneralTrackGroupPlaylist(Guid id, string internalName, string localizedName, IList<ClientGeneralTrackGroup> groups)
        {
            // No checks here: the deserializers pass whatever they collected, so a payload without
            // internalName, localizedName or groups leaves those members null. Because their
            // argument is typed IList, overload resolution picks this constructor over the public
            // one, and the list is stored as given, not copied.
            Id = id;
            InternalName = internalName;
            LocalizedName = localizedName;
            Groups = groups;
        }
        public Guid Id { get; set; }
        /// <summary>
        /// Setters do not validate, so a null assigned after construction bypasses the public
        /// constructor's checks; Groups has no setter, but the list it returns can still be changed
        /// in place.
        /// </summary>
        public string InternalName { get; set; }
        public string LocalizedName { get; set; }
        /// <summary> The groups. </summary>
        public IList<ClientGeneralTrackGroup> Groups { get; }
        /// <summary>
        /// Emits one JSON object with the properties in a fixed order; the deserializers match by
        /// name, so reading does not depend on this order.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("groups");
            writer.WriteStartArray();
            // Each group is handed to WriteObjectValue, so its JSON shape is defined by
            // ClientGeneralTrackGroup; an empty list writes an empty array.
            foreach (var item in Groups)
            {
                writer.WriteObjectValue(item);
            }
            writer.WriteEndArray();
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads a JToken object by name: unknown properties are skipped, and a repeated name keeps
        /// its later value because each match just overwrites the local. Example:
        /// {"internalName":"a","localizedName":"b","extra":1} yields a default Id, both names set,
        /// and Groups null.
        /// </summary>
        internal static ClientGeneralTrackGroupPlaylist DeserializeClientGeneralTrackGroupPlaylist(JToken element)
        {
            Guid id = default;
            string internalName = null;
            string localizedName = null;
            IList<ClientGeneralTrackGroup> groups = null;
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
                    localizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("groups"))
                {
                    // A fresh list per groups property, so a repeated groups key replaces the
                    // earlier list instead of appending to it; an empty array gives an empty list,
                    // not null.
                    List<ClientGeneralTrackGroup> array = new List<ClientGeneralTrackGroup>();
                    foreach (var item in property.Item2.EnumerateArray())
                    {
                        array.Add(ClientGeneralTrackGroup.DeserializeClientGeneralTrackGroup(item));
                    }
                    groups = array;
                }
            }
            // Resolves to the internal IList constructor, so nothing read from the payload is
            // validated on the way in.
            return new ClientGeneralTrackGroupPlaylist(id, internalName, localizedName, groups);
        }

        /// <summary>
        /// Explicit implementation, reachable only through an IUtf8JsonSerializable reference; it
        /// repeats the Newtonsoft Write property for property and must be edited with it.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("internalName");
            writer.WriteStringValue(InternalName);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("groups");
            writer.WriteStartArray();
            foreach (var item in Groups)
            {
                writer.WriteObjectValue(item);
            }
            writer.WriteEndArray();
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same matching rules as the JToken overload; GetGuid throws when the id is not a GUID
        /// string, and GetString throws when a name holds a non-string value other than null.
        /// </summary>
        internal static ClientGeneralTrackGroupPlaylist DeserializeClientGeneralTrackGroupPlaylist(JsonElement element)
        {
            Guid id = default;
            string internalName = null;
            string localizedName = null;
            IList<ClientGeneralTrackGroup> groups = null;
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
                    localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("groups"))
                {
                    List<ClientGeneralTrackGroup> array = new List<ClientGeneralTrackGroup>();
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        array.Add(ClientGeneralTrackGroup.DeserializeClientGeneralTrackGroup(item));
                    }
                    groups = array;
                }
            }
            return new ClientGeneralTrackGroupPlaylist(id, internalName, localizedName, groups);
        }

        internal class ClientGeneralTrackGroupPlaylistNewtonsoftConverter : JsonConverter<ClientGeneralTrackGroupPlaylist>
        {
            /// <summary>
            /// A null model becomes a JSON null instead of reaching Write, which would dereference
            /// it.
            /// </summary>
            public override void WriteJson(JsonWriter writer, ClientGeneralTrackGroupPlaylist model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                model.Write(writer);
            }

            #region Implementation of JsonConverter<ClientGeneralTrackGroupPlaylist>

            /// <summary>
            /// existingValue and hasExistingValue are ignored, so every read builds a new playlist
            /// rather than filling an existing one.
            /// </summary>
            public override ClientGeneralTrackGroupPlaylist ReadJson(JsonReader reader, Type typeToConvert, ClientGeneralTrackGroupPlaylist existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                // JObject.Load only accepts an object token, so an array at this position
                // throws.
                JToken token = JObject.Load(reader);
                return DeserializeClientGeneralTrackGroupPlaylist(token);
            }
            #endregion
        }

        /// <inheritdoc/>
        internal class ClientGeneralTrackGroupPlaylistConverter : System.Text.Json.Serialization.JsonConverter<ClientGeneralTrackGroupPlaylist>
        {
            /// <summary>
            /// By default System.Text.Json writes null itself for a null reference without calling
            /// the converter, so the model is passed straight to WriteObjectValue.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, ClientGeneralTrackGroupPlaylist model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            #region Implementation of System.Text.Json.Serialization.JsonConverter<ClientGeneralTrackGroupPlaylist>

            public override ClientGeneralTrackGroupPlaylist Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using JsonDocument document = JsonDocument.ParseValue(ref reader);
                // ParseValue consumes exactly one JSON value and leaves the reader after it;
                // GetString returns new strings, so the result does not refer to the document that
                // the using statement disposes.
                return DeserializeClientGeneralTrackGroupPlaylist(document.RootElement);
            }
            #endregion
        }
    }
}
