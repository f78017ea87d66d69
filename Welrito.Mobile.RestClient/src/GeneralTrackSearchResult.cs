/*
 * Turns one track search hit to and from JSON in either Newtonsoft or System.Text.Json, through
 * the hand-written members below rather than reflection-based mapping. Each library has a pair of
 * code paths: a Write that emits a fixed key order, and a static Deserialize that walks the object
 * and passes what it found to the internal constructor. The converter classes at the end are the
 * entry points each library calls; they only handle JSON null and parsing, then hand off to those
 * methods. Eight fields are required, and composerFirstname is the only optional key.
 */
#nullable disable

using System;
using System.Text.Json;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// Both converter attributes send serialization in either library through the hand-written
    /// members of this class.
    /// </summary>
    [JsonConverter(typeof(GeneralTrackSearchResultNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(GeneralTrackSearchResultConverter))]
    public class GeneralTrackSearchResult : Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Initializes a new instance of <see cref="GeneralTrackSearchResult"/>.
        /// </summary>
        /// <exception cref="ArgumentNullException"> is null. </exception>
        public GeneralTrackSearchResult(Guid generalTrackId, string generalTrackLocalizedName, string composerLastname, string difficultyColor, double difficultyRelativeDifficulty, int difficultyLevel, bool isPremium, string difficultyInternalName)
        {
            // The four required strings are checked in parameter order, so when several are null
            // the exception names the first one, for example generalTrackLocalizedName before
            // difficultyColor. No property is assigned until every check passes.
            if (generalTrackLocalizedName == null)
            {
                throw new ArgumentNullException(nameof(generalTrackLocalizedName));
            }
            if (composerLastname == null)
            {
                throw new ArgumentNullException(nameof(composerLastname));
            }
            if (difficultyColor == null)
            {
                throw new ArgumentNullException(nameof(difficultyColor));
            }
            if (difficultyInternalName == null)
            {
                throw new ArgumentNullException(nameof(difficultyInternalName));
            }

            // ComposerFirstname is not a parameter here, so a model built through this constructor
            // keeps it null until the property is set.
            GeneralTrackId = generalTrackId;
            GeneralTrackLocalizedName = generalTrackLocalizedName;
            ComposerLastname = composerLastname;
            DifficultyColor = difficultyColor;
            DifficultyRelativeDifficulty = difficultyRelativeDifficulty;
            DifficultyLevel = difficultyLevel;
            IsPremium = isPremium;
            DifficultyInternalName = difficultyInternalName;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="GeneralTrackSearchResult"/>.
        /// </summary>
        internal GeneralTrackSearchResult(Guid generalTrackId, string generalTrackLocalizedName, string composerLastname, string composerFirstname, string difficultyColor, double difficultyRelativeDifficulty, int difficultyLevel, bool isPremium, string difficultyInternalName)
        {
            // Unlike the public constructor, this one has no null checks. Both deserializers call
            // it, so a required string missing from the JSON arrives as a null property instead of
            // throwing.
            GeneralTrackId = generalTrackId;
            GeneralTrackLocalizedName = generalTrackLocalizedName;
            ComposerLastname = composerLastname;
            ComposerFirstname = composerFirstname;
            DifficultyColor = difficultyColor;
            DifficultyRelativeDifficulty = difficultyRelativeDifficulty;
            DifficultyLevel = difficultyLevel;
            IsPremium = isPremium;
            DifficultyInternalName = difficultyInternalName;
        }

        /// <summary>
        /// The setters do not repeat the constructor's null checks, so a required string can still
        /// become null after construction.
        /// </summary>
        public Guid GeneralTrackId { get; set; }
        public string GeneralTrackLocalizedName { get; set; }
        public string ComposerLastname { get; set; }
        public string ComposerFirstname { get; set; }
        public string DifficultyColor { get; set; }
        /// <summary>
        /// The relative difficulty is a double and the level an int; the JSON types must match,
        /// because the readers use GetDouble and GetInt32 respectively.
        /// </summary>
        public double DifficultyRelativeDifficulty { get; set; }
        public int DifficultyLevel { get; set; }
        public bool IsPremium { get; set; }
        public string DifficultyInternalName { get; set; }

        /// <summary>
        /// Must stay in step with the Utf8JsonWriter Write below. Required strings are written
        /// without checking, so a null set through a property setter still reaches the writer.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            // Keys are written in a fixed order: id, name, composer last and first names, then the
            // four difficulty and premium fields. Only composerFirstname can be missing from the
            // output.
            writer.WriteStartObject();
            writer.WritePropertyName("generalTrackId");
            writer.WriteStringValue(GeneralTrackId);
            writer.WritePropertyName("generalTrackLocalizedName");
            writer.WriteStringValue(GeneralTrackLocalizedName);
            writer.WritePropertyName("composerLastname");
            writer.WriteStringValue(ComposerLastname);
            // IsDefined decides whether composerFirstname appears at all; the null branch writes
            // an explicit JSON null for a value that passes that check.
            if (Optional.IsDefined(ComposerFirstname))
            {
                if (ComposerFirstname != null)
                {
                    writer.WritePropertyName("composerFirstname");
                    writer.WriteStringValue(ComposerFirstname);
                }
                else
                {
                    writer.WriteNull("composerFirstname");
                }
            }
            // Everything after composerFirstname is written unconditionally, so the object always
            // carries these five keys.
            writer.WritePropertyName("difficultyColor");
            writer.WriteStringValue(DifficultyColor);
            writer.WritePropertyName("difficultyRelativeDifficulty");
            writer.WriteNumberValue(DifficultyRelativeDifficulty);
            writer.WritePropertyName("difficultyLevel");
            writer.WriteNumberValue(DifficultyLevel);
            writer.WritePropertyName("isPremium");
            writer.WriteBooleanValue(IsPremium);
            writer.WritePropertyName("difficultyInternalName");
            writer.WriteStringValue(DifficultyInternalName);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Absent keys leave their defaults: null strings, 0, false and Guid.Empty. Unknown keys
        /// are ignored, and if a key repeats, the last value wins.
        /// </summary>
        internal static GeneralTrackSearchResult DeserializeGeneralTrackSearchResult(JToken element)
        {
            // Each local starts at its type default, which is what the constructor receives for
            // any key the input lacks. For example, {"isPremium":true} alone yields Guid.Empty,
            // three null strings, 0, 0 and true.
            Guid generalTrackId = default;
            string generalTrackLocalizedName = default;
            string composerLastname = default;
            // Only composerFirstname is held in Optional, so that while reading it can tell an
            // absent key from one that was read; the other fields are plain locals.
            Optional<string> composerFirstname = default;
            string difficultyColor = default;
            double difficultyRelativeDifficulty = default;
            int difficultyLevel = default;
            bool isPremium = default;
            string difficultyInternalName = default;
            // The if chain is tried top to bottom for every property. Names matching none of the
            // branches fall through the loop body without effect.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("generalTrackId"))
                {
                    generalTrackId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("generalTrackLocalizedName"))
                {
                    generalTrackLocalizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("composerLastname"))
                {
                    composerLastname = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("composerFirstname"))
                {
                    // Null is checked before GetString, so an explicit JSON null is stored as a
                    // defined null.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        composerFirstname = (string)null;
                        continue;
                    }
                    composerFirstname = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("difficultyColor"))
                {
                    difficultyColor = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("difficultyRelativeDifficulty"))
                {
                    // A JSON integer such as 2 is accepted here and stored as 2.0.
                    difficultyRelativeDifficulty = property.Item2.GetDouble();
                    continue;
                }
                if (property.NameEquals("difficultyLevel"))
                {
                    // Unlike difficultyRelativeDifficulty, this field must fit an int; a value
                    // such as 2.5 does not become 2.
                    difficultyLevel = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("isPremium"))
                {
                    isPremium = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("difficultyInternalName"))
                {
                    difficultyInternalName = property.Item2.GetString();
                    continue;
                }
            }
            // composerFirstname.Value is null when the key is absent and also when it was
            // explicitly null.
            return new GeneralTrackSearchResult(generalTrackId, generalTrackLocalizedName, composerLastname, composerFirstname.Value, difficultyColor, difficultyRelativeDifficulty, difficultyLevel, isPremium, difficultyInternalName);
        }
        /// <summary>
        /// System.Text.Json counterpart of the Newtonsoft Write; the same field order and null
        /// rules apply.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            // Utf8JsonWriter writes a Guid as a string in the hyphenated 36-character form, for
            // example "00000000-0000-0000-0000-000000000000" for an id that was never set.
            writer.WriteStartObject();
            writer.WritePropertyName("generalTrackId");
            writer.WriteStringValue(GeneralTrackId);
            writer.WritePropertyName("generalTrackLocalizedName");
            // Utf8JsonWriter.WriteStringValue writes a JSON null for a null string, so a required
            // name cleared through its setter goes out as "generalTrackLocalizedName": null rather
            // than failing.
            writer.WriteStringValue(GeneralTrackLocalizedName);
            writer.WritePropertyName("composerLastname");
            writer.WriteStringValue(ComposerLastname);
            if (Optional.IsDefined(ComposerFirstname))
            {
                if (ComposerFirstname != null)
                {
                    writer.WritePropertyName("composerFirstname");
                    writer.WriteStringValue(ComposerFirstname);
                }
                else
                {
                    writer.WriteNull("composerFirstname");
                }
            }
            writer.WritePropertyName("difficultyColor");
            writer.WriteStringValue(DifficultyColor);
            writer.WritePropertyName("difficultyRelativeDifficulty");
            // Utf8JsonWriter rejects NaN and infinities with an ArgumentException, so a non-finite
            // relative difficulty stops serialization at this key.
            writer.WriteNumberValue(DifficultyRelativeDifficulty);
            writer.WritePropertyName("difficultyLevel");
            writer.WriteNumberValue(DifficultyLevel);
            writer.WritePropertyName("isPremium");
            writer.WriteBooleanValue(IsPremium);
            writer.WritePropertyName("difficultyInternalName");
            writer.WriteStringValue(DifficultyInternalName);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Same rules as the JToken overload. GetString, GetInt32 and GetDouble throw if a value
        /// has the wrong JSON kind, for example difficultyLevel sent as a string.
        /// </summary>
        internal static GeneralTrackSearchResult DeserializeGeneralTrackSearchResult(JsonElement element)
        {
            // Same defaults as the JToken reader, so both paths give the same model for the same
            // input.
            Guid generalTrackId = default;
            string generalTrackLocalizedName = default;
            string composerLastname = default;
            Optional<string> composerFirstname = default;
            string difficultyColor = default;
            double difficultyRelativeDifficulty = default;
            int difficultyLevel = default;
            bool isPremium = default;
            string difficultyInternalName = default;
            // JsonProperty.NameEquals compares names ordinally and case-sensitively, so a key
            // spelled "GeneralTrackId" is skipped and the id stays Guid.Empty.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("generalTrackId"))
                {
                    // GetGuid throws an InvalidOperationException when the value is not a JSON
                    // string and a FormatException when the string is not a GUID, so a malformed
                    // id aborts the whole read.
                    generalTrackId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("generalTrackLocalizedName"))
                {
                    generalTrackLocalizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("composerLastname"))
                {
                    composerLastname = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("composerFirstname"))
                {
                    // Recording an explicit null marks the Optional as read; the constructor still
                    // receives null in both cases.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        composerFirstname = null;
                        continue;
                    }
                    composerFirstname = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("difficultyColor"))
                {
                    difficultyColor = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("difficultyRelativeDifficulty"))
                {
                    difficultyRelativeDifficulty = property.Value.GetDouble();
                    continue;
                }
                if (property.NameEquals("difficultyLevel"))
                {
                    // GetInt32 throws a FormatException for numbers outside the int range or with
                    // a fraction, for example 2147483648 or 3.5.
                    difficultyLevel = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("isPremium"))
                {
                    // Only the JSON literals true and false are accepted; the string "true" throws
                    // an InvalidOperationException.
                    isPremium = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("difficultyInternalName"))
                {
                    difficultyInternalName = property.Value.GetString();
                    continue;
                }
            }
            // The required fields are passed through unchecked, because the internal constructor
            // does no null checks.
            return new GeneralTrackSearchResult(generalTrackId, generalTrackLocalizedName, composerLastname, composerFirstname.Value, difficultyColor, difficultyRelativeDifficulty, difficultyLevel, isPremium, difficultyInternalName);
        }
        /// <summary>
        /// Newtonsoft calls this converter both for top-level values and for this type nested
        /// inside other models.
        /// </summary>
        internal class GeneralTrackSearchResultNewtonsoftConverter : JsonConverter<GeneralTrackSearchResult>
        {
            /// <summary>
            /// A null model is written as a JSON null token.
            /// </summary>
            public override void WriteJson(JsonWriter writer, GeneralTrackSearchResult model, global::Newtonsoft.Json.JsonSerializer options)
            {
                if (model == null)
                    writer.WriteNull();
                else
                    ((Welrito.Mobile.RestClient.Internal.INewtonsoftJsonSerializable)model).Write(writer);
            }

            /// <summary>
            /// A JSON null yields a null model. Any other token goes to JObject.Load, which throws
            /// unless the reader is on an object. existingValue is ignored, so each call builds a
            /// new instance.
            /// </summary>
            public override GeneralTrackSearchResult ReadJson(JsonReader reader, Type typeToConvert, GeneralTrackSearchResult existingValue, bool hasExistingValue, global::Newtonsoft.Json.JsonSerializer options)
                => reader.TokenType == JsonToken.Null ? null : DeserializeGeneralTrackSearchResult(JObject.Load(reader));
        }

        /// <summary>
        /// For reference types System.Text.Json handles JSON null itself and by default calls
        /// neither method with a null, so Read and Write here always see an object or a non-null
        /// model.
        /// </summary>
        internal class GeneralTrackSearchResultConverter : System.Text.Json.Serialization.JsonConverter<GeneralTrackSearchResult>
        {
            /// <summary>
            /// Writing goes to the WriteObjectValue extension on the writer, with the model as its
            /// argument.
            /// </summary>
            public override void Write(Utf8JsonWriter writer, GeneralTrackSearchResult model, JsonSerializerOptions options)
                => writer.WriteObjectValue(model);

            /// <summary>
            /// The document is disposed once the model is built; every string is read out
            /// beforehand, so the model does not depend on the pooled document.
            /// </summary>
            public override GeneralTrackSearchResult Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue throws a JsonException if the next value is not well-formed JSON,
                // leaving nothing to deserialize.
                using var document = JsonDocument.ParseValue(ref reader);
                return DeserializeGeneralTrackSearchResult(document.RootElement);
            }
        }
    }
}
