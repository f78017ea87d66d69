/*
 * Converts ClientGeneralTrackGroupEntry to and from JSON with both System.Text.Json and
 * Newtonsoft.Json, using the same camelCase property names in both directions. The
 * IUtf8JsonSerializable Write emits every property in a fixed order, while the three URL
 * properties are written only when Optional.IsDefined accepts them. Two
 * DeserializeClientGeneralTrackGroupEntry overloads, one for a JsonElement and one for a JToken,
 * walk an object's properties by name and pass the collected values to the internal constructor.
 * The two nested converter classes, which the attributes on the type select, route serializer
 * calls into these methods or into the Newtonsoft Write method in the class's other part.
 */
#nullable disable

using System;
using System.Text.Json;
using Azure;
using Azure.Core;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    public partial class ClientGeneralTrackGroupEntry : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Builds exactly one JSON object for the current property values, so the writer must be at
        /// a position where a value may start. The property order here matches the Newtonsoft Write
        /// method, and a property renamed here must also be renamed in both readers below, which
        /// match on the same literal names.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            // The Guid is written as a JSON string, which the GetGuid call in the reader below
            // parses back.
            writer.WritePropertyName("generalTrackId");
            writer.WriteStringValue(GeneralTrackId);
            writer.WritePropertyName("assessmentBpm");
            writer.WriteNumberValue(AssessmentBpm);
            writer.WritePropertyName("beatDurationNumerator");
            writer.WriteNumberValue(BeatDurationNumerator);
            writer.WritePropertyName("beatDurationDenominator");
            writer.WriteNumberValue(BeatDurationDenominator);
            writer.WritePropertyName("playType");
            writer.WriteNumberValue(PlayType);
            // The three URL properties are the only ones guarded like this. The required strings
            // and numbers further down are written whether or not they have been set.
            if (Optional.IsDefined(MusicXmlUrl))
            {
                if (MusicXmlUrl != null)
                {
                    writer.WritePropertyName("musicXmlUrl");
                    writer.WriteStringValue(MusicXmlUrl);
                }
                else
                {
                    writer.WriteNull("musicXmlUrl");
                }
            }
            if (Optional.IsDefined(SoloTrackUrl))
            {
                if (SoloTrackUrl != null)
                {
                    writer.WritePropertyName("soloTrackUrl");
                    writer.WriteStringValue(SoloTrackUrl);
                }
                else
                {
                    writer.WriteNull("soloTrackUrl");
                }
            }
            if (Optional.IsDefined(BackingTrackUrl))
            {
                if (BackingTrackUrl != null)
                {
                    writer.WritePropertyName("backingTrackUrl");
                    writer.WriteStringValue(BackingTrackUrl);
                }
                else
                {
                    writer.WriteNull("backingTrackUrl");
                }
            }
            // These five string properties are required by the public constructor, yet they are
            // written here without any check of their own.
            writer.WritePropertyName("difficultyCategoryInternalName");
            writer.WriteStringValue(DifficultyCategoryInternalName);
            writer.WritePropertyName("difficultyCategoryLocalizedName");
            writer.WriteStringValue(DifficultyCategoryLocalizedName);
            writer.WritePropertyName("difficultyCategoryLevel");
            writer.WriteNumberValue(DifficultyCategoryLevel);
            writer.WritePropertyName("difficultyCategoryColor");
            writer.WriteStringValue(DifficultyCategoryColor);
            writer.WritePropertyName("intonationSensitivity");
            // The three sensitivities are doubles, so they keep fractional values such as 0.75,
            // whereas the level, BPM and beat fields above are ints.
            writer.WriteNumberValue(IntonationSensitivity);
            writer.WritePropertyName("rhythmSensitivity");
            writer.WriteNumberValue(RhythmSensitivity);
            writer.WritePropertyName("stabilitySensitivity");
            writer.WriteNumberValue(StabilitySensitivity);
            writer.WritePropertyName("difficultyCategoryTextColor");
            writer.WriteStringValue(DifficultyCategoryTextColor);
            writer.WritePropertyName("difficultyCategoryDotColor");
            writer.WriteStringValue(DifficultyCategoryDotColor);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads one JSON object into a new entry. Each property name is compared against the known
        /// names one by one, so property order in the input does not matter, and names that match
        /// nothing are skipped silently. For {"assessmentBpm": 90, "extra": 1} the result has
        /// AssessmentBpm 90, "extra" is ignored, and every other field keeps the default set below.
        /// </summary>
        internal static ClientGeneralTrackGroupEntry DeserializeClientGeneralTrackGroupEntry(JsonElement element)
        {
            // These defaults are what a missing key produces: Guid.Empty, 0, 0.0 or null, with no
            // error raised for a required field that is absent.
            Guid generalTrackId = default;
            int assessmentBpm = default;
            int beatDurationNumerator = default;
            int beatDurationDenominator = default;
            int playType = default;
            // The URLs are held in Optional<string> rather than string so that an absent key and
            // an explicit JSON null go through different paths before reaching the constructor.
            Optional<string> musicXmlUrl = default;
            Optional<string> soloTrackUrl = default;
            Optional<string> backingTrackUrl = default;
            string difficultyCategoryInternalName = default;
            string difficultyCategoryLocalizedName = default;
            int difficultyCategoryLevel = default;
            string difficultyCategoryColor = default;
            double intonationSensitivity = default;
            double rhythmSensitivity = default;
            double stabilitySensitivity = default;
            string difficultyCategoryTextColor = default;
            string difficultyCategoryDotColor = default;
            // If a name appears twice in the object, the later value overwrites the earlier one,
            // because each matching branch simply assigns to its local.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("generalTrackId"))
                {
                    // GetGuid throws a FormatException when the string is not a GUID, so a
                    // malformed id aborts the whole read instead of defaulting.
                    generalTrackId = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("assessmentBpm"))
                {
                    // GetInt32 throws when the number has a fraction or does not fit an Int32, for
                    // example 90.5 or 2147483648.
                    assessmentBpm = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("beatDurationNumerator"))
                {
                    beatDurationNumerator = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("beatDurationDenominator"))
                {
                    beatDurationDenominator = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("playType"))
                {
                    playType = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("musicXmlUrl"))
                {
                    // An explicit null is checked for first, and the loop continues without
                    // calling GetString.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        musicXmlUrl = null;
                        continue;
                    }
                    musicXmlUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("soloTrackUrl"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        soloTrackUrl = null;
                        continue;
                    }
                    soloTrackUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("backingTrackUrl"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        backingTrackUrl = null;
                        continue;
                    }
                    backingTrackUrl = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("difficultyCategoryInternalName"))
                {
                    // GetString returns null for a JSON null and throws for a non-string token
                    // such as a number, so a null required name reaches the constructor as null.
                    difficultyCategoryInternalName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("difficultyCategoryLocalizedName"))
                {
                    difficultyCategoryLocalizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("difficultyCategoryLevel"))
                {
                    difficultyCategoryLevel = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("difficultyCategoryColor"))
                {
                    difficultyCategoryColor = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("intonationSensitivity"))
                {
                    // GetDouble accepts integer tokens as well, so a value written as 1 reads back
                    // as 1.0.
                    intonationSensitivity = property.Value.GetDouble();
                    continue;
                }
                if (property.NameEquals("rhythmSensitivity"))
                {
                    rhythmSensitivity = property.Value.GetDouble();
                    continue;
                }
                if (property.NameEquals("stabilitySensitivity"))
                {
                    stabilitySensitivity = property.Value.GetDouble();
                    continue;
                }
                if (property.NameEquals("difficultyCategoryTextColor"))
                {
                    difficultyCategoryTextColor = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("difficultyCategoryDotColor"))
                {
                    difficultyCategoryDotColor = property.Value.GetString();
                    continue;
                }
            }
            // This call uses the internal constructor, which assigns every field with no null
            // checks. Missing or null required strings therefore produce an entry that the public
            // constructor would have rejected with ArgumentNullException.
            return new ClientGeneralTrackGroupEntry(generalTrackId, assessmentBpm, beatDurationNumerator, beatDurationDenominator, playType, musicXmlUrl.Value, soloTrackUrl.Value, backingTrackUrl.Value, difficultyCategoryInternalName, difficultyCategoryLocalizedName, difficultyCategoryLevel, difficultyCategoryColor, intonationSensitivity, rhythmSensitivity, stabilitySensitivity, difficultyCategoryTextColor, difficultyCategoryDotColor);
        }

        /// <summary>
        /// Mirrors the JsonElement overload branch for branch, using the EnumerateObject,
        /// NameEquals and Get helpers this file uses on a JToken. Any field added to or renamed in
        /// one overload must be changed in the other, or the two serializers will disagree.
        /// </summary>
        internal static ClientGeneralTrackGroupEntry DeserializeClientGeneralTrackGroupEntry(JToken element)
        {
            Guid generalTrackId = default;
            int assessmentBpm = default;
            int beatDurationNumerator = default;
            int beatDurationDenominator = default;
            int playType = default;
            Optional<string> musicXmlUrl = default;
            Optional<string> soloTrackUrl = default;
            Optional<string> backingTrackUrl = default;
            string difficultyCategoryInternalName = default;
            string difficultyCategoryLocalizedName = default;
            int difficultyCategoryLevel = default;
            string difficultyCategoryColor = default;
            double intonationSensitivity = default;
            double rhythmSensitivity = default;
            double stabilitySensitivity = default;
            string difficultyCategoryTextColor = default;
            string difficultyCategoryDotColor = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("generalTrackId"))
                {
                    generalTrackId = property.Item2.GetGuid();
                    continue;
                }
                if (property.NameEquals("assessmentBpm"))
                {
                    assessmentBpm = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("beatDurationNumerator"))
                {
                    beatDurationNumerator = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("beatDurationDenominator"))
                {
                    beatDurationDenominator = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("playType"))
                {
                    playType = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("musicXmlUrl"))
                {
                    // The Newtonsoft null test uses JTokenType.Null instead of JsonValueKind.Null,
                    // but it plays the same role as the check in the JsonElement overload.
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        musicXmlUrl = null;
                        continue;
                    }
                    musicXmlUrl = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("soloTrackUrl"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        soloTrackUrl = null;
                        continue;
                    }
                    soloTrackUrl = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("backingTrackUrl"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        backingTrackUrl = null;
                        continue;
                    }
                    backingTrackUrl = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("difficultyCategoryInternalName"))
                {
                    difficultyCategoryInternalName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("difficultyCategoryLocalizedName"))
                {
                    difficultyCategoryLocalizedName = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("difficultyCategoryLevel"))
                {
                    difficultyCategoryLevel = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("difficultyCategoryColor"))
                {
                    difficultyCategoryColor = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("intonationSensitivity"))
                {
                    intonationSensitivity = property.Item2.GetDouble();
                    continue;
                }
                if (property.NameEquals("rhythmSensitivity"))
                {
                    rhythmSensitivity = property.Item2.GetDouble();
                    continue;
                }
                if (property.NameEquals("stabilitySensitivity"))
                {
                    stabilitySensitivity = property.Item2.GetDouble();
                    continue;
                }
                if (property.NameEquals("difficultyCategoryTextColor"))
                {
                    difficultyCategoryTextColor = property.Item2.GetString();
                    continue;
                }
                if (property.NameEquals("difficultyCategoryDotColor"))
                {
                    difficultyCategoryDotColor = property.Item2.GetString();
                    continue;
                }
            }
            // This call builds the entry through the same unchecked internal constructor, so both
            // overloads behave the same way on missing required fields.
            return new ClientGeneralTrackGroupEntry(generalTrackId, assessmentBpm, beatDurationNumerator, beatDurationDenominator, playType, musicXmlUrl.Value, soloTrackUrl.Value, backingTrackUrl.Value, difficultyCategoryInternalName, difficultyCategoryLocalizedName, difficultyCategoryLevel, difficultyCategoryColor, intonationSensitivity, rhythmSensitivity, stabilitySensitivity, difficultyCategoryTextColor, difficultyCategoryDotColor);
        }

        /// <summary>
        /// The System.Text.Json converter named in the attribute on this type. It lets
        /// JsonSerializer handle the entry anywhere it appears, including as a nested property of
        /// another model.
        /// </summary>
        internal class ClientGeneralTrackGroupEntryConverter : System.Text.Json.Serialization.JsonConverter<ClientGeneralTrackGroupEntry>
        {
            public override void Write(Utf8JsonWriter writer, ClientGeneralTrackGroupEntry model, JsonSerializerOptions options)
            {
                // The model is handed to the WriteObjectValue helper on Utf8JsonWriter, and the
                // options argument is not used.
                writer.WriteObjectValue(model);
            }

            /// <summary>
            /// ParseValue consumes exactly one complete JSON value from the reader and leaves the
            /// reader positioned after it, which is what JsonSerializer requires of a converter's
            /// Read.
            /// </summary>
            public override ClientGeneralTrackGroupEntry Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using JsonDocument document = JsonDocument.ParseValue(ref reader);
                // Deserialization finishes before the using declaration disposes the document.
                // Disposal invalidates the JsonElement, but the entry holds only strings and
                // primitive values copied out of it.
                return DeserializeClientGeneralTrackGroupEntry(document.RootElement);
            }
        }

        /// <summary>
        /// The Newtonsoft converter named in the attribute on this type. Its write path goes
        /// through the model's own Write method, and its read path goes through the JToken
        /// overload.
        /// </summary>
        internal class ClientGeneralTrackGroupEntryNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ClientGeneralTrackGroupEntry>
        {
            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, ClientGeneralTrackGroupEntry model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model becomes a JSON null literal instead of a call on a null reference.
                if (model == null)
                {
                    writer.WriteNull();
                    return;
                }
                // This calls the public Newtonsoft Write method defined in the class's other part.
                model.Write(writer);
            }

            public override ClientGeneralTrackGroupEntry ReadJson(Newtonsoft.Json.JsonReader reader, Type typeToConvert, ClientGeneralTrackGroupEntry existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A JSON null at the current position yields a null entry without loading anything
                // from the reader.
                if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
                {
                    return null;
                }
                // JObject.Load accepts only an object token, so an array at this position throws
                // here, and existingValue is never used.
                var token = JObject.Load(reader);
                // The loaded JObject is passed to the JToken overload.
                return DeserializeClientGeneralTrackGroupEntry(token);
            }
        }
    }
}
