using System;

namespace Welrito.PitchDetector.Lib.Pitch
{
    /// <summary>
    /// Detects the fundamental frequency of mono audio with the YIN method (difference function,
    /// cumulative mean normalisation, absolute threshold, parabolic interpolation). Samples are
    /// gathered in a sliding window and one <see cref="PitchRecord"/> is raised every
    /// SampleRate / PitchRecordsPerSecond samples; a record without a detectable pitch (silence,
    /// noise) carries a pitch of 0.
    /// </summary>
    public class PitchTracker : IDisposable
    {
        /// <summary>
        /// One detection result: the pitch in Hz (0 when none was found) and the time in
        /// milliseconds of the newest sample it was computed from.
        /// </summary>
        public class PitchRecord
        {
            public float Pitch { get; set; }

            public double TimestampInMillis { get; set; }
        }

        public delegate void PitchDetectedHandler(PitchTracker sender, PitchRecord pitchRecord);

        public event PitchDetectedHandler PitchDetected;

        /// <summary>
        /// YIN's absolute threshold on the normalised difference.
        /// </summary>
        private const double YinThreshold = 0.15;

        /// <summary>
        /// A window whose RMS stays below this level (about -60 dBFS) counts as silence.
        /// </summary>
        private const double SilenceRms = 0.001;

        private float[] ring;
        private float[] window;
        private double[] difference;
        private int writePosition;
        private double samplesUntilRecord;
        private int tauMin;
        private int tauMax;

        /// <summary>
        /// True: the tracker stamps each record with the capture timestamp of its buffer plus the
        /// record's sample offset inside that buffer. False: every record carries the capture
        /// timestamp of the buffer it was completed in.
        /// </summary>
        public bool UsePitchTrackerTimestamps { get; set; }

        public double SampleRate { get; set; }

        public int PitchRecordsPerSecond { get; set; }

        public float MinDetectFrequency { get; set; }

        public float MaxDetectFrequency { get; set; }

        /// <summary>
        /// Processes 16-bit little-endian signed mono PCM.
        /// </summary>
        /// <param name="buffer">The PCM bytes.</param>
        /// <param name="bytesRead">The number of valid bytes in <paramref name="buffer"/>.</param>
        /// <param name="captureTimestampInMillis">Time of the first sample in the buffer.</param>
        /// <param name="delayInNanos">Capture delay, subtracted from the capture timestamp.</param>
        public void ProcessBuffer(byte[] buffer, int bytesRead, double captureTimestampInMillis, long delayInNanos)
        {
            var samples = new float[bytesRead / 2];
            for (var i = 0; i < samples.Length; i++)
                samples[i] = (short)(buffer[2 * i] | (buffer[2 * i + 1] << 8)) / 32768f;
            ProcessSamples(samples, samples.Length, captureTimestampInMillis, delayInNanos);
        }

        /// <summary>
        /// Processes mono samples in the range -1..1.
        /// </summary>
        private void ProcessSamples(float[] samples, int sampleCount, double captureTimestampInMillis, long delayInNanos)
        {
            if (SampleRate <= 0 || PitchRecordsPerSecond <= 0 || MinDetectFrequency <= 0)
                return;
            if (ring == null)
                Setup();

            var hop = SampleRate / PitchRecordsPerSecond;
            var bufferStart = captureTimestampInMillis - delayInNanos / 1e6;
            for (var i = 0; i < sampleCount; i++)
            {
                // The ring holds the newest 2 * tauMax samples (silence before the first ones);
                // writePosition is the oldest.
                ring[writePosition] = samples[i];
                writePosition = (writePosition + 1) % ring.Length;

                if (--samplesUntilRecord > 0)
                    continue;
                samplesUntilRecord += hop;

                var timestamp = UsePitchTrackerTimestamps ? bufferStart + (i + 1) * 1000.0 / SampleRate : bufferStart;
                var record = new PitchRecord { Pitch = DetectPitch(), TimestampInMillis = timestamp };
                PitchDetected?.Invoke(this, record);
            }
        }

        /// <summary>
        /// Forgets all audio, keeping the settings.
        /// </summary>
        public void Reset()
        {
            ring = null;
        }

        public void Dispose()
            => PitchDetected = null;

        private void Setup()
        {
            tauMax = (int)Math.Ceiling(SampleRate / MinDetectFrequency) + 1;
            tauMin = MaxDetectFrequency > 0 ? Math.Max(2, (int)Math.Floor(SampleRate / MaxDetectFrequency)) : 2;
            ring = new float[2 * tauMax];
            window = new float[ring.Length];
            difference = new double[tauMax + 1];
            writePosition = 0;
            samplesUntilRecord = SampleRate / PitchRecordsPerSecond;
        }

        private float DetectPitch()
        {
            Array.Copy(ring, writePosition, window, 0, ring.Length - writePosition);
            Array.Copy(ring, 0, window, ring.Length - writePosition, writePosition);
            var sumOfSquares = 0.0;
            foreach (var sample in window)
                sumOfSquares += sample * sample;
            if (Math.Sqrt(sumOfSquares / window.Length) < SilenceRms)
                return 0f;

            // Difference function over the first tauMax samples, normalised by its running mean.
            var runningSum = 0.0;
            difference[0] = 1;
            for (var tau = 1; tau <= tauMax; tau++)
            {
                var sum = 0.0;
                for (var j = 0; j < tauMax; j++)
                {
                    var delta = window[j] - window[j + tau];
                    sum += delta * delta;
                }

                runningSum += sum;
                difference[tau] = runningSum > 0 ? sum * tau / runningSum : 1;
            }

            for (var tau = tauMin; tau < tauMax; tau++)
            {
                if (difference[tau] >= YinThreshold)
                    continue;
                while (tau + 1 < tauMax && difference[tau + 1] < difference[tau])
                    tau++;
                return (float)(SampleRate / Interpolate(tau));
            }

            return 0f;
        }

        private double Interpolate(int tau)
        {
            var left = difference[tau - 1];
            var centre = difference[tau];
            var right = difference[tau + 1];
            var curvature = left - 2 * centre + right;
            return curvature > 0 ? tau + (left - right) / (2 * curvature) : tau;
        }
    }
}
