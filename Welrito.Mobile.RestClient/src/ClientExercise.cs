#nullable disable

using System;
using System.Text.Json;
using Azure.Core;
using Welrito.Mobile.RestClient.Internal;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// Both attributes route each JSON library to its own nested converter, so either serializer
    /// produces and reads the same property names as the hand-written Write and Deserialize
    /// methods.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientExerciseConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(ClientExerciseNewtonsoftConverter))]
    /// <summary> Represents a client exercise. </summary>
    public class ClientExercise : ClientLessonEntry, INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ClientExercise. </summary>
        /// <param name="id">Identifies the exercise.</param>
        /// <param name="ordinal">The relative position within the lesson.</param>
        /// <param name="lessonId">Identifies the lesson to which the exercise is related.</param>
        /// <param name="discriminator">Discriminates derived type. Possible values: "alertStrings", "validateIntervals", "validateNotes", "validateMelodicContours", "validatePlaybackSpeeds", "validateNoteLengths", "advanced", "broken", "explanation", "overview".</param>
        /// <param name="localizedName">Gets or sets the localized name of the exercise.</param>
        /// <param name="localizedImageUrl">URL to the exercise image in current localization culture.</param>
        /// <param name="generalTrack">When the exercise is advanced, identifies the general track from which it is split off.</param>
        /// <exception cref="ArgumentNullException"> <paramref name="discriminator"/> is null. </exception>
        /// <exception cref="ArgumentNullException"> <paramref name="localizedName"/> is null. </exception>
        /// <exception cref="ArgumentNullException"> <paramref name="localizedImageUrl"/> is null. </exception>
        /// <exception cref="ArgumentNullException"> <paramref name="generalTrack"/> is null. </exception>
        public ClientExercise(Guid id, int ordinal, Guid lessonId, string discriminator, string localizedName, string localizedImageUrl, ClientGeneralTrack generalTrack) : base(id, ordinal, lessonId, discriminator, localizedName, localizedImageUrl)
        {
            // The base constructor is called before this body runs, so these checks come after the
            // base class has already received the same values.
            if (discriminator == null)
            {
                throw new ArgumentNullException(nameof(discriminator));
            }
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (localizedImageUrl == null)
            {
                throw new ArgumentNullException(nameof(localizedImageUrl));
            }
            // generalTrack is required even though its description ties it to advanced exercises.
            // A payload that leaves it out therefore fails here rather than producing an exercise
            // without a track.
            if (generalTrack == null)
            {
                throw new ArgumentNullException(nameof(generalTrack));
            }

            // Only GeneralTrack is stored here; the remaining values are kept by the base
            // constructor.
            GeneralTrack = generalTrack;
        }

        /// <summary> When the exercise is advanced, identifies the general track from which it is split off. </summary>
        public ClientGeneralTrack GeneralTrack { get; set; }

        /// <summary>
        /// Serialize the current instance of <see cref="ClientExercise"/>.
        /// </summary>
        /// <param name="writer">The writer for serialization.</param>
        public void Write(JsonWriter writer)
        {
            // The property order written here is generalTrack first, then the base fields. It
            // matches the Utf8JsonWriter overload below, and both should change together. Readers
            // in this file accept any order.
            writer.WriteStartObject();
            writer.WritePropertyName("generalTrack");
            // GeneralTrack is written as a nested object; it is never null right after
            // construction, but the public setter can later make it null.
            writer.WriteObjectValue(GeneralTrack);
            writer.WritePropertyName("id");
            // Guids are written as JSON strings, which is the form the deserializers read back
            // with GetGuid.
            writer.WriteStringValue(Id);
            writer.WritePropertyName("ordinal");
            writer.WriteNumberValue(Ordinal);
            writer.WritePropertyName("lessonId");
            writer.WriteStringValue(LessonId);
            writer.WritePropertyName("discriminator");
            writer.WriteStringValue(Discriminator);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("localizedImageUrl");
            writer.WriteStringValue(LocalizedImageUrl);
            writer.WriteEndObject();
        }
        
        /// <summary>
        /// Deserializes the JToken to produce a new instance of the <see cref="ClientExercise"/> object.
        /// </summary>
        /// <param name="element">The JToken instance to deserialize.</param>
        /// <returns>A new <see cref="ClientExercise"/> instance.</returns>
        internal static ClientExercise DeserializeClientExercise(JToken element)
        {
            // Each local starts at its default, so a missing Guid or ordinal silently becomes an
            // empty Guid or 0. A missing string or track stays null and makes the constructor
            // throw ArgumentNullException.
            ClientGeneralTrack generalTrack = default;
            Guid id = default;
            int ordinal = default;
            Guid lessonId = default;
            string discriminator = default;
            string localizedName = default;
            string localizedImageUrl = default;
            // Member names are matched exactly, and unrecognized members are skipped. If a name is
            // repeated, the last occurrence wins.
            foreach (var __item__ in element.EnumerateObject())
            {
                if (__item__.NameEquals("generalTrack"))
                {
                    generalTrack = ClientGeneralTrack.DeserializeClientGeneralTrack(__item__.Item2);
                    continue;
                }
                if (__item__.NameEquals("id"))
                {
                    // This overload reads a Newtonsoft token and mirrors the JsonElement overload
                    // below step for step. A change to one should be made in both.
                    id = __item__.Item2.GetGuid();
                    continue;
                }
                if (__item__.NameEquals("ordinal"))
                {
                    ordinal = __item__.Item2.GetInt32();
                    continue;
                }
                if (__item__.NameEquals("lessonId"))
                {
                    lessonId = __item__.Item2.GetGuid();
                    continue;
                }
                if (__item__.NameEquals("discriminator"))
                {
                    discriminator = __item__.Item2.GetString();
                    continue;
                }
                if (__item__.NameEquals("localizedName"))
                {
                    localizedName = __item__.Item2.GetString();
                    continue;
                }
                if (__item__.NameEquals("localizedImageUrl"))
                {
                    localizedImageUrl = __item__.Item2.GetString();
                    continue;
                }
            }
            // Validation happens only here, after the whole object has been read, so a bad payload
            // fails once at the end rather than on the first missing member.
            return new ClientExercise(id, ordinal, lessonId, discriminator, localizedName, localizedImageUrl, generalTrack);
        }

        /// <summary>
        /// This is an explicit interface implementation, reached through IUtf8JsonSerializable; its
        /// output must stay identical to the Newtonsoft Write above.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("generalTrack");
            writer.WriteObjectValue(GeneralTrack);
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("ordinal");
            writer.WriteNumberValue(Ordinal);
            writer.WritePropertyName("lessonId");
            writer.WriteStringValue(LessonId);
            writer.WritePropertyName("discriminator");
            writer.WriteStringValue(Discriminator);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("localizedImageUrl");
            writer.WriteStringValue(LocalizedImageUrl);
            writer.WriteEndObject();
        }
        
        /// <summary>
        /// Deserializes the JsonElement to produce a new instance of the <see cref="ClientExercise"/> object.
        /// </summary>
        /// <param name="element">The JsonElement instance to deserialize.</param>
        /// <returns>A new <see cref="ClientExercise"/> instance.</returns>
        internal static ClientExercise DeserializeClientExercise(JsonElement element)
        {
            ClientGeneralTrack generalTrack = default;
            Guid id = default;
            int ordinal = default;
            Guid lessonId = default;
            string discriminator = default;
            string localizedName = default;
            string localizedImageUrl = default;
            // EnumerateObject on a JsonElement throws InvalidOperationException unless the element
            // is a JSON object.
            foreach (var __item__ in element.EnumerateObject())
            {
                if (__item__.NameEquals("generalTrack"))
                {
                    generalTrack = ClientGeneralTrack.DeserializeClientGeneralTrack(__item__.Value);
                    continue;
                }
                if (__item__.NameEquals("id"))
                {
                    // GetGuid throws FormatException when the string is not a valid Guid.
                    id = __item__.Value.GetGuid();
                    continue;
                }
                if (__item__.NameEquals("ordinal"))
                {
                    // GetInt32 throws when the number has a fraction or falls outside the Int32
                    // range. For example, 2147483648 or 3.5 both fail.
                    ordinal = __item__.Value.GetInt32();
                    continue;
                }
                if (__item__.NameEquals("lessonId"))
                {
                    lessonId = __item__.Value.GetGuid();
                    continue;
                }
                if (__item__.NameEquals("discriminator"))
                {
                    discriminator = __item__.Value.GetString();
                    continue;
                }
                if (__item__.NameEquals("localizedName"))
                {
                    localizedName = __item__.Value.GetString();
                    continue;
                }
                if (__item__.NameEquals("localizedImageUrl"))
                {
                    localizedImageUrl = __item__.Value.GetString();
                    continue;
                }
            }
            return new ClientExercise(id, ordinal, lessonId, discriminator, localizedName, localizedImageUrl, generalTrack);
        }

        internal class ClientExerciseNewtonsoftConverter : JsonConverter<ClientExercise>
        {
            /// <summary>
            /// A null model is written as a JSON null instead of calling Write on a null reference.
            /// </summary>
            public override void WriteJson(JsonWriter writer, ClientExercise model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model is null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }
            public override ClientExercise ReadJson(JsonReader reader, System.Type typeToConvert, ClientExercise existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                // JObject.Load reads the entire current object from the reader before mapping it,
                // so the reader ends up positioned after that object.
                return DeserializeClientExercise(JObject.Load(reader));
            }
        }

        internal class ClientExerciseConverter : System.Text.Json.Serialization.JsonConverter<ClientExercise>
        {
            public override void Write(Utf8JsonWriter writer, ClientExercise model, JsonSerializerOptions options)
            {
                // This goes through the IUtf8JsonSerializable path rather than back through this
                // converter, so it does not recurse.
                writer.WriteObjectValue(model);
            }
            public override ClientExercise Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes exactly one JSON value from the reader. The document is
                // disposed when the method returns, so the element must not escape; the
                // deserializer copies everything it needs before returning.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeClientExercise(document.RootElement);
            }
        }
    }
}
