/*
 * Holds the fixed settings of one session and derives the timing values read from them. The public
 * constructor stores its inputs, clamps the three sensitivity factors into a constant range, then
 * computes pitch records per beat and per second, playback rate and a fixed sample rate. The copy
 * constructor runs that same constructor, so derived values are recomputed from the copied inputs.
 * Calibration and tuner factories use a private constructor that takes pitch records per beat and
 * sample rate as given.
 */
using System;

using Welrito.Common.SharedDomain;
using Welrito.ScoresParser.Lib.Domain;

namespace Welrito.LiveFeedback.Lib
{
    public class WelritoSessionInfo
    {
        private readonly Guid entryId;
        private readonly float minDetectFrequency;
        private readonly float maxDetectFrequency;
        private readonly double sampleRate;
        private readonly double instrumentPitch;
        private readonly int instrumentTransposition;
        private readonly string instrumentGroup;
        private readonly int pitchRecordsPerSecond;
        private readonly Duration beatDuration;
        private readonly double intonationSensitivityFactor;
        private readonly double rhythmSensitivityFactor;
        private readonly double stabilitySensitivityFactor;
        private readonly int assessmentBpm;
        private readonly float metronomeVolume;
        private readonly float soloTrackVolume;
        private readonly float backingTrackVolume;
        private readonly bool soloTrackActive;
        private readonly bool backingTrackActive;
        private readonly byte[] soloTrackData;
        private readonly byte[] backingTrackData;
        private readonly float playbackRate;
        private readonly int bpm;
        private readonly PlayType playType;
        private readonly int pitchRecordsPerBeat;
        /// <summary>
        /// The only field without readonly; it can change after construction through the AudioDelay
        /// setter.
        /// </summary>
        private double? audioDelay;

        public Guid EntryId => entryId;

        public float MinDetectFrequency => minDetectFrequency;

        public float MaxDetectFrequency => maxDetectFrequency;

        public double SampleRate => sampleRate;

        public double InstrumentPitch => instrumentPitch;

        public int InstrumentTransposition => instrumentTransposition;

        public string InstrumentGroup => instrumentGroup;

        public int PitchRecordsPerSecond => pitchRecordsPerSecond;

        public Duration BeatDuration => beatDuration;

        public double IntonationSensitivityFactor => intonationSensitivityFactor;

        public double RhythmSensitivityFactor => rhythmSensitivityFactor;

        public double StabilitySensitivityFactor => stabilitySensitivityFactor;

        public int AssessmentBpm => assessmentBpm;

        public float MetronomeVolume => metronomeVolume;

        public float SoloTrackVolume => soloTrackVolume;

        public float BackingTrackVolume => backingTrackVolume;

        public bool SoloTrackActive => soloTrackActive;

        public bool BackingTrackActive => backingTrackActive;

        public byte[] SoloTrackData => soloTrackData;

        public byte[] BackingTrackData => backingTrackData;

        public float PlaybackRate => playbackRate;

        public int Bpm => bpm;

        public PlayType PlayType => playType;

        public int PitchRecordsPerBeat => pitchRecordsPerBeat;

        public double? AudioDelay { get => audioDelay; set => audioDelay = value; }

        /// <summary>
        /// Sample rate, pitch records and playback rate are not parameters; they are derived at the
        /// end from bpm and assessmentBpm, which must be assigned first.
        /// </summary>
        public WelritoSessionInfo(Guid entryId, float minDetectFrequency, float maxDetectFrequency, double instrumentPitch, int instrumentTransposition, string instrumentGroup, Duration beatDuration, double intonationSensitivityFactor,
            double rhythmSensitivityFactor, double stabilitySensitivityFactor, int assessmentBpm, float metronomeVolume,
            float soloTrackVolume, float backingTrackVolume, bool soloTrackActive, bool backingTrackActive,
            byte[] soloTrackData, byte[] backingTrackData, int bpm, PlayType playType, double? audioDelay)
        {
            this.entryId = entryId;
            this.minDetectFrequency = minDetectFrequency;
            this.maxDetectFrequency = maxDetectFrequency;
            this.instrumentPitch = instrumentPitch;
            this.instrumentTransposition = instrumentTransposition;
            this.instrumentGroup = instrumentGroup;
            this.beatDuration = beatDuration;
            this.assessmentBpm = assessmentBpm;
            this.metronomeVolume = metronomeVolume;
            this.soloTrackVolume = soloTrackVolume;
            this.backingTrackVolume = backingTrackVolume;
            this.soloTrackActive = soloTrackActive;
            this.backingTrackActive = backingTrackActive;
            this.soloTrackData = soloTrackData;
            this.backingTrackData = backingTrackData;
            this.bpm = bpm;
            this.playType = playType;
            AudioDelay = audioDelay;

            // Each factor is forced between the MinSensitivityFactor and MaxSensitivityFactor
            // constants, so a value above the maximum is stored as the maximum and one below the
            // minimum as the minimum.
            this.intonationSensitivityFactor = ProcessIntonationValue(intonationSensitivityFactor);
            this.rhythmSensitivityFactor = ProcessRhythmValue(rhythmSensitivityFactor);
            this.stabilitySensitivityFactor = ProcessStabilityValue(stabilitySensitivityFactor);
            // Fixed at 2^6 = 64 records per beat whatever the inputs are.
            pitchRecordsPerBeat = (int)Math.Pow(2, 6);
            // Reads Bpm and PitchRecordsPerBeat, so it depends on the assignments above, and
            // floors the result: at 90 bpm, 90 / 60 × 64 = 96; at 100 bpm, 106.67 becomes 106.
            pitchRecordsPerSecond = (int)Math.Floor(Bpm / 60.0D * PitchRecordsPerBeat);
            // Ratio of session tempo to assessment tempo: 120 bpm against 100 gives 1.2. An
            // assessment tempo of 0 yields 1 instead of an infinite or undefined float rate.
            playbackRate = AssessmentBpm == 0 ? 1f : ((float)Bpm / AssessmentBpm);

            // Fixed at 44100 Hz in this constructor; the private constructor takes the sample rate
            // as an argument instead.
            sampleRate = 44100;
        }

