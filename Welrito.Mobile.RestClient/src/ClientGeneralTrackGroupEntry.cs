#nullable disable

using System;
using Azure.Core;
using Newtonsoft.Json;
using Welrito.Mobile.RestClient.Internal;

namespace Welrito.Mobile.RestClient.Proxy.Models
{
    [Newtonsoft.Json.JsonConverter(typeof(ClientGeneralTrackGroupEntryNewtonsoftConverter))]
    [System.Text.Json.Serialization.JsonConverter(typeof(ClientGeneralTrackGroupEntryConverter))]
    public partial class ClientGeneralTrackGroupEntry
    {
        /// <summary> Initializes a new instance of ClientGeneralTrackGroupEntry. </summary>
        /// <param name="generalTrackId"> The general track identifier. </param>
        /// <param name="assessmentBpm"> The assessment bpm. </param>
        /// <param name="beatDurationNumerator"> The beat duration numerator. </param>
        /// <param name="beatDurationDenominator"> The beat duration denominator. </param>
        /// <param name="playType"> Assessment or exercise. </param>
        /// <param name="difficultyCategoryInternalName"> The difficulty category internal name. </param>
        /// <param name="difficultyCategoryLocalizedName"> The difficulty category localized name. </param>
        /// <param name="difficultyCategoryLevel"> The difficulty category level. </param>
        /// <param name="difficultyCategoryColor"> The difficulty category color. </param>
        /// <param name="intonationSensitivity"> The intonation sensitivity. </param>
        /// <param name="rhythmSensitivity"> The rhythm sensitivity. </param>
        /// <param name="stabilitySensitivity"> The stability sensitivity. </param>
        /// <param name="difficultyCategoryTextColor"> The color of the difficulty category text. </param>
        /// <param name="difficultyCategoryDotColor"> The color of the difficulty category dot. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="difficultyCategoryInternalName"/>, <paramref name="difficultyCategoryLocalizedName"/>, <paramref name="difficultyCategoryColor"/>, <paramref name="difficultyCategoryTextColor"/> or <paramref name="difficultyCategoryDotColor"/> is null. </exception>
        public ClientGeneralTrackGroupEntry(Guid generalTrackId, int assessmentBpm, int beatDurationNumerator, int beatDurationDenominator, int playType, string difficultyCategoryInternalName, string difficultyCategoryLocalizedName, int difficultyCategoryLevel, string difficultyCategoryColor, double intonationSensitivity, double rhythmSensitivity, double stabilitySensitivity, string difficultyCategoryTextColor, string difficultyCategoryDotColor)
        {
            // The five difficulty-category strings are the only arguments checked; the URLs are
            // set through the internal constructor or the setters, and this constructor leaves
            // them null.
            if (difficultyCategoryInternalName == null)
            {
                throw new ArgumentNullException(nameof(difficultyCategoryInternalName));
            }
            if (difficultyCategoryLocalizedName == null)
            {
                throw new ArgumentNullException(nameof(difficultyCategoryLocalizedName));
            }
            if (difficultyCategoryColor == null)
            {
                throw new ArgumentNullException(nameof(difficultyCategoryColor));
            }
            if (difficultyCategoryTextColor == null)
            {
                throw new ArgumentNullException(nameof(difficultyCategoryTextColor));
            }
            if (difficultyCategoryDotColor == null)
            {
                throw new ArgumentNullException(nameof(difficultyCategoryDotColor));
            }

            // Properties have public setters, so these checks hold only at construction, and a
            // caller can still set a required string to null afterwards.
            GeneralTrackId = generalTrackId;
            AssessmentBpm = assessmentBpm;
            BeatDurationNumerator = beatDurationNumerator;
            BeatDurationDenominator = beatDurationDenominator;
            PlayType = playType;
            DifficultyCategoryInternalName = difficultyCategoryInternalName;
            DifficultyCategoryLocalizedName = difficultyCategoryLocalizedName;
            DifficultyCategoryLevel = difficultyCategoryLevel;
            DifficultyCategoryColor = difficultyCategoryColor;
            IntonationSensitivity = intonationSensitivity;
            RhythmSensitivity = rhythmSensitivity;
            StabilitySensitivity = stabilitySensitivity;
            DifficultyCategoryTextColor = difficultyCategoryTextColor;
            DifficultyCategoryDotColor = difficultyCategoryDotColor;
        }

