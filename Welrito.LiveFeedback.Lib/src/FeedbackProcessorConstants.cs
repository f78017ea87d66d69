using System;

namespace Welrito.LiveFeedback.Lib
{
    /// <summary>
    /// Holds default values for various configuration settings.
    /// </summary>
    public static class FeedbackProcessorConstants
    {
	    /// <summary>
	    /// Default time delay of audio playback in milliseconds.
	    /// </summary>
		public static readonly double DefaultTimeDelayInMilliseconds = 200;

        /// <summary>
        /// Maximum allowed time delay for live feedback in milliseconds.
        /// </summary>
        public static readonly double MaxAllowedTimeDelayInMilliseconds = 1000;

        /// <summary>
        /// One octave in cent.
        /// </summary>
        public static readonly double OctaveInCent = 1200;

        /// <summary>
        /// Minimum number that a frequency must appear during the calibration process
        /// for detection to be recognized.
        /// </summary>
        public static readonly int CalibrationFreqCountThreshold = 2;


        /// <summary>
        /// Minimum number that a frequency must appear during 
        /// normal processing to be recognized as playing.
        /// </summary>
        public static readonly int NoiseFreqCountThreshold = 4;

        /// <summary>
        /// Frequency to use for calibrating playback delay in hertz.
        /// </summary>
        public static readonly double CalibrationFrequency = 440;

        /// <summary>
        /// Tolerance band to use for comparing of detected tones to <see cref="CalibrationFrequency"/>
        /// for calibrating playback delay in cent.
        /// </summary>
        public static readonly double CalibrationToleranceBand = 10;
        
        /// <summary>
        /// Key to use in user configuration for the playback delay in milliseconds.
        /// </summary>
        public static readonly String CalibrationDelayValueKey = "CalibrationDelayInMilliseconds";

        /// <summary>
        /// Number of times Calibration should be tried with new audio processing settings
        /// if it failed.
        /// </summary>
        public static readonly int NumberOfCalibrationTries = 10; //relevant for different processing settings

        /// <summary>
        /// Minimum amount of times that a synthetic agent was recognized
        /// as playing a tone.
        /// </summary>
        public static readonly int MinToneRecognitions = 5;

        /// <summary>
        /// BPM to use for calibration when <see cref="WelritoSessionInfo.IsHierarchical">hierarchical</see>.
        /// </summary>
        public static readonly int CalibrationBpm = 90;

        /// <summary>
        /// Accumulated playback volume for calibration (between 0 and 1).
        /// </summary>
        public static readonly float RelativeCalibrationVolume = 1.0f;

        /// <summary>
        /// Size of window used for smoothing of cent deviations.
        /// </summary>
        public static readonly int CentSmoothingWindowSize = 5;

        /// <summary>
        /// Weight of intonation score in overall score.
        /// </summary>
        public static readonly double IntonationScoreWeight = 65;

        /// <summary>
        /// Weight of rhythm score in overall score.
        /// </summary>
        public static readonly double RhythmScoreWeight = 35;

        /// <summary>
        /// Weight of stability score in overall score. The app reports only rhythm, intonation
        /// and tempo, so stability is computed per note but does not move the overall score.
        /// </summary>
        public static readonly double StabilityScoreWeight = 0;

        /// <summary>
        /// Drift in cent between the ends of a note's regression line that scores 0 for
        /// stability (at sensitivity 0 a drift up to this value still scores 100).
        /// </summary>
        public static readonly double StabilityDistanceAllowance = 20;

        /// <summary>
        /// Share of a note's pitch values left out at its start (attack) for the stability
        /// regression.
        /// </summary>
        public static readonly double RelaxationInPercentAtOnset = 0.2;

        /// <summary>
        /// Share of a note's pitch values left out at its end (release) for the stability
        /// regression.
        /// </summary>
        public static readonly double RelaxationInPercentAtOffset = 0.1;

        /// <summary>
        /// Fewest pitch values left after relaxation for which a stability regression is made.
        /// </summary>
        public static readonly int MinimumStabilityDataPoints = 3;

        /// <summary>
        /// Wait in milliseconds before audio playback and measuring start.
        /// </summary>
        public static readonly int StartDelayForAudioStartInMs = 500;

        /// <summary>
        /// Minimum sensitivity value for tone recognition.
        /// </summary>
        public static readonly double MinSensitivityFactor = 0;

        /// <summary>
        /// Maximum sensitivity value for tone recognition.
        /// </summary>
        public static readonly double MaxSensitivityFactor = 1;
    }
}
