/*
 * Carries one user search hit (an id, a nickname, an optional picture and an identity identifier)
 * and converts it to and from JSON with either System.Text.Json or Newtonsoft.Json. The two
 * attributes on the class send each serializer to its own nested converter. Writing goes through
 * one of the two Write methods, which emit the same properties in the same order. Reading loads
 * the value into a JsonDocument or a JObject and passes it to the matching
 * DeserializeUserSearchResult overload. Both readers accept properties in any order, skip names
 * they do not know, and build the result through the internal constructor, which has none of the
 * public constructor's null checks.
 */
#pragma warning disable

using System;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// Each library reads only its own attribute type, so both are needed for the two serializers
    /// to reach the custom converters.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(UserSearchResultConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(UserSearchResultNewtonsoftConverter))]
    public class UserSearchResult : INewtonsoftJsonSerializable, Azure.Core.IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="UserSearchResult"/>. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="nickname"> The nickname. </param>
        /// <param name="identityIdentifier"> The identity identifier. </param>
        /// <exception cref="global::System.ArgumentNullException"> <paramref name="nickname"/> or <paramref name="identityIdentifier"/> is null. </exception>
        public UserSearchResult(global::System.Guid id, string nickname, string identityIdentifier)
        {
            Id = id;
            // Only null is rejected here; empty strings pass, and Picture is left unset by this
            // constructor.
            if (nickname == null)
            {
                throw new global::System.ArgumentNullException(nameof(nickname));
            }
            if (identityIdentifier == null)
            {
                throw new global::System.ArgumentNullException(nameof(identityIdentifier));
            }
            Nickname = nickname;
            IdentityIdentifier = identityIdentifier;
        }
        /// <summary> Initializes a new instance of <see cref="UserSearchResult"/>. </summary>
        /// <param name="id"> The id. </param>
        /// <param name="nickname"> The nickname. </param>
        /// <param name="picture"> The picture. </param>
        /// <param name="identityIdentifier"> The identity identifier. </param>
        internal UserSearchResult(global::System.Guid id, string nickname, string picture, string identityIdentifier)
        {
            // Both deserializers use this constructor, and it stores whatever it gets, so JSON
            // without "nickname" or "identityIdentifier" gives null properties instead of an
            // ArgumentNullException.
            Id = id;
            Nickname = nickname;
            Picture = picture;
            IdentityIdentifier = identityIdentifier;
        }
        /// <summary> The id. </summary>
        public global::System.Guid Id { get; set; }
        /// <summary> The nickname. </summary>
        public string Nickname { get; set; }
        /// <summary> The picture. </summary>
        public string Picture { get; set; }
        /// <summary> The identity identifier. </summary>
        public string IdentityIdentifier { get; set; }

        internal class UserSearchResultNewtonsoftConverter : Newtonsoft.Json.JsonConverter<UserSearchResult>
        {
            /// <summary>
            /// A null model becomes a JSON null token; any other model writes itself through the
            /// public Write(JsonWriter) below.
            /// </summary>
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, UserSearchResult model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model is null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }
            /// <summary>
            /// existingValue and hasExistingValue are ignored, so a new instance is returned even
            /// when Newtonsoft offers one to populate.
            /// </summary>
            public override UserSearchResult ReadJson(Newtonsoft.Json.JsonReader reader, global::System.Type typeToConvert, UserSearchResult existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                    return null;
                // JObject.Load expects the reader to be on an object; a non-object token throws.
                return DeserializeUserSearchResult(Newtonsoft.Json.Linq.JObject.Load(reader));
            }
        }

        internal class UserSearchResultConverter : System.Text.Json.Serialization.JsonConverter<UserSearchResult>
        {
            public override void Write(System.Text.Json.Utf8JsonWriter writer, UserSearchResult model, System.Text.Json.JsonSerializerOptions options)
            {
                // The options are not passed on, so a naming policy set on the serializer does not
                // change the fixed property names written by the model.
                writer.WriteObjectValue(model);
            }
            public override UserSearchResult Read(ref System.Text.Json.Utf8JsonReader reader, global::System.Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
            {
                // ParseValue reads exactly one complete JSON value and moves the reader past it.
                // The document is disposed when Read returns, so the element must be fully mapped
                // first; the deserializer copies out the Guid and the strings before that happens.
                using var document = System.Text.Json.JsonDocument.ParseValue(ref reader);
                return DeserializeUserSearchResult(document.RootElement);
            }
        }

        /// <summary>
        /// This is an explicit interface implementation, so it is reached only through an
        /// IUtf8JsonSerializable reference. Its output must match the Newtonsoft Write below key
        /// for key.
        /// </summary>
        void Azure.Core.IUtf8JsonSerializable.Write(System.Text.Json.Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            // The Guid is written as a JSON string, e.g. "0f8fad5b-d9cb-469f-a165-70867728950e",
            // which GetGuid reads back on the way in.
            writer.WriteStringValue(Id);
            writer.WritePropertyName("nickname");
            writer.WriteStringValue(Nickname);
            // "picture" is the only member that can be left out: it is written only when
            // Optional.IsDefined accepts the value, and otherwise the key is omitted entirely.
            if (Azure.Core.Optional.IsDefined(Picture))
            {
                if (Picture != null)
                {
                    writer.WritePropertyName("picture");
                    writer.WriteStringValue(Picture);
                }
                else
                {
                    writer.WriteNull("picture");
                }
            }
            // Unlike picture, nickname and identityIdentifier are written with no check, as the
            // last two members before the object is closed.
            writer.WritePropertyName("identityIdentifier");
            writer.WriteStringValue(IdentityIdentifier);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The nested Newtonsoft converter calls this public method. Keep its property names and
        /// order in step with the Utf8JsonWriter version above.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("nickname");
            writer.WriteStringValue(Nickname);
            if (Azure.Core.Optional.IsDefined(Picture))
            {
                if (Picture != null)
                {
                    writer.WritePropertyName("picture");
                    writer.WriteStringValue(Picture);
                }
                else
                {
                    writer.WriteNull("picture");
                }
            }
            writer.WritePropertyName("identityIdentifier");
            writer.WriteStringValue(IdentityIdentifier);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Each property is visited once. When a name repeats, the last occurrence wins, because
        /// each match overwrites the local. If "id" is absent, the id is Guid.Empty.
        /// </summary>
        internal static UserSearchResult DeserializeUserSearchResult(System.Text.Json.JsonElement element)
        {
            System.Guid id = default;
            string nickname = default;
            Azure.Core.Optional<string> picture = default;
            string identityIdentifier = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    // GetGuid throws when the value is not a string that holds a GUID.
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("nickname"))
                {
                    nickname = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("picture"))
                {
                    // An explicit JSON null is recorded as null. Any other value that is not a
                    // string makes GetString throw.
                    if (property.Value.ValueKind == System.Text.Json.JsonValueKind.Null)
                    {
                        picture = null;
                        continue;
                    }
                    picture = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("identityIdentifier"))
                {
                    identityIdentifier = property.Value.GetString();
                    continue;
                }
            }
            // Missing keys reach the constructor as their defaults. For example, {"nickname":"a"}
            // gives Guid.Empty, nickname "a" and a null identityIdentifier.
            return new UserSearchResult(id, nickname, picture.Value, identityIdentifier);
        }

        /// <summary>
        /// This overload applies the same mapping as the JsonElement overload to the JObject that
        /// ReadJson builds. Item1 holds the property name and Item2 its value token.
        /// </summary>
        internal static UserSearchResult DeserializeUserSearchResult(Newtonsoft.Json.Linq.JToken element)
        {
            System.Guid id = default;
            string nickname = default;
            Azure.Core.Optional<string> picture = default;
            string identityIdentifier = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"))
                {
                    id = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("nickname"))
                {
                    nickname = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("picture"))
                {
                    // A null is detected from the token type before GetString is called on the
                    // value.
                    if (property.Item2.Type == Newtonsoft.Json.Linq.JTokenType.Null)
                    {
                        picture = null;
                        continue;
                    }
                    picture = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("identityIdentifier"))
                {
                    identityIdentifier = property.Item2.GetString();
                    continue;
                }
            }
            return new UserSearchResult(id, nickname, picture.Value, identityIdentifier);
        }
    }
}
