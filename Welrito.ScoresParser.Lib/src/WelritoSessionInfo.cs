/*
 * Holds settings for a pitch-detection session and keeps PitchRecordsPerSecond derived from Bpm
 * and PitchRecordsPerBeat, recomputed whenever either setter runs.
 */
using System;

namespace Welrito.ScoresParser.Lib {
    public class WelritoSessionInfo {
        private int _bpm;
        private int _pitchRecordsPerBeat;

        public String SessionId { get; set; }
        public Guid TrackId { get; set; }
        public float MinDetectFrequency { get; set; }
        public float MaxDetectFrequency { get; set; }
        public double SampleRate { get; set; }
        public int NumberOfPreBeats { get; set; }
        public double InstrumentPitch { get; set; }
        public int InstrumentTransposition { get; set; }

        /// <summary>
        /// Only the two setters update this, so it stays 0 until one of them is set.
        /// </summary>
        public int PitchRecordsPerSecond { get; private set; }

        public Domain.Duration BeatDuration { get; set; }

        public int Bpm
        {
            get => _bpm;
            set
            {
                _bpm = value;
                RecalculatePitchRecordsPerSecond();
            }
        }

        public int PitchRecordsPerBeat
        {
            get => _pitchRecordsPerBeat;
            set
            {
                _pitchRecordsPerBeat = value;
                RecalculatePitchRecordsPerSecond();
            }
        }

        private void RecalculatePitchRecordsPerSecond()
        {
            // The 60d forces floating-point division: Bpm 90 with 4 records per beat gives 6,
            // while Bpm 100 with 1 gives 1.67, floored to 1.
            PitchRecordsPerSecond = (int) Math.Floor(Bpm / 60d * PitchRecordsPerBeat);
        }
    }
}
