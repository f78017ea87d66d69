/*
 * Serializes and deserializes a playlist paired with its track list along a Newtonsoft path over
 * JsonWriter and JToken and a System.Text.Json path over Utf8JsonWriter and JsonElement. Writing
 * nests the playlist and each track through WriteObjectValue. Reading passes the nested object to
 * the matching ClientPlaylist.DeserializeClientPlaylist overload and each array item to
 * ClientGeneralTrack's deserializer. The nested converter classes connect each serializer to these
 * methods.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Text.Json;
using Azure.Core;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
using NewtonsoftJsonSerialization = Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions;
using static Welrito.Mobile.RestClient.Internal.NewtonsoftCompatibilityExtensions;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class ClientPlaylistWithClientGeneralTracks : INewtonsoftJsonSerializable
    {
        /// <summary>
        /// Both properties are written without null checks; the public constructor rejects null for
        /// each, so objects built through it start with a playlist and a track list to emit. An
        /// empty track list writes "generalTracks":[].
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("playlist");
            writer.WriteObjectValue(Playlist);
            writer.WritePropertyName("generalTracks");
            writer.WriteStartArray();
            foreach (var item in GeneralTracks)
            {
                writer.WriteObjectValue(item);
            }
            writer.WriteEndArray();
            writer.WriteEndObject();
        }

        /// <summary>
        /// A missing "generalTracks" key leaves the list null, while an empty array yields an empty
        /// List. A repeated key replaces the earlier list because a fresh List is built each time.
        /// Unknown keys are skipped.
        /// </summary>
        internal static ClientPlaylistWithClientGeneralTracks DeserializeClientPlaylistWithClientGeneralTracks(Newtonsoft.Json.Linq.JToken element)
        {
            ClientPlaylist playlist = default;
            IList<ClientGeneralTrack> generalTracks = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("playlist"))
                {
                    // Passing the JToken keeps the whole nested read on the Newtonsoft path, using
                    // the ClientPlaylist overload that takes a JToken.
                    playlist = ClientPlaylist.DeserializeClientPlaylist(property.Item2);
                    continue;
                }
                if (property.NameEquals("generalTracks"))
                {
                    List<ClientGeneralTrack> array = new List<ClientGeneralTrack>();
                    foreach (var item in property.Item2.EnumerateArray())
                    {
                        // Tracks keep their JSON order: an array [a, b] gives a list whose index 0
                        // holds a.
                        array.Add(ClientGeneralTrack.DeserializeClientGeneralTrack(item));
                    }
                    generalTracks = array;
                    continue;
                }
            }
            // The internal constructor stores the built list directly, with no copy and no null
            // checks.
            return new ClientPlaylistWithClientGeneralTracks(playlist, generalTracks);
        }

        internal class ClientPlaylistWithClientGeneralTracksNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ClientPlaylistWithClientGeneralTracks>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, ClientPlaylistWithClientGeneralTracks model, Newtonsoft.Json.JsonSerializer options)
            {
                if(model == null)writer.WriteNull(); else model.Write(writer);
            }

            public override ClientPlaylistWithClientGeneralTracks ReadJson(Newtonsoft.Json.JsonReader reader, System.Type typeToConvert, ClientPlaylistWithClientGeneralTracks existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null returns null before JObject.Load is reached, because that call
                // expects an object token.
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null) return null;
                return ClientPlaylistWithClientGeneralTracks.DeserializeClientPlaylistWithClientGeneralTracks(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        /// <param name="writer"> The JSON writer. </param>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("playlist");
            writer.WriteObjectValue(Playlist);
            writer.WritePropertyName("generalTracks");
            writer.WriteStartArray();
            foreach (var item in GeneralTracks)
            {
                writer.WriteObjectValue(item);
            }
            writer.WriteEndArray();
            writer.WriteEndObject();
        }

        /// <param name="element"> The JSON element to deserialize. </param>
        internal static ClientPlaylistWithClientGeneralTracks DeserializeClientPlaylistWithClientGeneralTracks(JsonElement element)
        {
            ClientPlaylist playlist = default;
            IList<ClientGeneralTrack> generalTracks = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("playlist"))
                {
                    // Same delegation as the Newtonsoft path, through the JsonElement overload of
                    // ClientPlaylist's deserializer.
                    playlist = ClientPlaylist.DeserializeClientPlaylist(property.Value);
                    continue;
                }
                if (property.NameEquals("generalTracks"))
                {
                    List<ClientGeneralTrack> array = new List<ClientGeneralTrack>();
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        array.Add(ClientGeneralTrack.DeserializeClientGeneralTrack(item));
                    }
                    generalTracks = array;
                    continue;
                }
            }
            return new ClientPlaylistWithClientGeneralTracks(playlist, generalTracks);
        }

        internal class ClientPlaylistWithClientGeneralTracksConverter : System.Text.Json.Serialization.JsonConverter<ClientPlaylistWithClientGeneralTracks>
        {
            public override void Write(Utf8JsonWriter writer, ClientPlaylistWithClientGeneralTracks model, JsonSerializerOptions options)
            {
                // WriteObjectValue routes back to the IUtf8JsonSerializable.Write above.
                writer.WriteObjectValue(model);
            }


            public override ClientPlaylistWithClientGeneralTracks Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads the single value under the reader, and the using disposes the
                // parsed document only after the finished object has been returned.
                using var document = JsonDocument.ParseValue(ref reader);
                return ClientPlaylistWithClientGeneralTracks.DeserializeClientPlaylistWithClientGeneralTracks(document.RootElement);
            }
        }
    }
}
