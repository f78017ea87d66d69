/*
 * Turns a stream of pitch records from a PitchProcessor into tuner readings. Each record first
 * passes a median filter over a sliding window to suppress outliers, and the result is then
 * averaged over a second window; the smoothed pitch is snapped to the nearest MIDI note under the
 * current Tuning reference. Both windows are refilled with the new pitch whenever it jumps a
 * quarter tone or more from the smoothed average, or falls below 1 Hz, so a new note is not
 * blended with the last one. A reading is raised through ResultReceived only after the same note
 * has repeated more than EqualToneSeriesThreshold times in a row. Start begins the flow; Stop and
 * Dispose block until the processor's async shutdown completes.
 */
using NLog;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Timers;
using Welrito.PitchDetector.Lib.Pitch;
using Welrito.ScoresParser.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welrito.LiveFeedback.Lib
{
    public class ChromaticTuner : IDisposable
    {
        public delegate void TunerResultReceived(double pitch, int midiNote, double deviationInCents, string noteName);

        /// <summary>
        /// Both queues hold WindowSize-1 values between records; the new value is enqueued to make
        /// a full window of 32, used, and then the oldest value is dequeued.
        /// </summary>
        private const int WindowSize = 32; // For now: Same for all instrument families
        private const double OctaveInCents = 1200;
        /// <summary>
        /// A fixed tempo and record rate are passed to CreateTunerSessionInfo in place of the
        /// session's own values.
        /// </summary>
        private const int Bpm = 60;
        private const int PitchRecordsPerBeat = 64;
        private const int EqualToneSeriesThreshold = 10; // for preventing glitches
        private const double QuarterToneInCent = 50;

        private readonly PitchProcessor _pitchProcessor;
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public event TunerResultReceived ResultReceived;

        private Queue<double> _outlierCorrectionQueue;
        private Queue<double> _smoothingQueue;

        /// <summary>
        /// Reference frequency of MIDI note 69, passed to FrequencyHelper on every record, so a
        /// change takes effect from the next record on.
        /// </summary>
        public double Tuning { private get; set; }

        /// <summary>
        /// The names start at A, so index (midi - 9) % 12 maps MIDI 69 to 60 % 12 = 0, "A", and
        /// MIDI 60 to 51 % 12 = 3, "C".
        /// </summary>
        private readonly string[] _noteNames = { "A", "Bb", "B", "C", "Db", "D", "Eb", "E", "F", "Gb", "G", "Ab" };
        private int _previousMidiNote;

        /// <summary>
        /// Counts consecutive repeats of _previousMidiNote. It is reset to 0 on the record that
        /// changes note, so eleven further matching records are needed before the count exceeds 10.
        /// </summary>
        private int _equalToneSeriesCount;
        
        public ChromaticTuner(IMicrophoneInterface microphoneInterface, double initialTuning, WelritoSessionInfo welritoSessionInfo)
        {
            Tuning = initialTuning;
            _pitchProcessor = new PitchProcessor(microphoneInterface, ProvideTunerSessionInfo(welritoSessionInfo), false);
            _pitchProcessor.ResultReceived += PitchResultReceived;
            // Queues start filled with zeros, so the first record is compared against an average
            // of 0: Log(pitch / 0) is infinite, and the queues are immediately refilled with that
            // pitch.
            InitializeQueues(0);
        }

        public void Start()
        {
            // A new timer started at 0 on each Start, so tuner timestamps count from this call.
            ITimer timer = new DefaultTimer();
            timer.StartAsync(0);
            _pitchProcessor.Start(timer);
        }

        public void Stop()
        {
            _pitchProcessor.StopAsync().GetAwaiter().GetResult();
        }
        
        public void Dispose()
        {
            _pitchProcessor.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
        
        private double CalculateDeviationInCents(double recordedPitch, double targetPitch)
        {

            // Readings below 1 Hz count as no pitch. For silence traced through the code, with
            // Tuning 440, the nearest MIDI note is -36, this method returns 0.0001 cents and the
            // note name is empty.
            if (recordedPitch < 1)
            {
                return 0.0001/* sufficiently small value to be ignored */;
            }
            // Example: 1200 * log2(446 / 440) is about 23.4 cents sharp.
            return OctaveInCents * Math.Log(recordedPitch / targetPitch, 2);
        }

        private void InitializeQueues(double pitchValue)
        {
            _smoothingQueue = new Queue<double>();
            _outlierCorrectionQueue = new Queue<double>();
            // Only WindowSize-1 entries, because PitchResultReceived enqueues the new value before
            // computing the median and average.
            for (var i=0; i < WindowSize-1; i++)
            {
                _smoothingQueue.Enqueue(pitchValue);
                _outlierCorrectionQueue.Enqueue(pitchValue);
            }
        }

        private WelritoSessionInfo ProvideTunerSessionInfo(WelritoSessionInfo welritoSessionInfo)
        {
            return WelritoSessionInfo.CreateTunerSessionInfo(Bpm, PitchRecordsPerBeat, welritoSessionInfo.SampleRate,
                welritoSessionInfo.MinDetectFrequency, welritoSessionInfo.MaxDetectFrequency);
        }

        private void PitchResultReceived(PitchTracker.PitchRecord pitchRecord)
        {
            try
            {
                // A jump of 50 cents or more, or a reading below 1 Hz, discards the history so the
                // median and average reflect only the new value.
                if (Math.Abs(CalculateDeviationInCents(pitchRecord.Pitch, _smoothingQueue.Average())) >= QuarterToneInCent || pitchRecord.Pitch < 1 )
                {
                    InitializeQueues(pitchRecord.Pitch);
                }
                _outlierCorrectionQueue.Enqueue(pitchRecord.Pitch);

                // The median over the window removes single-record spikes before averaging.
                var outlierCorrectedPitch = _outlierCorrectionQueue.Median();
                _smoothingQueue.Enqueue(outlierCorrectedPitch);
                var smoothedPitch = _smoothingQueue.Average();

                var midiNote = FrequencyHelper.GetNearestMidiNoteFromPitch(smoothedPitch, Tuning);
                var nearestFrequency = FrequencyHelper.GetFrequencyFromMidiNote(midiNote, Tuning);
                // Dequeuing after the computation restores both queues to WindowSize-1 entries for
                // the next record.
                _smoothingQueue.Dequeue();
                _outlierCorrectionQueue.Dequeue();

                //delay prevention
                if (midiNote == _previousMidiNote)
                {
                    _equalToneSeriesCount++;
                }
                else
                {
                    _equalToneSeriesCount = 0;
                }

                _previousMidiNote = midiNote;
                // Only a note held steadily is reported, which keeps brief glitches between notes
                // off the display.
                if (_equalToneSeriesCount > EqualToneSeriesThreshold)
                {
                    ResultReceived?.Invoke(smoothedPitch,
                        midiNote,
                        CalculateDeviationInCents(smoothedPitch, nearestFrequency),
                        GetNoteNameFromMidiNote(midiNote)
                    );
                }
            }
            catch (Exception e)
            {
                // A failing record is logged and dropped; later records are still processed.
                Logger.Error("Error while calculating deviation from target frequency: " + e);
            }
           
        }

        private string GetNoteNameFromMidiNote(int midiNote)
        {
            // Guards against a negative index in (midiNote - 9) % 12, and also blanks very low
            // notes such as the -36 produced by silence.
            if (midiNote < 24)
            {
                return string.Empty;
            }
            return _noteNames[(midiNote - 9) % 12];
        }
    }
}
