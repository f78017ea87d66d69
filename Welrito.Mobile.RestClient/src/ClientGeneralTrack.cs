/*
 * Defines a track record that travels as JSON under both System.Text.Json and Newtonsoft.Json. The
 * two class attributes route each library's serializer to a nested converter. That converter calls
 * the matching Write method to emit the object, or the matching static
 * DeserializeClientGeneralTrack overload to rebuild it through the internal all-fields
 * constructor. Both writers emit the same property names in the same order, and both readers
 * accept properties in any order. Nullable annotations are switched off for the file, so null
 * checks exist only where the public constructor makes them by hand.
 */
#nullable disable

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Azure.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    /// <summary>
    /// Each library looks only for its own converter attribute, so both are needed; without one of
    /// them, that library falls back to its own default handling of the public properties instead
    /// of the hand-written reader and writer.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientGeneralTrackConverter))]
    [Newtonsoft.Json.JsonConverter(typeof(ClientGeneralTrackNewtonsoftConverter))]
    public class ClientGeneralTrack : INewtonsoftJsonSerializable, IUtf8JsonSerializable
    {
        /// <summary>
        /// Builds a track from the fields a caller must supply. The three media URLs, the two
        /// detection frequencies and the image URL are left null and can be set afterwards through
        /// their properties. Only the four string arguments are checked, each throwing
        /// ArgumentNullException named after its parameter. Numbers pass unchecked, including a
        /// zero BeatDurationDenominator or a negative AssessmentBpm.
        /// </summary>
        public ClientGeneralTrack(Guid id, string localizedName, string composerName, int assessmentBpm, int beatDurationNumerator, int beatDurationDenominator, bool isPremium, int playType, string difficultyCategoryInternalName, string difficultyCategoryLocalizedName, int difficultyCategoryLevel, double intonationSensitivity, double rhythmSensitivity, double stabilitySensitivity)
        {
            if (localizedName == null)
            {
                throw new ArgumentNullException(nameof(localizedName));
            }
            if (composerName == null)
            {
                throw new ArgumentNullException(nameof(composerName));
            }
            if (difficultyCategoryInternalName == null)
            {
                throw new ArgumentNullException(nameof(difficultyCategoryInternalName));
            }
            if (difficultyCategoryLocalizedName == null)
            {
                throw new ArgumentNullException(nameof(difficultyCategoryLocalizedName));
            }

            // The assignments follow the checks. The public setters below do not repeat those
            // checks, so null can still be placed in these properties after construction and will
            // then reach the serializers.
            Id = id;
            LocalizedName = localizedName;
            ComposerName = composerName;
            AssessmentBpm = assessmentBpm;
            BeatDurationNumerator = beatDurationNumerator;
            BeatDurationDenominator = beatDurationDenominator;
            IsPremium = isPremium;
            PlayType = playType;
            DifficultyCategoryInternalName = difficultyCategoryInternalName;
            DifficultyCategoryLocalizedName = difficultyCategoryLocalizedName;
            DifficultyCategoryLevel = difficultyCategoryLevel;
            IntonationSensitivity = intonationSensitivity;
            RhythmSensitivity = rhythmSensitivity;
            StabilitySensitivity = stabilitySensitivity;
        }

        /// <summary> Initializes a new instance of <see cref="ClientGeneralTrack"/> for deserialization. </summary>
        internal ClientGeneralTrack(Guid id, string localizedName, string composerName, int assessmentBpm, int beatDurationNumerator, int beatDurationDenominator, bool isPremium, int playType, string musicXmlUrl, string soloTrackUrl, string backingTrackUrl, float? minDetectFrequency, float? maxDetectFrequency, string difficultyCategoryInternalName, string difficultyCategoryLocalizedName, int difficultyCategoryLevel, double intonationSensitivity, double rhythmSensitivity, double stabilitySensitivity, string imageUrl)
        {
            // Takes every field, optional ones included, and checks none of them. This lets both
            // deserializers build an instance even when a required property was missing from the
            // payload or held JSON null.
            Id = id;
            LocalizedName = localizedName;
            ComposerName = composerName;
            AssessmentBpm = assessmentBpm;
            BeatDurationNumerator = beatDurationNumerator;
            BeatDurationDenominator = beatDurationDenominator;
            IsPremium = isPremium;
            PlayType = playType;
            MusicXmlUrl = musicXmlUrl;
            SoloTrackUrl = soloTrackUrl;
            BackingTrackUrl = backingTrackUrl;
            MinDetectFrequency = minDetectFrequency;
            MaxDetectFrequency = maxDetectFrequency;
            DifficultyCategoryInternalName = difficultyCategoryInternalName;
            DifficultyCategoryLocalizedName = difficultyCategoryLocalizedName;
            DifficultyCategoryLevel = difficultyCategoryLevel;
            IntonationSensitivity = intonationSensitivity;
            RhythmSensitivity = rhythmSensitivity;
            StabilitySensitivity = stabilitySensitivity;
            ImageUrl = imageUrl;
        }

        /// <summary>
        /// Plain auto-properties with public setters. None of them checks or normalizes its value,
        /// and both writers read them directly.
        /// </summary>
        public Guid Id { get; set; }
        public string LocalizedName { get; set; }
        public string ComposerName { get; set; }
        public int AssessmentBpm { get; set; }
        public int BeatDurationNumerator { get; set; }
        public int BeatDurationDenominator { get; set; }
        public bool IsPremium { get; set; }
        public int PlayType { get; set; }
        /// <summary>
        /// The three URL strings, the two frequencies and ImageUrl are the optional members. The
        /// writers leave them out when unset, and the readers accept them either absent or as JSON
        /// null.
        /// </summary>
        public string MusicXmlUrl { get; set; }
        public string SoloTrackUrl { get; set; }
        public string BackingTrackUrl { get; set; }
        /// <summary>
        /// The frequencies are float? rather than double, so the readers parse them with GetSingle
        /// and the writers emit the float value.
        /// </summary>
        public float? MinDetectFrequency { get; set; }
        public float? MaxDetectFrequency { get; set; }
        public string DifficultyCategoryInternalName { get; set; }
        public string DifficultyCategoryLocalizedName { get; set; }
        public int DifficultyCategoryLevel { get; set; }
        /// <summary>
        /// The three sensitivities are required doubles, written and read as JSON numbers with no
        /// range check.
        /// </summary>
        public double IntonationSensitivity { get; set; }
        public double RhythmSensitivity { get; set; }
        public double StabilitySensitivity { get; set; }
        public string ImageUrl { get; set; }

        /// <summary>
        /// Serializes the object for Newtonsoft.Json and is called by the nested Newtonsoft
        /// converter. It follows the same sequence of calls as the Utf8JsonWriter implementation
        /// below, so both libraries produce the same property names in the same order. A change
        /// here must be copied to that method and to both readers.
        /// </summary>
        public void Write(JsonWriter writer)
        {
            // Required members are written every time, even when a string is null because it came
            // through the internal constructor or a setter.
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteStringValue(Id);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("composerName");
            writer.WriteStringValue(ComposerName);
            writer.WritePropertyName("assessmentBpm");
            writer.WriteNumberValue(AssessmentBpm);
            writer.WritePropertyName("beatDurationNumerator");
            writer.WriteNumberValue(BeatDurationNumerator);
            writer.WritePropertyName("beatDurationDenominator");
            writer.WriteNumberValue(BeatDurationDenominator);
            writer.WritePropertyName("isPremium");
            writer.WriteBooleanValue(IsPremium);
            writer.WritePropertyName("playType");
            writer.WriteNumberValue(PlayType);
            // An optional member is emitted only when Optional.IsDefined reports a value, so an
            // unset URL is left out of the object entirely.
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
            // When a frequency is set, its underlying float is taken through .Value and written as
            // a JSON number; for example, 82.5f becomes 82.5.
            if (Optional.IsDefined(MinDetectFrequency))
            {
                if (MinDetectFrequency != null)
                {
                    writer.WritePropertyName("minDetectFrequency");
                    writer.WriteNumberValue(MinDetectFrequency.Value);
                }
                else
                {
                    writer.WriteNull("minDetectFrequency");
                }
            }
            if (Optional.IsDefined(MaxDetectFrequency))
            {
                if (MaxDetectFrequency != null)
                {
                    writer.WritePropertyName("maxDetectFrequency");
                    writer.WriteNumberValue(MaxDetectFrequency.Value);
                }
                else
                {
                    writer.WriteNull("maxDetectFrequency");
                }
            }
            // The difficulty and sensitivity members come after the optional block. Their place in
            // the output is fixed by this sequence, although neither reader depends on it.
            writer.WritePropertyName("difficultyCategoryInternalName");
            writer.WriteStringValue(DifficultyCategoryInternalName);
            writer.WritePropertyName("difficultyCategoryLocalizedName");
            writer.WriteStringValue(DifficultyCategoryLocalizedName);
            writer.WritePropertyName("difficultyCategoryLevel");
            writer.WriteNumberValue(DifficultyCategoryLevel);
            writer.WritePropertyName("intonationSensitivity");
            writer.WriteNumberValue(IntonationSensitivity);
            writer.WritePropertyName("rhythmSensitivity");
            writer.WriteNumberValue(RhythmSensitivity);
            writer.WritePropertyName("stabilitySensitivity");
            writer.WriteNumberValue(StabilitySensitivity);
            // ImageUrl is the last member written and follows the same present-or-omitted rule as
            // the other URLs.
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

        /// <summary> Deserializes the Newtonsoft <see cref="JToken" />. </summary>
        /// <param name="element"> The JSON element to deserialize. </param>
        internal static ClientGeneralTrack DeserializeClientGeneralTrack(JToken element)
        {
            // Every local starts at its default, so a required property missing from the payload
            // yields Guid.Empty, a null string, zero or false instead of an error. For example, a
            // payload holding only an id and an assessmentBpm of 120 gives a track whose names are
            // null and whose beat fields are 0.
            Guid id = default;
            string localizedName = default;
            string composerName = default;
            int assessmentBpm = default;
            int beatDurationNumerator = default;
            int beatDurationDenominator = default;
            bool isPremium = default;
            int playType = default;
            // The Optional wrappers tell two cases apart. An absent property leaves the Optional
            // at its default, while a JSON null assigns a null value. Both are unwrapped when the
            // constructor is called on return.
            Optional<string> musicXmlUrl = default;
            Optional<string> soloTrackUrl = default;
            Optional<string> backingTrackUrl = default;
            Optional<float?> minDetectFrequency = default;
            Optional<float?> maxDetectFrequency = default;
            string difficultyCategoryInternalName = default;
            string difficultyCategoryLocalizedName = default;
            int difficultyCategoryLevel = default;
            double intonationSensitivity = default;
            double rhythmSensitivity = default;
            double stabilitySensitivity = default;
            Optional<string> imageUrl = default;
            // Properties are matched by name in any order. A name that matches none of the tests
            // is skipped. A repeated name overwrites the earlier value, so the last occurrence
            // wins.
            foreach (var property in element.EnumerateObject())
            {
                // This overload mirrors the JsonElement reader below step for step, using the same
                // accessor names on the Newtonsoft token.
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
                if (property.NameEquals("isPremium"))
                {
                    isPremium = property.Item2.GetBoolean();
                    continue;
                }
                if (property.NameEquals("playType"))
                {
                    playType = property.Item2.GetInt32();
                    continue;
                }
                if (property.NameEquals("musicXmlUrl"))
                {
                    // The null-token test must come first, so that a JSON null becomes a null URL
                    // instead of reaching GetString.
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
                // The same null test applies to the frequencies; a numeric token is read as a
                // single-precision float.
                if (property.NameEquals("minDetectFrequency"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        minDetectFrequency = null;
                        continue;
                    }
                    minDetectFrequency = property.Item2.GetSingle();
                    continue;
                }
                if (property.NameEquals("maxDetectFrequency"))
                {
                    if (property.Item2.Type == JTokenType.Null)
                    {
                        maxDetectFrequency = null;
                        continue;
                    }
                    maxDetectFrequency = property.Item2.GetSingle();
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
            // The required strings reach the internal constructor unchecked, so the public
            // constructor's ArgumentNullException rules do not apply to deserialized tracks.
            // Optional strings are unwrapped with .Value and the floats with Optional.ToNullable.
            return new ClientGeneralTrack(id, localizedName, composerName, assessmentBpm, beatDurationNumerator, beatDurationDenominator, isPremium, playType, musicXmlUrl.Value, soloTrackUrl.Value, backingTrackUrl.Value, Optional.ToNullable(minDetectFrequency), Optional.ToNullable(maxDetectFrequency), difficultyCategoryInternalName, difficultyCategoryLocalizedName, difficultyCategoryLevel, intonationSensitivity, rhythmSensitivity, stabilitySensitivity, imageUrl.Value);
        }

        /// <summary>
        /// Explicit interface implementation used on the System.Text.Json side. Because it is
        /// explicit, it can be called only through an IUtf8JsonSerializable reference, not as a
        /// public member of the class. It matches the Newtonsoft Write above call for call.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            // For required strings, Utf8JsonWriter.WriteStringValue writes a JSON null literal
            // when the string is null, so a track whose names were never set still serializes.
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            // The Utf8JsonWriter overload for Guid writes the id as a JSON string in the
            // hyphenated 36-character form.
            writer.WriteStringValue(Id);
            writer.WritePropertyName("localizedName");
            writer.WriteStringValue(LocalizedName);
            writer.WritePropertyName("composerName");
            writer.WriteStringValue(ComposerName);
            writer.WritePropertyName("assessmentBpm");
            writer.WriteNumberValue(AssessmentBpm);
            writer.WritePropertyName("beatDurationNumerator");
            writer.WriteNumberValue(BeatDurationNumerator);
            writer.WritePropertyName("beatDurationDenominator");
            writer.WriteNumberValue(BeatDurationDenominator);
            writer.WritePropertyName("isPremium");
            writer.WriteBooleanValue(IsPremium);
            writer.WritePropertyName("playType");
            writer.WriteNumberValue(PlayType);
            // Same present-or-omitted rule as the Newtonsoft writer; keep the two in step when
            // adding or renaming a member.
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
            if (Optional.IsDefined(MinDetectFrequency))
            {
                if (MinDetectFrequency != null)
                {
                    writer.WritePropertyName("minDetectFrequency");
                    // The float overload of WriteNumberValue is chosen because .Value is a float,
                    // not a double.
                    writer.WriteNumberValue(MinDetectFrequency.Value);
                }
                else
                {
                    writer.WriteNull("minDetectFrequency");
                }
            }
            if (Optional.IsDefined(MaxDetectFrequency))
            {
                if (MaxDetectFrequency != null)
                {
                    writer.WritePropertyName("maxDetectFrequency");
                    writer.WriteNumberValue(MaxDetectFrequency.Value);
                }
                else
                {
                    writer.WriteNull("maxDetectFrequency");
                }
            }
            writer.WritePropertyName("difficultyCategoryInternalName");
            writer.WriteStringValue(DifficultyCategoryInternalName);
            writer.WritePropertyName("difficultyCategoryLocalizedName");
            writer.WriteStringValue(DifficultyCategoryLocalizedName);
            writer.WritePropertyName("difficultyCategoryLevel");
            writer.WriteNumberValue(DifficultyCategoryLevel);
            writer.WritePropertyName("intonationSensitivity");
            // The sensitivities are written through the double overload with no rounding or range
            // check applied here.
            writer.WriteNumberValue(IntonationSensitivity);
            writer.WritePropertyName("rhythmSensitivity");
            writer.WriteNumberValue(RhythmSensitivity);
            writer.WritePropertyName("stabilitySensitivity");
            writer.WriteNumberValue(StabilitySensitivity);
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

        /// <summary> Deserializes the <see cref="JsonElement" />. </summary>
        /// <param name="element"> The JSON element to deserialize. </param>
        internal static ClientGeneralTrack DeserializeClientGeneralTrack(JsonElement element)
        {
            // Reads a System.Text.Json element with the same defaults and matching rules as the
            // JToken overload. The element must be a JSON object, because EnumerateObject throws
            // InvalidOperationException for any other kind, including a null root.
            Guid id = default;
            string localizedName = default;
            string composerName = default;
            int assessmentBpm = default;
            int beatDurationNumerator = default;
            int beatDurationDenominator = default;
            bool isPremium = default;
            int playType = default;
            Optional<string> musicXmlUrl = default;
            Optional<string> soloTrackUrl = default;
            Optional<string> backingTrackUrl = default;
            Optional<float?> minDetectFrequency = default;
            Optional<float?> maxDetectFrequency = default;
            string difficultyCategoryInternalName = default;
            string difficultyCategoryLocalizedName = default;
            int difficultyCategoryLevel = default;
            double intonationSensitivity = default;
            double rhythmSensitivity = default;
            double stabilitySensitivity = default;
            Optional<string> imageUrl = default;
            foreach (var property in element.EnumerateObject())
            {
                // JsonProperty.NameEquals compares names exactly, case included, so a property
                // sent as "Id" or "ID" is skipped and id stays Guid.Empty.
                if (property.NameEquals("id"))
                {
                    // GetGuid accepts only a JSON string in a Guid format and throws for anything
                    // else, which aborts the whole read.
                    id = property.Value.GetGuid();
                    continue;
                }
                if (property.NameEquals("localizedName"))
                {
                    // For a JSON null, GetString returns null, so a required name sent as null is
                    // stored as null. A number or any other non-string token throws
                    // InvalidOperationException.
                    localizedName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("composerName"))
                {
                    composerName = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("assessmentBpm"))
                {
                    // GetInt32 throws for values with a fractional part or outside the Int32
                    // range, such as 120.5 or 3000000000; it does not round or clamp them.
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
                if (property.NameEquals("isPremium"))
                {
                    // Only the literals true and false are accepted; a string such as "true"
                    // throws InvalidOperationException.
                    isPremium = property.Value.GetBoolean();
                    continue;
                }
                if (property.NameEquals("playType"))
                {
                    playType = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("musicXmlUrl"))
                {
                    // Testing ValueKind first keeps a JSON null away from GetString and records it
                    // as a defined null.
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
                if (property.NameEquals("minDetectFrequency"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        minDetectFrequency = null;
                        continue;
                    }
                    // GetSingle parses the number as a float, so a value such as 82.41 keeps only
                    // float precision once stored.
                    minDetectFrequency = property.Value.GetSingle();
                    continue;
                }
                if (property.NameEquals("maxDetectFrequency"))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        maxDetectFrequency = null;
                        continue;
                    }
                    maxDetectFrequency = property.Value.GetSingle();
                    continue;
                }
                if (property.NameEquals("difficultyCategoryInternalName"))
                {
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
                if (property.NameEquals("intonationSensitivity"))
                {
                    // GetDouble also accepts an integer token, so a sensitivity sent as 1 is
                    // stored as 1.0.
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
            // The result is built with the internal constructor, which skips the public null
            // checks. The finished object holds no reference to element, so the caller may dispose
            // the source document once this returns.
            return new ClientGeneralTrack(id, localizedName, composerName, assessmentBpm, beatDurationNumerator, beatDurationDenominator, isPremium, playType, musicXmlUrl.Value, soloTrackUrl.Value, backingTrackUrl.Value, Optional.ToNullable(minDetectFrequency), Optional.ToNullable(maxDetectFrequency), difficultyCategoryInternalName, difficultyCategoryLocalizedName, difficultyCategoryLevel, intonationSensitivity, rhythmSensitivity, stabilitySensitivity, imageUrl.Value);
        }
        /// <summary>
        /// Bridges Newtonsoft.Json to the model's own writer and reader; the Newtonsoft attribute
        /// on the class selects it for every ClientGeneralTrack.
        /// </summary>
        internal class ClientGeneralTrackNewtonsoftConverter : Newtonsoft.Json.JsonConverter<ClientGeneralTrack>
        {
            public override void WriteJson(JsonWriter writer, ClientGeneralTrack model, Newtonsoft.Json.JsonSerializer options)
            {
                // A null model is written as a JSON null token so the surrounding document stays
                // well formed. Otherwise the model writes its whole object itself, and the
                // serializer passed in is not consulted.
                if (model == null) writer.WriteNull(); else model.Write(writer);
            }
            public override ClientGeneralTrack ReadJson(JsonReader reader, System.Type typeToConvert, ClientGeneralTrack existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer options)
            {
                // A null token maps back to null before any loading, because JObject.Load throws
                // on a token that does not start an object. existingValue is ignored, so a new
                // instance is always returned.
                if (reader.TokenType == JsonToken.Null) return null;
                // JObject.Load consumes the whole object from the reader, which leaves the reader
                // at the object's end for the serializer to continue.
                var document = JObject.Load(reader);
                return ClientGeneralTrack.DeserializeClientGeneralTrack(document);
            }
        }
        /// <summary>
        /// Selected by the System.Text.Json attribute on the class. The options passed to Write and
        /// Read are never used, so naming policies or case-insensitive matching set on the
        /// serializer have no effect on this type.
        /// </summary>
        internal class ClientGeneralTrackConverter : System.Text.Json.Serialization.JsonConverter<ClientGeneralTrack>
        {
            public override void Write(Utf8JsonWriter writer, ClientGeneralTrack model, JsonSerializerOptions options)
            {
                // Writing is handed to the WriteObjectValue helper with the model as given.
                writer.WriteObjectValue(model);
            }
            public override ClientGeneralTrack Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
            {
                // ParseValue reads exactly one JSON value and leaves the reader on that value's
                // last token, as a converter's Read must. The using declaration releases the
                // document only after DeserializeClientGeneralTrack has copied out every value. A
                // JSON null never reaches this method, because HandleNull is not overridden and
                // the serializer handles null for reference types itself.
                using var document = JsonDocument.ParseValue(ref reader);
                return ClientGeneralTrack.DeserializeClientGeneralTrack(document.RootElement);
            }
        }
    }
}
