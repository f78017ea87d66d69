/*
 * Converts a track group to and from JSON for two serializers: System.Text.Json through
 * Utf8JsonWriter and JsonElement, and Newtonsoft.Json through JsonWriter and JToken. The two type
 * attributes send each serializer to a nested converter, and each converter calls the matching
 * Write method or Deserialize overload. Both writers emit the five scalar properties in a fixed
 * order and treat entries as the only optional member. Both readers accept properties in any order
 * and build the model through the internal constructor, which, unlike the public one, does no null
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure.Core;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [Newtonsoft.Json.JsonConverter(typeof(ClientGeneralTrackGroupNewtonsoftConverter))]
    [JsonConverter(typeof(ClientGeneralTrackGroupConverter))]
    public partial class ClientGeneralTrackGroup : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// The five scalar properties are written on every call, even when a value is null, so the
        /// output always carries their names.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("composerName");
            writer.WriteStringValue(ComposerName);
            writer.WritePropertyName("audioUrl");
            writer.WriteStringValue(AudioUrl);
            writer.WritePropertyName("imageUrl");
            writer.WriteStringValue(ImageUrl);
            // The outer check decides whether entries appears at all. An explicit "entries": null
            // is written only for a list that passes this check and is still null, so leaving the
            // property out and writing null stay separate cases in the output.
            if (Optional.IsCollectionDefined(Entries))
            {
                if (Entries != null)
                {
                    writer.WritePropertyName("entries");
                    writer.WriteStartArray();
                    foreach (var item in Entries)
                    {
                        writer.WriteObjectValue(item);
                    }
                    writer.WriteEndArray();
                }
                else
                {
                    writer.WriteNull("entries");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// This is the Newtonsoft counterpart of the method above. Property names, their order and
        /// the rule for entries must be kept in step, or the two serializers would produce
        /// different JSON for the same model.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("composerName");
            writer.WriteStringValue(ComposerName);
            writer.WritePropertyName("audioUrl");
            writer.WriteStringValue(AudioUrl);
            writer.WritePropertyName("imageUrl");
            writer.WriteStringValue(ImageUrl);
            if (Optional.IsCollectionDefined(Entries))
            {
                if (Entries != null)
                {
                    writer.WritePropertyName("entries");
                    writer.WriteStartArray();
                    foreach (var item in Entries)
                    {
                        writer.WriteObjectValue(item);
                    }
                    writer.WriteEndArray();
                }
                else
                {
                    writer.WriteNull("entries");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Builds the model by comparing each property name in turn. Unknown names are skipped, and
        /// when a name repeats, the last occurrence wins. A missing scalar keeps its default:
        /// strings stay null and the id stays default(Guid).
        /// </summary>
        internal static ClientGeneralTrackGroup DeserializeClientGeneralTrackGroup(JsonElement element)
        {
            Guid id = default;
            string localizedName = default;
            string composerName = default;
            string audioUrl = default;
            string imageUrl = default;
            Optional<IList<ClientGeneralTrackGroupEntry>> entries = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    // GetGuid throws unless the value is a string in a GUID format, so a bad id
                    // fails the whole read.
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("composerName"))
                {
                    composerName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("audioUrl"))
                {
                    audioUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("imageUrl"))
                {
                    imageUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("entries"))
                {
                    // An explicit null sets entries to null, while a missing property leaves it at
                    // its default. Optional.ToList therefore receives the difference between the
                    // two.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        entries = null;
                        continue;
                    }
                    List<ClientGeneralTrackGroupEntry> array = new List<ClientGeneralTrackGroupEntry>();
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        // Each element goes to the entry type's own deserializer. A value that is
                        // neither null nor an array makes EnumerateArray throw.
                        array.Add(ClientGeneralTrackGroupEntry.DeserializeClientGeneralTrackGroupEntry(item));
                    }
                    entries = array;
                    continue;
                }
            }
            return new ClientGeneralTrackGroup(id, localizedName, composerName, audioUrl, imageUrl, Optional.ToList(entries));
        }

        /// <summary>
        /// Runs the same steps as the JsonElement overload, but on a JToken through helper
        /// extensions. Each enumerated property carries its value in Item2.
        /// </summary>
        internal static ClientGeneralTrackGroup DeserializeClientGeneralTrackGroup(JToken element)
        {
            Guid id = default;
            string localizedName = default;
            string composerName = default;
            string audioUrl = default;
            string imageUrl = default;
            Optional<IList<ClientGeneralTrackGroupEntry>> entries = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("composerName"))
                {
                    composerName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("audioUrl"))
                {
                    audioUrl = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("imageUrl"))
                {
                    imageUrl = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("entries"))
                {
                    // The null test uses JTokenType here, just as the other overload uses
                    // JsonValueKind. Without it, a null entries value would reach EnumerateArray.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        entries = null;
                        continue;
                    }
                    List<ClientGeneralTrackGroupEntry> array = new List<ClientGeneralTrackGroupEntry>();
                    foreach (var item in property.Item2.EnumerateArray())
                    {
                        array.Add(ClientGeneralTrackGroupEntry.DeserializeClientGeneralTrackGroupEntry(item));
                    }
                    entries = array;
                    continue;
                }
            }
            return new ClientGeneralTrackGroup(id, localizedName, composerName, audioUrl, imageUrl, Optional.ToList(entries));
        }

        internal class ClientGeneralTrackGroupConverter : JsonConverter<ClientGeneralTrackGroup>
        {
            public override void Write(Utf8JsonWriter writer, ClientGeneralTrackGroup model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override ClientGeneralTrackGroup Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using JsonDocument document = JsonDocument.ParseValue(ref reader);
                // ParseValue reads one complete value and moves the reader past it. Disposing the
                // document afterwards is fine because GetString and GetGuid copy their results
                // out. JSON null never reaches Read, since System.Text.Json handles null itself
                // for reference types unless HandleNull is set.
                return DeserializeClientGeneralTrackGroup(document.RootElement);
            }
        }

        internal class ClientGeneralTrackGroupNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ClientGeneralTrackGroup>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, ClientGeneralTrackGroup model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as JSON null instead of calling Write on a null
                // instance.
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                model.Write(writer);
            }
            public override ClientGeneralTrackGroup ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, ClientGeneralTrackGroup existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // JObject.Load requires the reader to be positioned at an object, so a JSON null is
                // returned as a null model first; an array at this point throws.
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                {
                    return null;
                }
                // JObject.Load consumes the whole object, up to its closing brace, and leaves the
                // following tokens for the outer serializer.
                var document = Newtonsoft.Json.Linq.JObject.Load(reader);
                return DeserializeClientGeneralTrackGroup(document);
            }
        }
    }
}