        /// <summary> Initializes a new instance of ClientGeneralTrackGroupEntry. </summary>
        /// <param name="generalTrackId"> The general track identifier. </param>
        /// <param name="assessmentBpm"> The assessment bpm. </param>
        /// <param name="beatDurationNumerator"> The beat duration numerator. </param>
        /// <param name="beatDurationDenominator"> The beat duration denominator. </param>
        /// <param name="playType"> Assessment or exercise. </param>
        /// <param name="musicXmlUrl"> The music XML URL. </param>
        /// <param name="soloTrackUrl"> The solo track URL. </param>
        /// <param name="backingTrackUrl"> The backing track URL. </param>
        /// <param name="difficultyCategoryInternalName"> The difficulty category internal name. </param>
        /// <param name="difficultyCategoryLocalizedName"> The difficulty category localized name. </param>
        /// <param name="difficultyCategoryLevel"> The difficulty category level. </param>
        /// <param name="difficultyCategoryColor"> The difficulty category color. </param>
        /// <param name="intonationSensitivity"> The intonation sensitivity. </param>
        /// <param name="rhythmSensitivity"> The rhythm sensitivity. </param>
        /// <param name="stabilitySensitivity"> The stability sensitivity. </param>
        /// <param name="difficultyCategoryTextColor"> The color of the difficulty category text. </param>
        /// <param name="difficultyCategoryDotColor"> The color of the difficulty category dot. </param>
        internal ClientGeneralTrackGroupEntry(Guid generalTrackId, int assessmentBpm, int beatDurationNumerator, int beatDurationDenominator, int playType, string musicXmlUrl, string soloTrackUrl, string backingTrackUrl, string difficultyCategoryInternalName, string difficultyCategoryLocalizedName, int difficultyCategoryLevel, string difficultyCategoryColor, double intonationSensitivity, double rhythmSensitivity, double stabilitySensitivity, string difficultyCategoryTextColor, string difficultyCategoryDotColor)
        {
            // No validation happens here. Deserialization relies on this so that partial payloads
            // still load, with missing strings left null and missing numbers left at 0.
            GeneralTrackId = generalTrackId;
            AssessmentBpm = assessmentBpm;
            BeatDurationNumerator = beatDurationNumerator;
            BeatDurationDenominator = beatDurationDenominator;
            PlayType = playType;
            MusicXmlUrl = musicXmlUrl;
            SoloTrackUrl = soloTrackUrl;
            BackingTrackUrl = backingTrackUrl;
            DifficultyCategoryInternalName = difficultyCategoryInternalName;
            DifficultyCategoryLocalizedName = difficultyCategoryLocalizedName;
            DifficultyCategoryLevel = difficultyCategoryLevel;
            DifficultyCategoryColor = difficultyCategoryColor;
            IntonationSensitivity = intonationSensitivity;
            RhythmSensitivity = rhythmSensitivity;
            StabilitySensitivity = stabilitySensitivity;
            DifficultyCategoryTextColor = difficultyCategoryTextColor;
            DifficultyCategoryDotColor = difficultyCategoryDotColor;
        }
        /// <summary> The general track identifier. </summary>
        public Guid GeneralTrackId { get; set; }
        /// <summary> The assessment bpm. </summary>
        public int AssessmentBpm { get; set; }
        /// <summary> The beat duration numerator. </summary>
        public int BeatDurationNumerator { get; set; }
        /// <summary> The beat duration denominator. </summary>
        public int BeatDurationDenominator { get; set; }
        /// <summary> Assessment or exercise. </summary>
        public int PlayType { get; set; }
        /// <summary> The music XML URL. </summary>
        public string MusicXmlUrl { get; set; }
        /// <summary> The solo track URL. </summary>
        public string SoloTrackUrl { get; set; }
        /// <summary> The backing track URL. </summary>
        public string BackingTrackUrl { get; set; }
        /// <summary> The difficulty category internal name. </summary>
        public string DifficultyCategoryInternalName { get; set; }
        /// <summary> The difficulty category localized name. </summary>
        public string DifficultyCategoryLocalizedName { get; set; }
        /// <summary> The difficulty category level. </summary>
        public int DifficultyCategoryLevel { get; set; }
        /// <summary> The difficulty category color. </summary>
        public string DifficultyCategoryColor { get; set; }
        /// <summary> The intonation sensitivity. </summary>
        public double IntonationSensitivity { get; set; }
        /// <summary> The rhythm sensitivity. </summary>
        public double RhythmSensitivity { get; set; }
        /// <summary> The stability sensitivity. </summary>
        public double StabilitySensitivity { get; set; }
        /// <summary> The color of the difficulty category text. </summary>
        public string DifficultyCategoryTextColor { get; set; }
        /// <summary> The color of the difficulty category dot. </summary>
        public string DifficultyCategoryDotColor { get; set; }
        /// <summary>
        /// Newtonsoft writer mirroring IUtf8JsonSerializable.Write. WriteStringValue and
        /// WriteNumberValue on a Newtonsoft JsonWriter come from the Internal namespace, and a
        /// change to fields or their order must be made in both writers.
        /// </summary>
        public void Write(Newtonsoft.Json.JsonWriter writer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("generalTrackId");
            // The Guid goes out as a JSON string, which is what GetGuid expects on the read side;
            // an empty Guid is still written and not omitted.
            writer.WriteStringValue(GeneralTrackId);
            writer.WritePropertyName("assessmentBpm");
            writer.WriteNumberValue(AssessmentBpm);
            writer.WritePropertyName("beatDurationNumerator");
            writer.WriteNumberValue(BeatDurationNumerator);
            writer.WritePropertyName("beatDurationDenominator");
            writer.WriteNumberValue(BeatDurationDenominator);
            writer.WritePropertyName("playType");
            writer.WriteNumberValue(PlayType);
            // For a string property, IsDefined appears to pass null too, since the else branch
            // writes an explicit null; a null URL therefore becomes "key": null on the wire and is
            // not left out.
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
            writer.WritePropertyName("difficultyCategoryInternalName");
            writer.WriteStringValue(DifficultyCategoryInternalName);
            writer.WritePropertyName("difficultyCategoryLocalizedName");
            writer.WriteStringValue(DifficultyCategoryLocalizedName);
            writer.WritePropertyName("difficultyCategoryLevel");
            writer.WriteNumberValue(DifficultyCategoryLevel);
            writer.WritePropertyName("difficultyCategoryColor");
            writer.WriteStringValue(DifficultyCategoryColor);
            writer.WritePropertyName("intonationSensitivity");
            // Sensitivities are doubles and are written as JSON numbers, so a NaN or infinity
            // cannot be written as a plain JSON number and may fail here.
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
    }
}
