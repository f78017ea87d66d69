/*
 * Holds an exercise and an explanation side by side and converts the pair to and from JSON with
 * either Newtonsoft.Json or System.Text.Json. The converters registered by the attributes hand
 * writing to the two Write methods and reading to the matching static
 * DeserializeClientExerciseOrExplanation overload; the Newtonsoft path first loads a JObject,
 * while the System.Text.Json path first parses a JsonDocument. On write, each property is emitted
 * only when Optional.IsDefined accepts it. On read, each property may be missing, null or an
 * object, and objects are passed to the ClientExercise or ClientExplanation deserializers. The two
 * properties are independent, and nothing here requires exactly one of them to be set.
 */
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
    /// These attributes route ordinary serializer calls for this type through the nested
    /// converters, so the shape of the JSON is decided by Write and
    /// DeserializeClientExerciseOrExplanation.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientExerciseOrExplanationConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(ClientExerciseOrExplanationNewtonsoftConverter))]
    /// <summary> Represents &lt;see cref=&quot;ClientExercise&quot;/&gt; and &lt;see cref=&quot;ClientExplanation&quot;/&gt; instances at the same time. </summary>
    public class ClientExerciseOrExplanation : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary> Initializes a new instance of ClientExerciseOrExplanation. </summary>
        public ClientExerciseOrExplanation()
        {
        }

        /// <summary> Initializes a new instance of ClientExerciseOrExplanation. </summary>
        /// <param name="exercise"> Gets or sets the concrete exercise. </param>
        /// <param name="explanation"> Gets or sets the concrete explanation. </param>
        internal ClientExerciseOrExplanation(ClientExercise exercise, ClientExplanation explanation)
        {
            // Neither argument is checked, so either or both may be null, unlike the
            // ClientExercise constructor, which throws on null arguments.
            Exercise = exercise;
            Explanation = explanation;
        }

        /// <summary> Gets or sets the concrete exercise. </summary>
        public ClientExercise Exercise { get; set; }
        /// <summary> Gets or sets the concrete explanation. </summary>
        public ClientExplanation Explanation { get; set; }

        /// <summary>
        /// Serialize the current instance of <see cref="ClientExerciseOrExplanation"/>.
        /// </summary>
        /// <param name="writer">The writer for serialization.</param>
        public void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            // The key is omitted entirely when Optional.IsDefined rejects the value; when it
            // accepts it, a null value is written as an explicit "exercise": null instead of being
            // skipped.
            if (Optional.IsDefined(Exercise))
            {
                if (Exercise != null)
                {
                    writer.WritePropertyName("exercise");
                    writer.WriteObjectValue(Exercise);
                }
                else
                {
                    writer.WriteNull("exercise");
                }
            }
            if (Optional.IsDefined(Explanation))
            {
                if (Explanation != null)
                {
                    writer.WritePropertyName("explanation");
                    writer.WriteObjectValue(Explanation);
                }
                else
                {
                    writer.WriteNull("explanation");
                }
            }
            writer.WriteEndObject();
        }
        
        /// <summary>
        /// Deserializes the JToken to produce a new instance of the <see cref="ClientExerciseOrExplanation"/> object.
        /// </summary>
        /// <param name="element">The JToken instance to deserialize.</param>
        /// <returns>A new <see cref="ClientExerciseOrExplanation"/> instance.</returns>
        internal static ClientExerciseOrExplanation DeserializeClientExerciseOrExplanation(JToken element)
        {
            // Both slots start as default Optional values, so a key absent from the payload leaves
            // its slot untouched, and the constructor below receives whatever .Value yields for
            // it.
            Optional<ClientExercise> exercise = default;
            Optional<ClientExplanation> explanation = default;
            // Unrecognised keys are ignored, and if a key appears twice the later value overwrites
            // the earlier one.
            foreach (var __item__ in element.EnumerateObject())
            {
                if (__item__.NameEquals("exercise"))
                {
                    // A JSON null is stored directly and never reaches the nested deserializer,
                    // which enumerates the token as an object.
                    if (__item__.Item2.Type == JTokenType.Null)
                    {
                        exercise = (ClientExercise)null;
                        continue;
                    }
                    // The nested object must carry discriminator, localizedName, localizedImageUrl
                    // and generalTrack, because the ClientExercise constructor throws
                    // ArgumentNullException when any of them stays null.
                    exercise = ClientExercise.DeserializeClientExercise(__item__.Item2);
                    continue;
                }
                if (__item__.NameEquals("explanation"))
                {
                    if (__item__.Item2.Type == JTokenType.Null)
                    {
                        explanation = (ClientExplanation)null;
                        continue;
                    }
                    explanation = ClientExplanation.DeserializeClientExplanation(__item__.Item2);
                    continue;
                }
            }
            return new ClientExerciseOrExplanation(exercise.Value, explanation.Value);
        }

        /// <summary>
        /// This mirrors the Newtonsoft Write key for key and in the same order, so both serializers
        /// emit the same JSON for the same instance.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(Exercise))
            {
                if (Exercise != null)
                {
                    writer.WritePropertyName("exercise");
                    writer.WriteObjectValue(Exercise);
                }
                else
                {
                    writer.WriteNull("exercise");
                }
            }
            if (Optional.IsDefined(Explanation))
            {
                if (Explanation != null)
                {
                    writer.WritePropertyName("explanation");
                    writer.WriteObjectValue(Explanation);
                }
                else
                {
                    writer.WriteNull("explanation");
                }
            }
            writer.WriteEndObject();
        }
        
        /// <summary>
        /// Deserializes the JsonElement to produce a new instance of the <see cref="ClientExerciseOrExplanation"/> object.
        /// </summary>
        /// <param name="element">The JsonElement instance to deserialize.</param>
        /// <returns>A new <see cref="ClientExerciseOrExplanation"/> instance.</returns>
        internal static ClientExerciseOrExplanation DeserializeClientExerciseOrExplanation(JsonElement element)
        {
            Optional<ClientExercise> exercise = default;
            Optional<ClientExplanation> explanation = default;
            foreach (var __item__ in element.EnumerateObject())
            {
                if (__item__.NameEquals("exercise"))
                {
                    // This is the same null handling as the JToken overload, with
                    // JsonValueKind.Null standing in for JTokenType.Null.
                    if (__item__.Value.ValueKind == JsonValueKind.Null)
                    {
                        exercise = (ClientExercise)null;
                        continue;
                    }
                    exercise = ClientExercise.DeserializeClientExercise(__item__.Value);
                    continue;
                }
                if (__item__.NameEquals("explanation"))
                {
                    if (__item__.Value.ValueKind == JsonValueKind.Null)
                    {
                        explanation = (ClientExplanation)null;
                        continue;
                    }
                    explanation = ClientExplanation.DeserializeClientExplanation(__item__.Value);
                    continue;
                }
            }
            return new ClientExerciseOrExplanation(exercise.Value, explanation.Value);
        }

        /// <summary>
        /// A null model is written as a JSON null literal; any other instance goes through the
        /// public Write(JsonWriter).
        /// </summary>
        internal class ClientExerciseOrExplanationNewtonsoftConverter : JsonConverter<ClientExerciseOrExplanation>
        {
            public override void WriteJson(JsonWriter writer, ClientExerciseOrExplanation model, Newtonsoft.Json.JsonSerializer options)
            {
                if (model is null)
                    writer.WriteNull();
                else
                    model.Write(writer);
            }
            public override ClientExerciseOrExplanation ReadJson(JsonReader reader, System.Type typeToConvert, ClientExerciseOrExplanation existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // The payload must be a JSON object or null. JObject.Load throws on an array or a
                // primitive value.
                if (reader.TokenType == JsonToken.Null)
                    return null;
                // existingValue and hasExistingValue are ignored, so each read builds a new
                // instance rather than populating an existing one.
                return DeserializeClientExerciseOrExplanation(JObject.Load(reader));
            }
        }

        internal class ClientExerciseOrExplanationConverter : System.Text.Json.Serialization.JsonConverter<ClientExerciseOrExplanation>
        {
            public override void Write(Utf8JsonWriter writer, ClientExerciseOrExplanation model, JsonSerializerOptions options)
            {
                writer.WriteObjectValue(model);
            }
            public override ClientExerciseOrExplanation Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue consumes exactly one JSON value from the reader's current position
                // and advances past it. The using declaration disposes the document when Read
                // returns, after DeserializeClientExerciseOrExplanation has finished with
                // RootElement.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeClientExerciseOrExplanation(document.RootElement);
            }
        }
    }
}
