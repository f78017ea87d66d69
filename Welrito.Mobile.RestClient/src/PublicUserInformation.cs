/*
 * Models a user's public profile, with email, optional picture and nickname, a playtime in whole
 * seconds and a type string, and converts it to and from JSON with Newtonsoft.Json and
 * System.Text.Json. The class attributes route each library to its nested converter. That
 * converter calls the matching Write method and the DeserializePublicUserInformation overload for
 * the library's token type. Email, playtime and type are always written, while picture and
 * nickname are written only when Optional.IsDefined accepts them. Both write paths and both
 * deserializers mirror each other, so edits must be made in pairs.
 */
#nullable disable

using System;
using System.Text.Json;
using Azure.Core;
using Azure.Core.Pipeline;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// Each attribute serves one library: Newtonsoft.Json reads the first and System.Text.Json the
    /// second.
    /// </summary>
    [JsonConverter(typeof(PublicUserInformationNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(PublicUserInformationConverter))]
    public class PublicUserInformation : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of <see cref="PublicUserInformation"/>. </summary>
        /// <param name="email"></param>
        /// <param name="playtimeInSeconds"></param>
        /// <param name="type"></param>
        /// <exception cref="ArgumentNullException"> <paramref name="email"/> or <paramref name="type"/> is null. </exception>
        public PublicUserInformation(string email, int playtimeInSeconds, string type)
        {
            // Email and type are the two strings that Write emits with no guard, so the public
            // constructor requires both. Picture and nickname stay unset.
            if (email == null)
            {
                throw new ArgumentNullException(nameof(email));
            }
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            Email = email;
            PlaytimeInSeconds = playtimeInSeconds;
            Type = type;
        }

        /// <summary> Initializes a new instance of <see cref="PublicUserInformation"/>. </summary>
        /// <param name="email"></param>
        /// <param name="picture"></param>
        /// <param name="nickname"></param>
        /// <param name="playtimeInSeconds"></param>
        /// <param name="type"></param>
        internal PublicUserInformation(string email, string picture, string nickname, int playtimeInSeconds, string type)
        {
            // Used by both deserializers, with no checks. A payload missing email or type gives
            // null here, and a missing playtimeInSeconds gives 0, the int default.
            Email = email;
            Picture = picture;
            Nickname = nickname;
            PlaytimeInSeconds = playtimeInSeconds;
            Type = type;
        }

        public string Email { get; set; }
        public string Picture { get; set; }
        public string Nickname { get; set; }
        public int PlaytimeInSeconds { get; set; }
        public string Type { get; set; }

        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            // Email is written unconditionally, even when it is null.
            writer.WritePropertyName("email");
            writer.WriteStringValue(Email);
            // Optional strings are written only when Optional.IsDefined accepts them. An accepted
            // null is emitted as an explicit JSON null rather than being skipped.
            if (Optional.IsDefined(Picture))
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
            if (Optional.IsDefined(Nickname))
            {
                if (Nickname != null)
                {
                    writer.WritePropertyName("nickname");
                    writer.WriteStringValue(Nickname);
                }
                else
                {
                    writer.WriteNull("nickname");
                }
            }
            // PlaytimeInSeconds is an int, so it is always written as a number, zero included. As
            // an int it tops out at 2,147,483,647 seconds, roughly 68 years.
            writer.WritePropertyName("playtimeInSeconds");
            writer.WriteNumberValue(PlaytimeInSeconds);
            writer.WritePropertyName("type");
            // Type is written unconditionally, like email, and closes the object in a fixed key
            // order.
            writer.WriteStringValue(Type);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads the Newtonsoft token form. Each key selects one branch, unknown keys are skipped,
        /// and a repeated key's last value overwrites earlier ones.
        /// </summary>
        internal static PublicUserInformation DeserializePublicUserInformation(JToken element)
        {
            string email = default;
            Optional<string> picture = default;
            Optional<string> nickname = default;
            int playtimeInSeconds = default;
            string type = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("email"))
                {
                    email = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("picture"))
                {
                    // An explicit JSON null is stored as a null value without calling GetString on
                    // the null token.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        picture = null;
                        continue;
                    }
                    picture = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("nickname"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        nickname = null;
                        continue;
                    }
                    nickname = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("playtimeInSeconds"))
                {
                    // Read as a 32-bit integer to match the int property, so fractional or larger
                    // values are not represented by this model.
                    playtimeInSeconds = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("type"))
                {
                    type = property.Item2.GetString();
                    continue;
                }
            }
            // Picture and nickname are unwrapped from their Optional holders. The internal
            // constructor is used, so a missing email or type is not rejected here.
            return new PublicUserInformation(email, picture.Value, nickname.Value, playtimeInSeconds, type);
        }

        /// <summary>
        /// A null model is written as a JSON null, and a JSON null token is read as a null model,
        /// so neither case reaches Write or the deserializer.
        /// </summary>
        internal class PublicUserInformationNewtonsoftConverter : JsonConverter<PublicUserInformation>
        {
            public override void WriteJson(JsonWriter writer, PublicUserInformation model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                model.Write(writer);
            }

            public override PublicUserInformation ReadJson(JsonReader reader, Type typeToConvert, PublicUserInformation existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                // JObject.Load consumes the whole object at the reader's position. A token that
                // does not start an object makes it throw.
                var document = JObject.Load(reader);
                return DeserializePublicUserInformation(document);
            }
        }
        /// <summary>
        /// An explicit interface implementation with the same keys, guards and order as
        /// Write(JsonWriter), so both libraries produce the same JSON shape.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("email");
            writer.WriteStringValue(Email);
            if (Optional.IsDefined(Picture))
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
            if (Optional.IsDefined(Nickname))
            {
                if (Nickname != null)
                {
                    writer.WritePropertyName("nickname");
                    writer.WriteStringValue(Nickname);
                }
                else
                {
                    writer.WriteNull("nickname");
                }
            }
            writer.WritePropertyName("playtimeInSeconds");
            writer.WriteNumberValue(PlaytimeInSeconds);
            writer.WritePropertyName("type");
            writer.WriteStringValue(Type);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The JsonElement counterpart of the JToken overload, used by the System.Text.Json
        /// converter. It treats unknown, repeated, null and missing keys the same way.
        /// </summary>
        internal static PublicUserInformation DeserializePublicUserInformation(JsonElement element)
        {
            string email = default;
            Optional<string> picture = default;
            Optional<string> nickname = default;
            int playtimeInSeconds = default;
            string type = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("email"))
                {
                    email = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("picture"))
                {
                    // ValueKind plays the role that JTokenType plays in the other overload, so an
                    // explicit null is recognized before GetString is called.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        picture = null;
                        continue;
                    }
                    picture = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("nickname"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        nickname = null;
                        continue;
                    }
                    nickname = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("playtimeInSeconds"))
                {
                    playtimeInSeconds = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("type"))
                {
                    type = property.Value.GetString();
                    continue;
                }
            }
            return new PublicUserInformation(email, picture.Value, nickname.Value, playtimeInSeconds, type);
        }

        internal class PublicUserInformationConverter : System.Text.Json.Serialization.JsonConverter<PublicUserInformation>
        {
            public override void Write(Utf8JsonWriter writer, PublicUserInformation model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }

            public override PublicUserInformation Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads exactly one JSON value from the reader's position. The document
                // is disposed when Read returns, after the strings and number have been copied
                // into the new model.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializePublicUserInformation(document.RootElement);
            }
        }
    }
}