        /// <summary>
        /// Passes the source's property values through the main constructor, so derived fields are
        /// recomputed and the already clamped factors clamp to themselves. The track byte arrays
        /// are the same array objects as the source's, and AudioDelay is taken at its current
        /// value.
        /// </summary>
        public WelritoSessionInfo(WelritoSessionInfo welritoSessionInfo) : this(
            welritoSessionInfo.EntryId,
            welritoSessionInfo.MinDetectFrequency,
            welritoSessionInfo.MaxDetectFrequency,
            welritoSessionInfo.InstrumentPitch,
            welritoSessionInfo.InstrumentTransposition,
            welritoSessionInfo.InstrumentGroup,
            welritoSessionInfo.BeatDuration,
            welritoSessionInfo.IntonationSensitivityFactor,
            welritoSessionInfo.RhythmSensitivityFactor,
            welritoSessionInfo.StabilitySensitivityFactor,
            welritoSessionInfo.AssessmentBpm,
            welritoSessionInfo.MetronomeVolume,
            welritoSessionInfo.SoloTrackVolume,
            welritoSessionInfo.BackingTrackVolume,
            welritoSessionInfo.SoloTrackActive,
            welritoSessionInfo.BackingTrackActive,
            welritoSessionInfo.SoloTrackData,
            welritoSessionInfo.BackingTrackData,
            welritoSessionInfo.Bpm,
            welritoSessionInfo.PlayType,
            welritoSessionInfo.AudioDelay)
        { }

        /// <summary>
        /// Sets only tempo, metronome volume, pitch record rate, sample rate and detection range;
        /// sensitivity factors, playback rate, track data and the rest stay zero, null or false.
        /// </summary>
        private WelritoSessionInfo(int bpm, float metronomeVolume, int pitchRecordsPerBeat, double sampleRate, float minDetectFrequency, float maxDetectFrequency)
        {
            this.bpm = bpm;

            this.metronomeVolume = metronomeVolume;
            this.pitchRecordsPerBeat = pitchRecordsPerBeat;

            // Uses the supplied records per beat rather than the fixed 64: 60 bpm with 32 records
            // per beat gives 32 per second.
            pitchRecordsPerSecond = (int)Math.Floor(Bpm / 60.0D * PitchRecordsPerBeat);

            this.sampleRate = sampleRate;

            this.minDetectFrequency = minDetectFrequency;
            this.maxDetectFrequency = maxDetectFrequency;
        }

        private WelritoSessionInfo() { }

        /// <summary>
        /// Calibration settings use the RelativeCalibrationVolume constant as metronome volume; the
        /// other arguments are stored as given.
        /// </summary>
        public static WelritoSessionInfo CreateCalibrationSessionInfo(in int bpm, in int sessionInfoPitchRecordsPerBeat,
            in double sessionInfoSampleRate, in float sessionInfoMinDetectFrequency,
            in float sessionInfoMaxDetectFrequency)
            => new WelritoSessionInfo(bpm, FeedbackProcessorConstants.RelativeCalibrationVolume,
                sessionInfoPitchRecordsPerBeat,
                sessionInfoSampleRate, sessionInfoMinDetectFrequency, sessionInfoMaxDetectFrequency);

        /// <summary>
        /// Same as the calibration factory but with metronome volume 0.
        /// </summary>
        public static WelritoSessionInfo CreateTunerSessionInfo(in int bpm, in int sessionInfoPitchRecordsPerBeat,
            in double sessionInfoSampleRate, in float sessionInfoMinDetectFrequency,
            in float sessionInfoMaxDetectFrequency)
            => new WelritoSessionInfo(bpm, 0f,
                sessionInfoPitchRecordsPerBeat,
                sessionInfoSampleRate, sessionInfoMinDetectFrequency, sessionInfoMaxDetectFrequency);

        /// <summary>
        /// Every field keeps its default value: numbers are zero, references null and flags false,
        /// and no derived value is computed.
        /// </summary>
        public static WelritoSessionInfo CreateEmptySessionInfo()
            => new WelritoSessionInfo();

        #region Process ValueRanges

        /// <summary>
        /// Math.Min first caps the value at the maximum, then Math.Max raises anything below the
        /// minimum up to it.
        /// </summary>
        private double ProcessIntonationValue(in double value)
            => Math.Max(Math.Min(value, FeedbackProcessorConstants.MaxSensitivityFactor),
                FeedbackProcessorConstants.MinSensitivityFactor);

        /// <summary>
        /// Same clamp as the intonation factor, applied to the rhythm factor.
        /// </summary>
        private double ProcessRhythmValue(in double value)
            => Math.Max(Math.Min(value, FeedbackProcessorConstants.MaxSensitivityFactor),
                FeedbackProcessorConstants.MinSensitivityFactor);

        /// <summary>
        /// Same clamp, applied to the stability factor.
        /// </summary>
        private double ProcessStabilityValue(in double value)
            => Math.Max(Math.Min(value, FeedbackProcessorConstants.MaxSensitivityFactor),
                FeedbackProcessorConstants.MinSensitivityFactor);

        #endregion
    }
}
