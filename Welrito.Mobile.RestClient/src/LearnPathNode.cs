/*
 * Defines the learn-path node model and converts it to and from JSON with both Newtonsoft.Json and
 * System.Text.Json. Each library has a parallel pair of members: a writer that emits a flat JSON
 * object, and a static deserializer that walks the object's properties into locals and then builds
 * the model through the internal constructor. The nested converter classes are the entry points
 * the two serializers reach through the type's attributes. The writers and readers share the same
 * camel-case property names, so JSON written by either writer can be read back by either
 * deserializer.
 */
#nullable disable

using System;
using System.Buffers.Text;
using System.Text.Json;
using Welrito.Mobile.RestClient.Internal;
using Azure.Core;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// Both attributes route serialization through the nested converters, so each library uses the
    /// hand-written property mapping below instead of reflecting over the public properties.
    /// </summary>
    [Newtonsoft.Json.JsonConverter(typeof(LearnPathNode.LearnPathNodeNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(LearnPathNode.LearnPathNodeConverter))]
    public class LearnPathNode : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of LearnPathNode. </summary>
        /// <param name="isEmpty"> The is empty. </param>
        /// <param name="isLesson"> The is lesson. </param>
        /// <param name="isAlwaysAccessible"> The is always accessible. </param>
        /// <param name="isPremium"> The is premium. </param>
        /// <param name="id"> The id. </param>
        /// <param name="ordinal"> The ordinal. </param>
        /// <param name="isCampaignAchievement"> The is campaign achievement. </param>
        /// <param name="isExam"> The is exam. </param>
        /// <param name="nodeName"> The node name. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="nodeName"/> is null. </exception>
        public LearnPathNode(bool isEmpty, bool isLesson, bool isAlwaysAccessible, bool isPremium, Guid id, int ordinal, bool isCampaignAchievement, bool isExam, string nodeName)
        {
            // Only nodeName is checked here; parentId and the other optional strings stay null
            // when this constructor is used.
            if (nodeName == null)
            {
                throw new ArgumentNullException(nameof(nodeName));
            }

            IsEmpty = isEmpty;
            IsLesson = isLesson;
            IsAlwaysAccessible = isAlwaysAccessible;
            IsPremium = isPremium;
            Id = id;
            Ordinal = ordinal;
            IsCampaignAchievement = isCampaignAchievement;
            IsExam = isExam;
            NodeName = nodeName;
        }

        /// <summary> Initializes a new instance of LearnPathNode. </summary>
        /// <param name="isEmpty"> The is empty. </param>
        /// <param name="parentId"> The parent id. </param>
        /// <param name="isLesson"> The is lesson. </param>
        /// <param name="isAlwaysAccessible"> The is always accessible. </param>
        /// <param name="text"> The text. </param>
        /// <param name="imageUrl"> The image url. </param>
        /// <param name="isPremium"> The is premium. </param>
        /// <param name="id"> The id. </param>
        /// <param name="edgeLabel"> The edge label. </param>
        /// <param name="ordinal"> The ordinal. </param>
        /// <param name="isCampaignAchievement"> The is campaign achievement. </param>
        /// <param name="isExam"> The is exam. </param>
        /// <param name="nodeName"> The node name. </param>
        /// <param name="nodeDescription"> The node description. </param>
        /// <param name="nodeImageUrl"> The node image url. </param>
        internal LearnPathNode(bool isEmpty, Guid? parentId, bool isLesson, bool isAlwaysAccessible, string text, string imageUrl, bool isPremium, Guid id, string edgeLabel, int ordinal, bool isCampaignAchievement, bool isExam, string nodeName, string nodeDescription, string nodeImageUrl)
        {
            // Performs no null checks, so both deserializers can build a node whose NodeName is
            // null when the payload lacks "nodeName" or sends it as null, bypassing the public
            // constructor's check.
            IsEmpty = isEmpty;
            ParentId = parentId;
            IsLesson = isLesson;
            IsAlwaysAccessible = isAlwaysAccessible;
            Text = text;
            ImageUrl = imageUrl;
            IsPremium = isPremium;
            Id = id;
            EdgeLabel = edgeLabel;
            Ordinal = ordinal;
            IsCampaignAchievement = isCampaignAchievement;
            IsExam = isExam;
            NodeName = nodeName;
            NodeDescription = nodeDescription;
            NodeImageUrl = nodeImageUrl;
        }

        /// <summary> The is empty. </summary>
        public bool IsEmpty { get; set; }
        /// <summary> The parent id. </summary>
        public Guid? ParentId { get; set; }
        /// <summary> The is lesson. </summary>
        public bool IsLesson { get; set; }
        /// <summary> The is always accessible. </summary>
        public bool IsAlwaysAccessible { get; set; }
        /// <summary> The text. </summary>
        public string Text { get; set; }
        /// <summary> The image url. </summary>
        public string ImageUrl { get; set; }
        /// <summary> The is premium. </summary>
        public bool IsPremium { get; set; }
        /// <summary> The id. </summary>
        public Guid Id { get; set; }
        /// <summary> The edge label. </summary>
        public string EdgeLabel { get; set; }
        /// <summary> The ordinal. </summary>
        public int Ordinal { get; set; }
        /// <summary> The is campaign achievement. </summary>
        public bool IsCampaignAchievement { get; set; }
        /// <summary> The is exam. </summary>
        public bool IsExam { get; set; }
        /// <summary> The node name. </summary>
        public string NodeName { get; set; }
        /// <summary> The node description. </summary>
        public string NodeDescription { get; set; }
        /// <summary> The node image url. </summary>
        public string NodeImageUrl { get; set; }

        /// <summary>
        /// Writes the same property set and order as the System.Text.Json writer through
        /// compatibility helpers. Nine properties are always written: isEmpty, isLesson,
        /// isAlwaysAccessible, isPremium, id, ordinal, isCampaignAchievement, isExam and nodeName.
        /// The other six are written only when Optional.IsDefined accepts their value.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("isEmpty");
            NewtonsoftCompatibilityExtensions.WriteBooleanValue(writer, IsEmpty);
            // This is the pattern used for each optional member (parentId, text, imageUrl,
            // edgeLabel, nodeDescription, nodeImageUrl). When Optional.IsDefined rejects the
            // value, the property is left out of the object entirely.
            if (Optional.IsDefined(ParentId))
            {
                if (ParentId != null)
                {
                    writer.WritePropertyName("parentId");
                    NewtonsoftCompatibilityExtensions.WriteStringValue(writer, ParentId.Value);
                }
                else
                {
                    NewtonsoftCompatibilityExtensions.WriteNull(writer, "parentId");
                }
            }
            writer.WritePropertyName("isLesson");
            NewtonsoftCompatibilityExtensions.WriteBooleanValue(writer, IsLesson);
            writer.WritePropertyName("isAlwaysAccessible");
            NewtonsoftCompatibilityExtensions.WriteBooleanValue(writer, IsAlwaysAccessible);
            if (Optional.IsDefined(Text))
            {
                if (Text != null)
                {
                    writer.WritePropertyName("text");
                    NewtonsoftCompatibilityExtensions.WriteStringValue(writer, Text);
                }
                else
                {
                    NewtonsoftCompatibilityExtensions.WriteNull(writer, "text");
                }
            }
            if (Optional.IsDefined(ImageUrl))
            {
                if (ImageUrl != null)
                {
                    writer.WritePropertyName("imageUrl");
                    NewtonsoftCompatibilityExtensions.WriteStringValue(writer, ImageUrl);
                }
                else
                {
                    NewtonsoftCompatibilityExtensions.WriteNull(writer, "imageUrl");
                }
            }
            writer.WritePropertyName("isPremium");
            NewtonsoftCompatibilityExtensions.WriteBooleanValue(writer, IsPremium);
            writer.WritePropertyName("id");
            // The Guid is emitted as a JSON string, so readers must parse it with a GUID reader
            // rather than as a number.
            NewtonsoftCompatibilityExtensions.WriteStringValue(writer, Id);
            if (Optional.IsDefined(EdgeLabel))
            {
                if (EdgeLabel != null)
                {
                    writer.WritePropertyName("edgeLabel");
                    NewtonsoftCompatibilityExtensions.WriteStringValue(writer, EdgeLabel);
                }
                else
                {
                    NewtonsoftCompatibilityExtensions.WriteNull(writer, "edgeLabel");
                }
            }
            writer.WritePropertyName("ordinal");
            // Ordinal is written as a JSON number, matching the Int32 read in the deserializers.
            NewtonsoftCompatibilityExtensions.WriteNumberValue(writer, Ordinal);
            writer.WritePropertyName("isCampaignAchievement");
            NewtonsoftCompatibilityExtensions.WriteBooleanValue(writer, IsCampaignAchievement);
            writer.WritePropertyName("isExam");
            NewtonsoftCompatibilityExtensions.WriteBooleanValue(writer, IsExam);
            writer.WritePropertyName("nodeName");
            // nodeName is written without a definedness check, unlike the optional strings that
            // follow it.
            NewtonsoftCompatibilityExtensions.WriteStringValue(writer, NodeName);
            if (Optional.IsDefined(NodeDescription))
            {
                if (NodeDescription != null)
                {
                    writer.WritePropertyName("nodeDescription");
                    NewtonsoftCompatibilityExtensions.WriteStringValue(writer, NodeDescription);
                }
                else
                {
                    NewtonsoftCompatibilityExtensions.WriteNull(writer, "nodeDescription");
                }
            }
            if (Optional.IsDefined(NodeImageUrl))
            {
                if (NodeImageUrl != null)
                {
                    writer.WritePropertyName("nodeImageUrl");
                    NewtonsoftCompatibilityExtensions.WriteStringValue(writer, NodeImageUrl);
                }
                else
                {
                    NewtonsoftCompatibilityExtensions.WriteNull(writer, "nodeImageUrl");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Unknown property names fall through every branch and are ignored. If a name repeats, the
        /// later value overwrites the earlier one. Properties that are absent keep their initial
        /// values: false for the flags, 0 for ordinal, the default Guid for id, and null for
        /// nodeName.
        /// </summary>
        internal static LearnPathNode DeserializeLearnPathNode(Newtonsoft.Json.Linq.JToken element)
        {
            bool isEmpty = false;
            // Optional members are held in Optional wrappers so an explicit JSON null can be kept
            // apart from an absent property until construction; required members use plain locals
            // with defaults.
            Optional<Guid?> parentId = default;
            bool isLesson = false;
            bool isAlwaysAccessible = false;
            Optional<string> text = default;
            Optional<string> imageUrl = default;
            bool isPremium = false;
            Guid id = default;
            Optional<string> edgeLabel = default;
            int ordinal = 0;
            bool isCampaignAchievement = false;
            bool isExam = false;
            string nodeName = null;
            Optional<string> nodeDescription = default;
            Optional<string> nodeImageUrl = default;
            // Matches on each property name in turn, so the order of properties in the JSON does
            // not matter.
            foreach ((string, Newtonsoft.Json.Linq.JToken) property in NewtonsoftCompatibilityExtensions.EnumerateObject(element))
            {
                if (NewtonsoftCompatibilityExtensions.NameEquals(property, "isEmpty"))
                {
                    isEmpty = NewtonsoftCompatibilityExtensions.GetBoolean(property.Item2);
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "parentId"))
                {
                    // Checks for a null token before calling GetGuid, so "parentId": null maps to
                    // a null parent instead of failing the GUID parse.
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        parentId = null;
                    }
                    else
                    {
                        parentId = NewtonsoftCompatibilityExtensions.GetGuid(property.Item2);
                    }
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "isLesson"))
                {
                    isLesson = NewtonsoftCompatibilityExtensions.GetBoolean(property.Item2);
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "isAlwaysAccessible"))
                {
                    isAlwaysAccessible = NewtonsoftCompatibilityExtensions.GetBoolean(property.Item2);
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "text"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        text = null;
                    }
                    else
                    {
                        text = NewtonsoftCompatibilityExtensions.GetString(property.Item2);
                    }
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "imageUrl"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        imageUrl = null;
                    }
                    else
                    {
                        imageUrl = NewtonsoftCompatibilityExtensions.GetString(property.Item2);
                    }
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "isPremium"))
                {
                    isPremium = NewtonsoftCompatibilityExtensions.GetBoolean(property.Item2);
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "id"))
                {
                    // If "id" is absent, id keeps the default Guid; nothing here rejects that
                    // case.
                    id = NewtonsoftCompatibilityExtensions.GetGuid(property.Item2);
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "edgeLabel"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        edgeLabel = null;
                    }
                    else
                    {
                        edgeLabel = NewtonsoftCompatibilityExtensions.GetString(property.Item2);
                    }
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "ordinal"))
                {
                    ordinal = NewtonsoftCompatibilityExtensions.GetInt32(property.Item2);
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "isCampaignAchievement"))
                {
                    isCampaignAchievement = NewtonsoftCompatibilityExtensions.GetBoolean(property.Item2);
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "isExam"))
                {
                    isExam = NewtonsoftCompatibilityExtensions.GetBoolean(property.Item2);
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "nodeName"))
                {
                    // nodeName is read without a null-token check, unlike the optional strings.
                    nodeName = NewtonsoftCompatibilityExtensions.GetString(property.Item2);
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "nodeDescription"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        nodeDescription = null;
                    }
                    else
                    {
                        nodeDescription = NewtonsoftCompatibilityExtensions.GetString(property.Item2);
                    }
                }
                else if (NewtonsoftCompatibilityExtensions.NameEquals(property, "nodeImageUrl"))
                {
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        nodeImageUrl = null;
                    }
                    else
                    {
                        nodeImageUrl = NewtonsoftCompatibilityExtensions.GetString(property.Item2);
                    }
                }
            }
            // Unwraps every Optional and converts parentId to a nullable Guid, then hands all
            // fifteen values to the internal constructor, so no argument is validated at this
            // point.
            return new LearnPathNode(isEmpty, Optional.ToNullable(parentId), isLesson, isAlwaysAccessible, text.Value, imageUrl.Value, isPremium, id, edgeLabel.Value, ordinal, isCampaignAchievement, isExam, nodeName, nodeDescription.Value, nodeImageUrl.Value);
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can be called only through an
        /// IUtf8JsonSerializable reference. The public Write is the Newtonsoft counterpart.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("isEmpty");
            writer.WriteBooleanValue(IsEmpty);
            if (Optional.IsDefined(ParentId))
            {
                if (ParentId != null)
                {
                    writer.WritePropertyName("parentId");
                    // Utf8JsonWriter writes a Guid as its 36-character hyphenated string form.
                    writer.WriteStringValue(ParentId.Value);
                }
                else
                {
                    writer.WriteNull("parentId");
                }
            }
            writer.WritePropertyName("isLesson");
            writer.WriteBooleanValue(IsLesson);
            writer.WritePropertyName("isAlwaysAccessible");
            writer.WriteBooleanValue(IsAlwaysAccessible);
            if (Optional.IsDefined(Text))
            {
                if (Text != null)
                {
                    writer.WritePropertyName("text");
                    writer.WriteStringValue(Text);
                }
                else
                {
                    writer.WriteNull("text");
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
            writer.WritePropertyName("isPremium");
            writer.WriteBooleanValue(IsPremium);
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            if (Optional.IsDefined(EdgeLabel))
            {
                if (EdgeLabel != null)
                {
                    writer.WritePropertyName("edgeLabel");
                    writer.WriteStringValue(EdgeLabel);
                }
                else
                {
                    writer.WriteNull("edgeLabel");
                }
            }
            writer.WritePropertyName("ordinal");
            // Emits the int as a JSON number. The value can be negative, since nothing restricts
            // its range.
            writer.WriteNumberValue(Ordinal);
            writer.WritePropertyName("isCampaignAchievement");
            writer.WriteBooleanValue(IsCampaignAchievement);
            writer.WritePropertyName("isExam");
            writer.WriteBooleanValue(IsExam);
            writer.WritePropertyName("nodeName");
            // Utf8JsonWriter writes a null string as the JSON null literal, so a null NodeName
            // produces "nodeName": null.
            writer.WriteStringValue(NodeName);
            if (Optional.IsDefined(NodeDescription))
            {
                if (NodeDescription != null)
                {
                    writer.WritePropertyName("nodeDescription");
                    writer.WriteStringValue(NodeDescription);
                }
                else
                {
                    writer.WriteNull("nodeDescription");
                }
            }
            if (Optional.IsDefined(NodeImageUrl))
            {
                if (NodeImageUrl != null)
                {
                    writer.WritePropertyName("nodeImageUrl");
                    writer.WriteStringValue(NodeImageUrl);
                }
                else
                {
                    writer.WriteNull("nodeImageUrl");
                }
            }
            writer.WriteEndObject();
        }

        /// <summary>
        /// Follows the same steps as the Newtonsoft overload, but the JsonElement accessors throw
        /// on mismatched kinds. EnumerateObject throws InvalidOperationException when the element
        /// is not an object, including a JSON null.
        /// </summary>
        internal static LearnPathNode DeserializeLearnPathNode(JsonElement element)
        {
            bool isEmpty = false;
            Optional<Guid?> parentId = default;
            bool isLesson = false;
            bool isAlwaysAccessible = false;
            Optional<string> text = default;
            Optional<string> imageUrl = default;
            bool isPremium = false;
            Guid id = default;
            Optional<string> edgeLabel = default;
            int ordinal = 0;
            bool isCampaignAchievement = false;
            bool isExam = false;
            string nodeName = null;
            Optional<string> nodeDescription = default;
            Optional<string> nodeImageUrl = default;
            foreach (JsonProperty property in element.EnumerateObject())
            {
                if (property.NameEquals("isEmpty"))
                {
                    // GetBoolean throws InvalidOperationException unless the value is the literal
                    // true or false. For example, "isEmpty": null or "isEmpty": 1 fails.
                    isEmpty = property.Value.GetBoolean();
                }
                else if (property.NameEquals("parentId"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        parentId = null;
                    }
                    else
                    {
                        // GetGuid throws FormatException when the string is not a valid GUID, and
                        // InvalidOperationException when the value is not a string.
                        parentId = property.Value.GetGuid();
                    }
                }
                else if (property.NameEquals("isLesson"))
                {
                    isLesson = property.Value.GetBoolean();
                }
                else if (property.NameEquals("isAlwaysAccessible"))
                {
                    isAlwaysAccessible = property.Value.GetBoolean();
                }
                else if (property.NameEquals("text"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        text = null;
                    }
                    else
                    {
                        text = property.Value.GetString();
                    }
                }
                else if (property.NameEquals("imageUrl"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        imageUrl = null;
                    }
                    else
                    {
                        imageUrl = property.Value.GetString();
                    }
                }
                else if (property.NameEquals("isPremium"))
                {
                    isPremium = property.Value.GetBoolean();
                }
                else if (property.NameEquals("id"))
                {
                    // A malformed or non-string id fails here in the same way, and the whole read
                    // aborts.
                    id = property.Value.GetGuid();
                }
                else if (property.NameEquals("edgeLabel"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        edgeLabel = null;
                    }
                    else
                    {
                        edgeLabel = property.Value.GetString();
                    }
                }
                else if (property.NameEquals("ordinal"))
                {
                    // GetInt32 throws FormatException when the number does not fit an Int32 or has
                    // a fractional part. For example, 2147483648 or 1.5 fails, while 2147483647
                    // succeeds.
                    ordinal = property.Value.GetInt32();
                }
                else if (property.NameEquals("isCampaignAchievement"))
                {
                    isCampaignAchievement = property.Value.GetBoolean();
                }
                else if (property.NameEquals("isExam"))
                {
                    isExam = property.Value.GetBoolean();
                }
                else if (property.NameEquals("nodeName"))
                {
                    // GetString returns null for a JSON null, so "nodeName": null yields a node
                    // with a null NodeName rather than an exception.
                    nodeName = property.Value.GetString();
                }
                else if (property.NameEquals("nodeDescription"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        nodeDescription = null;
                    }
                    else
                    {
                        nodeDescription = property.Value.GetString();
                    }
                }
                else if (property.NameEquals("nodeImageUrl"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        nodeImageUrl = null;
                    }
                    else
                    {
                        nodeImageUrl = property.Value.GetString();
                    }
                }
            }
            // Builds the node through the internal constructor, so a missing or null nodeName is
            // accepted here, unlike with the public constructor.
            return new LearnPathNode(isEmpty, Optional.ToNullable(parentId), isLesson, isAlwaysAccessible, text.Value, imageUrl.Value, isPremium, id, edgeLabel.Value, ordinal, isCampaignAchievement, isExam, nodeName, nodeDescription.Value, nodeImageUrl.Value);
        }

        /// <summary>
        /// Writes a JSON null for a null model and reads it back as null; reading otherwise loads
        /// a JObject, so a non-object token at this position throws.
        /// </summary>
        internal class LearnPathNodeNewtonsoftConverter : Newtonsoft.Json.JsonConverter<LearnPathNode>
        {
            /// <summary>
            /// A null model becomes the JSON null literal. Otherwise the model's own Newtonsoft
            /// Write emits the full object.
            /// </summary>
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, LearnPathNode model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null) writer.WriteNull();
                else model.Write(writer);
            }

            /// <summary>
            /// existingValue and hasExistingValue are ignored, so every successful read returns a
            /// new instance rather than populating an existing one.
            /// </summary>
            public override LearnPathNode ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, LearnPathNode existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null) return null;
                return DeserializeLearnPathNode(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        /// <summary>
        /// HandleNull is not overridden, so System.Text.Json handles null values of this reference
        /// type itself and does not call Read or Write for them.
        /// </summary>
        internal class LearnPathNodeConverter : System.Text.Json.Serialization.JsonConverter<LearnPathNode>
        {
            public override void Write(Utf8JsonWriter writer, LearnPathNode model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override LearnPathNode Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes exactly one complete JSON value and leaves the reader
                // positioned on its last token, as a converter must. The element is fully read
                // into the new model before the using declaration disposes the document, which
                // would otherwise invalidate RootElement.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeLearnPathNode(document.RootElement);
            }
        }
    }
}
