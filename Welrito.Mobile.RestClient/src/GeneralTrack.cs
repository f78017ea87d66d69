/*
 * Describes one playable piece: its instrument group, names and localizations, composer and
 * optional arranger, tempo bounds and assessment tempo, beat duration as two integers, a list of
 * tracks, its difficulty category and sensitivity settings. Validate is the deepest shown step of
 * the chain that starts from an exercise result or a lesson. It rejects null required references
 * and then validates every nested object, including the whole DifficultyCategory with its own
 * localizations. Integer and flag properties pass through unchecked.
 */
namespace Welrito.Mobile.RestClient.Proxy.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class GeneralTrack
    {
        /// <summary>
        /// Initializes a new instance of the GeneralTrack class.
        /// </summary>
        public GeneralTrack()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GeneralTrack class.
        /// </summary>
        public GeneralTrack(System.Guid id, InstrumentGroup instrumentGroup, string defaultName, IList<GeneralTrackNameLocalization> localizations, Person composer, int numberOfPreBeats, int minBpm, int maxBpm, int assessmentBpm, int beatDurationNumerator, int beatDurationDenominator, IList<Track> tracks, DifficultyCategory difficultyCategory, byte[] timestamp, SensitivityConfiguration sensitivityConfiguration, string internalName, bool isPremium, int playType, string description = default(string), Person arranger = default(Person), double? difficultyScore = default(double?))
        {
            // Only description, arranger and difficultyScore are optional, so they sit at the end
            // of the parameter list. All other arguments are required positionally, even though
            // the assignments follow a different order.
            Id = id;
            InstrumentGroup = instrumentGroup;
            DefaultName = defaultName;
            Description = description;
            Localizations = localizations;
            Composer = composer;
            Arranger = arranger;
            NumberOfPreBeats = numberOfPreBeats;
            // MinBpm, MaxBpm and AssessmentBpm are stored as given. Validate does not require
            // MinBpm to be at most MaxBpm or AssessmentBpm to fall between them, so values such as
            // 120, 80 and 200 pass unchanged.
            MinBpm = minBpm;
            MaxBpm = maxBpm;
            AssessmentBpm = assessmentBpm;
            // The beat duration is kept as a numerator and denominator pair. Nothing here reduces
            // the fraction or rejects a denominator of 0.
            BeatDurationNumerator = beatDurationNumerator;
            BeatDurationDenominator = beatDurationDenominator;
            // DifficultyScore is nullable and stays null when omitted; it is separate from the
            // required DifficultyCategory.
            DifficultyScore = difficultyScore;
            Tracks = tracks;
            DifficultyCategory = difficultyCategory;
            Timestamp = timestamp;
            SensitivityConfiguration = sensitivityConfiguration;
            InternalName = internalName;
            IsPremium = isPremium;
            PlayType = playType;
        }

        [JsonProperty(PropertyName = "id")]
        public System.Guid Id { get; set; }

        [JsonProperty(PropertyName = "instrumentGroup")]
        public InstrumentGroup InstrumentGroup { get; set; }

        [JsonProperty(PropertyName = "defaultName")]
        public string DefaultName { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "localizations")]
        public IList<GeneralTrackNameLocalization> Localizations { get; set; }

        [JsonProperty(PropertyName = "composer")]
        public Person Composer { get; set; }

        [JsonProperty(PropertyName = "arranger")]
        public Person Arranger { get; set; }

        [JsonProperty(PropertyName = "numberOfPreBeats")]
        public int NumberOfPreBeats { get; set; }

        [JsonProperty(PropertyName = "minBpm")]
        public int MinBpm { get; set; }

        [JsonProperty(PropertyName = "maxBpm")]
        public int MaxBpm { get; set; }

        [JsonProperty(PropertyName = "assessmentBpm")]
        public int AssessmentBpm { get; set; }

        [JsonProperty(PropertyName = "beatDurationNumerator")]
        public int BeatDurationNumerator { get; set; }

        [JsonProperty(PropertyName = "beatDurationDenominator")]
        public int BeatDurationDenominator { get; set; }

        [JsonProperty(PropertyName = "difficultyScore")]
        public double? DifficultyScore { get; set; }

        [JsonProperty(PropertyName = "tracks")]
        public IList<Track> Tracks { get; set; }

        [JsonProperty(PropertyName = "difficultyCategory")]
        public DifficultyCategory DifficultyCategory { get; set; }

        /// <summary>
        /// Timestamp must be non-null but may be empty, and the array reference is kept as passed.
        /// </summary>
        [JsonProperty(PropertyName = "timestamp")]
        public byte[] Timestamp { get; set; }

        [JsonProperty(PropertyName = "sensitivityConfiguration")]
        public SensitivityConfiguration SensitivityConfiguration { get; set; }

        [JsonProperty(PropertyName = "internalName")]
        public string InternalName { get; set; }

        [JsonProperty(PropertyName = "isPremium")]
        public bool IsPremium { get; set; }

        /// <summary>
        /// PlayType is a plain int, and Validate places no limit on its value.
        /// </summary>
        [JsonProperty(PropertyName = "playType")]
        public int PlayType { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Nine references are required and checked in this order, each throwing with its own
            // property name. Arranger and Description are the only reference properties left out.
            if (InstrumentGroup == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InstrumentGroup");
            }
            if (DefaultName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "DefaultName");
            }
            if (Localizations == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Localizations");
            }
            if (Composer == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Composer");
            }
            if (Tracks == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Tracks");
            }
            if (DifficultyCategory == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "DifficultyCategory");
            }
            if (Timestamp == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Timestamp");
            }
            if (SensitivityConfiguration == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "SensitivityConfiguration");
            }
            if (InternalName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "InternalName");
            }
            // Nested validation starts only after every top-level null check has passed. For
            // example, if Composer is null and a track is also invalid, the exception names
            // Composer.
            if (InstrumentGroup != null)
            {
                InstrumentGroup.Validate();
            }
            if (Localizations != null)
            {
                // Null items in Localizations and Tracks are skipped, and empty lists pass.
                foreach (var element in Localizations)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            if (Composer != null)
            {
                Composer.Validate();
            }
            // Arranger is optional, so it is validated only when set.
            if (Arranger != null)
            {
                Arranger.Validate();
            }
            if (Tracks != null)
            {
                foreach (var element1 in Tracks)
                {
                    if (element1 != null)
                    {
                        element1.Validate();
                    }
                }
            }
            // DifficultyCategory.Validate requires its own names, localizations, color and
            // timestamp and then validates each of its localizations. A bad category name
            // localization therefore fails the whole track.
            if (DifficultyCategory != null)
            {
                DifficultyCategory.Validate();
            }
            // SensitivityConfiguration is validated last, so any failure in it surfaces only after
            // all earlier nested objects have passed.
            if (SensitivityConfiguration != null)
            {
                SensitivityConfiguration.Validate();
            }
        }
    }
}
