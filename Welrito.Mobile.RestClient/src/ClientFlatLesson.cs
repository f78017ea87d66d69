/*
 * Models a lesson and its ordered exercise-or-explanation entries, and converts it to and from
 * JSON along two parallel paths, one for Newtonsoft.Json and one for System.Text.Json. An
 * attribute on the class points each library at a nested converter. The Newtonsoft converter calls
 * the public Write and the JToken reader, while the System.Text.Json converter goes through
 * WriteObjectValue and the JsonElement reader. Both writers emit the same property names in the
 * same order, and both readers accept properties in any order and build the result through the
 * internal constructor, setting InternalName afterwards. The two writers and two readers mirror
 * each other line for line, so a new property must be added to all four to round-trip.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure.Core;
using Welrito.Mobile.RestClient;
using Welrito.Mobile.RestClient.Internal;

#nullable disable

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// Each attribute binds one library to its nested converter, so JsonConvert and JsonSerializer
    /// both route a ClientFlatLesson through these converters without any converter being
    /// registered in settings or options.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientFlatLessonConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(ClientFlatLessonNewtonsoftConverter))]
    public class ClientFlatLesson : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="ClientFlatLesson"/>. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="localizedName"> The localizedName. </param>
        /// <param name="instrumentGroupId"> The instrumentGroupId. </param>
        /// <param name="instrumentGroupInternalName"> The instrumentGroupInternalName. </param>
        /// <param name="entries"> The entries. </param>
        /// <param name="category"> The category. </param>
        /// <param name="isPremium"> The isPremium. </param>
        /// <param name="isAlwaysAccessible"> The isAlwaysAccessible. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="localizedName"/>, <paramref name="instrumentGroupInternalName"/>, <paramref name="entries"/> or <paramref name="category"/> is null. </exception>
        public ClientFlatLesson(Guid id, string localizedName, Guid instrumentGroupId, string instrumentGroupInternalName, IEnumerable<ClientExerciseOrExplanation> entries, LessonCategory category, bool isPremium, bool isAlwaysAccessible)
        {
            // The four reference arguments are checked in the order localizedName,
            // instrumentGroupInternalName, entries, category, so when several are null the
            // exception names the first of them; for example, a null entries together with a null
            // category reports entries.
            if (localizedName is null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (instrumentGroupInternalName is null)
            {
                throw new ArgumentNullException(nameof(instrumentGroupInternalName));
            }
            if (entries is null)
            {
                throw new ArgumentNullException(nameof(entries));
            }
            if (category is null)
            {
                throw new ArgumentNullException(nameof(category));
            }

            Id = id;
            LocalizedName = localizedName;
            InstrumentGroupId = instrumentGroupId;
            InstrumentGroupInternalName = instrumentGroupInternalName;
            // ToList copies the sequence into a new list, so later changes to the caller's
            // collection do not reach Entries, and a lazy query is enumerated exactly once here.
            Entries = entries.ToList();
            Category = category;
            IsPremium = isPremium;
            IsAlwaysAccessible = isAlwaysAccessible;
        }

        /// <summary> Initializes a new instance of <see cref="ClientFlatLesson"/>. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="localizedName"> The localizedName. </param>
        /// <param name="instrumentGroupId"> The instrumentGroupId. </param>
        /// <param name="instrumentGroupInternalName"> The instrumentGroupInternalName. </param>
        /// <param name="parentId"> The parentId. </param>
        /// <param name="edgeLabel"> The edgeLabel. </param>
        /// <param name="entries"> The entries. </param>
        /// <param name="category"> The category. </param>
        /// <param name="isPremium"> The isPremium. </param>
        /// <param name="isAlwaysAccessible"> The isAlwaysAccessible. </param>
        /// <param name="localizedDescription"> The localizedDescription. </param>
        /// <param name="imageUrl"> The imageUrl. </param>
        internal ClientFlatLesson(Guid id, string localizedName, Guid instrumentGroupId, string instrumentGroupInternalName, Guid? parentId, EdgeLabel edgeLabel, IList<ClientExerciseOrExplanation> entries, LessonCategory category, bool isPremium, bool isAlwaysAccessible, string localizedDescription, string imageUrl)
        {
            // No argument is checked here, and the deserializers pass whatever the JSON held: a
            // property missing from the input arrives as its default, such as Guid.Empty for id or
            // null for entries and category.
            Id = id;
            LocalizedName = localizedName;
            InstrumentGroupId = instrumentGroupId;
            InstrumentGroupInternalName = instrumentGroupInternalName;
            ParentId = parentId;
            EdgeLabel = edgeLabel;
            // The list is stored as given rather than copied, so the list built by the
            // deserializer becomes Entries itself.
            Entries = entries;
            Category = category;
            IsPremium = isPremium;
            IsAlwaysAccessible = isAlwaysAccessible;
            LocalizedDescription = localizedDescription;
            ImageUrl = imageUrl;
        }

        public Guid Id { get; set; }
        public string LocalizedName { get; set; }
        public Guid InstrumentGroupId { get; set; }
        public string InstrumentGroupInternalName { get; set; }
        /// <summary>
        /// ParentId, EdgeLabel, LocalizedDescription, ImageUrl and InternalName have no parameter
        /// in the public constructor, so a lesson built that way has them null until they are
        /// assigned.
        /// </summary>
        public Guid? ParentId { get; set; }
        public EdgeLabel EdgeLabel { get; set; }
        /// <summary>
        /// Entries has no setter, so the list reference is fixed after construction, but its items
        /// can still be added, removed or replaced through IList.
        /// </summary>
        public IList<ClientExerciseOrExplanation> Entries { get; }
        public LessonCategory Category { get; set; }
        public bool IsPremium { get; set; }
        public bool IsAlwaysAccessible { get; set; }
        public string LocalizedDescription { get; set; }
        /// <summary> The lesson's internal name (sent with the lesson's feedback). </summary>
        public string InternalName { get; set; }
        public string ImageUrl { get; set; }

        /// <summary>
        /// Writes the Newtonsoft form. The id, both names, instrumentGroupId, entries, category and
        /// the two flags are written unconditionally. The parent, edge label, description and image
        /// go through Optional.IsDefined, and InternalName goes through a plain null check.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("instrumentGroupId");
            writer.WriteStringValue(InstrumentGroupId);
            writer.WritePropertyName("instrumentGroupInternalName");
            writer.WriteStringValue(InstrumentGroupInternalName);
            // When Optional.IsDefined accepts ParentId, a null value is written as an explicit
            // JSON null rather than left out; when it does not, the property is omitted entirely.
            // The same two-level pattern repeats for edgeLabel, localizedDescription and imageUrl.
            if (Optional.IsDefined(ParentId))
            {
                if (ParentId != null)
                {
                    writer.WritePropertyName("parentId");
                    writer.WriteStringValue(ParentId.Value);
                }
                else
                {
                    writer.WriteNull("parentId");
                }
            }
            if (Optional.IsDefined(EdgeLabel))
            {
                if (EdgeLabel != null)
                {
                    writer.WritePropertyName("edgeLabel");
                    writer.WriteObjectValue(EdgeLabel);
                }
                else
                {
                    writer.WriteNull("edgeLabel");
                }
            }
            // The array keeps the order of Entries, and an empty list is written as an empty JSON
            // array.
            writer.WritePropertyName("entries");
            writer.WriteStartArray();
            foreach (var item in Entries)
            {
                writer.WriteObjectValue(item);
            }
            writer.WriteEndArray();
            writer.WritePropertyName("category");
            writer.WriteObjectValue(Category);
            writer.WritePropertyName("isPremium");
            writer.WriteBooleanValue(IsPremium);
            writer.WritePropertyName("isAlwaysAccessible");
            writer.WriteBooleanValue(IsAlwaysAccessible);
            // InternalName uses only a null check, not the Optional pattern, so a null value is
            // omitted and never written as JSON null; on reading, both absence and null give a
            // null InternalName.
            if (InternalName != null)
            {
                writer.WritePropertyName("internalName");
                writer.WriteStringValue(InternalName);
            }
            if (Optional.IsDefined(LocalizedDescription))
            {
                if (LocalizedDescription != null)
                {
                    writer.WritePropertyName("localizedDescription");
                    writer.WriteStringValue(LocalizedDescription);
                }
                else
                {
                    writer.WriteNull("localizedDescription");
                }
            }
            if (Optional.IsDefined(ImageUrl))
            {
                if (ImageUrl != null)
                {
                    writer.WritePropertyName("imageUrl");
                    writer.WriteStringValue(ImageUrl);
                }
                else
                {
                    writer.WriteNull("imageUrl");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Builds a lesson from a Newtonsoft token in one pass over the properties that
        /// EnumerateObject yields. Each recognized name sets its local and continues, and any other
        /// name is skipped. Properties may come in any order, and if a name repeats, its last
        /// occurrence wins.
        /// </summary>
        internal static ClientFlatLesson DeserializeClientFlatLesson(JToken element)
        {
            // Locals start at their defaults, so a property missing from the JSON leaves
            // Guid.Empty, false or null in the result; for example, a body holding only an id
            // produces a lesson whose localizedName, entries and category are null.
            Guid id = default;
            string localizedName = default;
            Guid instrumentGroupId = default;
            string instrumentGroupInternalName = default;
            // The members that the writers treat as optional are kept in Optional wrappers, and at
            // the end their Value, or ToNullable for parentId, is what reaches the constructor.
            Optional<Guid?> parentId = default;
            Optional<EdgeLabel> edgeLabel = default;
            IList<ClientExerciseOrExplanation> entries = default;
            LessonCategory category = default;
            bool isPremium = default;
            bool isAlwaysAccessible = default;
            Optional<string> localizedDescription = default;
            // internalName is a plain string rather than an Optional, matching the writers' simple
            // null check, and it is applied through an object initializer because the internal
            // constructor has no parameter for it.
            string internalName = null;
            Optional<string> imageUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    // Item2 is the value half of the name/value pair yielded for each property.
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("instrumentGroupId"))
                {
                    instrumentGroupId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("instrumentGroupInternalName"))
                {
                    instrumentGroupInternalName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("parentId"))
                {
                    // The null test must come before GetGuid, since a null token carries no Guid
                    // to read; a JSON null therefore gives a null ParentId.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        parentId = null;
                        continue;
                    }
                    parentId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("edgeLabel"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        edgeLabel = null;
                        continue;
                    }
                    edgeLabel = EdgeLabel.DeserializeEdgeLabel(property.Item2);
                    continue;
                }
                if (property.NameEquals("entries"))
                {
                    // A fresh list is built for the entries property, with each element
                    // deserialized in array order. An empty array gives an empty list, which
                    // differs from the null entries left when the property is absent.
                    List<ClientExerciseOrExplanation> array = new List<ClientExerciseOrExplanation>();
                    foreach (var item in property.Item2.EnumerateArray())
                    {
                        array.Add(ClientExerciseOrExplanation.DeserializeClientExerciseOrExplanation(item));
                    }
                    entries = array;
                    continue;
                }
                if (property.NameEquals("category"))
                {
                    category = LessonCategory.DeserializeLessonCategory(property.Item2);
                    continue;
                }
                if (property.NameEquals("isPremium"))
                {
                    isPremium = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("isAlwaysAccessible"))
                {
                    isAlwaysAccessible = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("internalName"))
                {
                    // Here a null token is handled inline with a conditional instead of a separate
                    // branch, and the result is likewise null.
                    internalName = property.Item2.Type == JTokenType.Null ? null : property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("localizedDescription"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        localizedDescription = null;
                        continue;
                    }
                    localizedDescription = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("imageUrl"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        imageUrl = null;
                        continue;
                    }
                    imageUrl = property.Item2.GetString();
                    continue;
                }
            }
            // The collected values go to the internal constructor without any null checks, and
            // InternalName is assigned by the initializer once the object exists.
            return new ClientFlatLesson(id, localizedName, instrumentGroupId, instrumentGroupInternalName, Optional.ToNullable(parentId), edgeLabel.Value, entries, category, isPremium, isAlwaysAccessible, localizedDescription.Value, imageUrl.Value) { InternalName = internalName };
        }

        /// <summary>
        /// As an explicit interface implementation, this method is reachable only through an
        /// IUtf8JsonSerializable reference. It writes the same properties, in the same order and
        /// with the same null handling, as the Newtonsoft Write above.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("instrumentGroupId");
            writer.WriteStringValue(InstrumentGroupId);
            writer.WritePropertyName("instrumentGroupInternalName");
            writer.WriteStringValue(InstrumentGroupInternalName);
            if (Optional.IsDefined(ParentId))
            {
                if (ParentId != null)
                {
                    writer.WritePropertyName("parentId");
                    writer.WriteStringValue(ParentId.Value);
                }
                else
                {
                    writer.WriteNull("parentId");
                }
            }
            if (Optional.IsDefined(EdgeLabel))
            {
                if (EdgeLabel != null)
                {
                    writer.WritePropertyName("edgeLabel");
                    writer.WriteObjectValue(EdgeLabel);
                }
                else
                {
                    writer.WriteNull("edgeLabel");
                }
            }
            writer.WritePropertyName("entries");
            writer.WriteStartArray();
            foreach (var item in Entries)
            {
                writer.WriteObjectValue(item);
            }
            writer.WriteEndArray();
            writer.WritePropertyName("category");
            writer.WriteObjectValue(Category);
            writer.WritePropertyName("isPremium");
            writer.WriteBooleanValue(IsPremium);
            writer.WritePropertyName("isAlwaysAccessible");
            writer.WriteBooleanValue(IsAlwaysAccessible);
            // As in the Newtonsoft writer, a null InternalName is left out rather than written as
            // JSON null.
            if (InternalName != null)
            {
                writer.WritePropertyName("internalName");
                writer.WriteStringValue(InternalName);
            }
            if (Optional.IsDefined(LocalizedDescription))
            {
                if (LocalizedDescription != null)
                {
                    writer.WritePropertyName("localizedDescription");
                    writer.WriteStringValue(LocalizedDescription);
                }
                else
                {
                    writer.WriteNull("localizedDescription");
                }
            }
            if (Optional.IsDefined(ImageUrl))
            {
                if (ImageUrl != null)
                {
                    writer.WritePropertyName("imageUrl");
                    writer.WriteStringValue(ImageUrl);
                }
                else
                {
                    writer.WriteNull("imageUrl");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Runs the same reading logic over a System.Text.Json element, with JsonProperty.Value in
        /// place of Item2 and ValueKind in place of JTokenType. Defaults, order independence and
        /// last-wins behaviour are identical.
        /// </summary>
        internal static ClientFlatLesson DeserializeClientFlatLesson(JsonElement element)
        {
            Guid id = default;
            string localizedName = default;
            Guid instrumentGroupId = default;
            string instrumentGroupInternalName = default;
            Optional<Guid?> parentId = default;
            Optional<EdgeLabel> edgeLabel = default;
            IList<ClientExerciseOrExplanation> entries = default;
            LessonCategory category = default;
            bool isPremium = default;
            bool isAlwaysAccessible = default;
            Optional<string> localizedDescription = default;
            string internalName = null;
            Optional<string> imageUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                // JsonProperty.NameEquals compares names exactly, so a property spelled "Id" or
                // "ID" is not matched and is skipped like any unknown name.
                if (property.NameEquals("id"))
                {
                    // GetGuid throws FormatException for a string that is not a valid Guid and
                    // InvalidOperationException for a value that is not a string.
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("instrumentGroupId"))
                {
                    instrumentGroupId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("instrumentGroupInternalName"))
                {
                    instrumentGroupInternalName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("parentId"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        parentId = null;
                        continue;
                    }
                    parentId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("edgeLabel"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        edgeLabel = null;
                        continue;
                    }
                    edgeLabel = EdgeLabel.DeserializeEdgeLabel(property.Value);
                    continue;
                }
                if (property.NameEquals("entries"))
                {
                    List<ClientExerciseOrExplanation> array = new List<ClientExerciseOrExplanation>();
                    // EnumerateArray throws InvalidOperationException if the entries value is not
                    // a JSON array, including when it is null.
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        array.Add(ClientExerciseOrExplanation.DeserializeClientExerciseOrExplanation(item));
                    }
                    entries = array;
                    continue;
                }
                if (property.NameEquals("category"))
                {
                    category = LessonCategory.DeserializeLessonCategory(property.Value);
                    continue;
                }
                if (property.NameEquals("isPremium"))
                {
                    // GetBoolean accepts only JSON true or false; any other kind, including a
                    // quoted "true", throws InvalidOperationException.
                    isPremium = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("isAlwaysAccessible"))
                {
                    isAlwaysAccessible = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("internalName"))
                {
                    internalName = property.Value.ValueKind == JsonValueKind.Null ? null : property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("localizedDescription"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        localizedDescription = null;
                        continue;
                    }
                    localizedDescription = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("imageUrl"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        imageUrl = null;
                        continue;
                    }
                    imageUrl = property.Value.GetString();
                    continue;
                }
            }
            // Same construction as the Newtonsoft reader, so both libraries yield equal lessons
            // from equal JSON.
            return new ClientFlatLesson(id, localizedName, instrumentGroupId, instrumentGroupInternalName, Optional.ToNullable(parentId), edgeLabel.Value, entries, category, isPremium, isAlwaysAccessible, localizedDescription.Value, imageUrl.Value) { InternalName = internalName };
        }

        /// <summary>
        /// Serves Newtonsoft.Json: writing delegates to the public Write, and reading loads the
        /// value into a JObject before handing it to the JToken reader.
        /// </summary>
        internal class ClientFlatLessonNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ClientFlatLesson>
        {
            public override void WriteJson(JsonWriter writer, ClientFlatLesson model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model becomes a JSON null, so Write is never invoked on a null instance.
                if (model == null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }

            /// <summary>
            /// Reads the JSON representation of the object.
            /// </summary>
            /// <param name="reader">The <see cref="T:Newtonsoft.Json.JsonReader" /> to read from.</param>
            /// <param name="typeToConvert">Type of the object.</param>
            /// <param name="existingValue">The existing value of object being read.</param>
            /// <param name="hasExistingValue">The existing value has a value.</param>
            /// <param name="options">The calling serializer.</param>
            /// <returns>The object value.</returns>
            public override ClientFlatLesson ReadJson(JsonReader reader, System.Type typeToConvert, ClientFlatLesson existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A null token returns null without loading anything. Otherwise JObject.Load reads
                // the whole object at the reader's position and throws if that token does not
                // start an object. existingValue is ignored, so a new instance is always returned.
                if (reader.TokenType == JsonToken.Null)
                    return null;
                return ClientFlatLesson.DeserializeClientFlatLesson(JObject.Load(reader));
            }
        }

        /// <summary>
        /// Serves System.Text.Json. By default that library handles null itself and does not pass a
        /// null model or a null token to this converter's Write or Read.
        /// </summary>
        internal class ClientFlatLessonConverter : System.Text.Json.Serialization.JsonConverter<ClientFlatLesson>
        {
            public override void Write(Utf8JsonWriter writer, ClientFlatLesson model, JsonSerializerOptions options)
            {
                // The model is handed to WriteObjectValue rather than written property by property
                // here.
                writer.WriteObjectValue(model);
            }
            public override ClientFlatLesson Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using JsonDocument document = JsonDocument.ParseValue(ref reader);
                // ParseValue reads one complete JSON value and leaves the reader past it. The
                // document is disposed when Read returns, after the root element has been turned
                // into a lesson.
                return DeserializeClientFlatLesson(document.RootElement);
            }
        }
    }
}
