/*
 * Turns the pitch records of a PitchProcessor listening on the microphone into tuner readings:
 * each record is median-filtered, averaged over a sliding window, optionally octave-corrected, and
 * mapped to the nearest MIDI note at the current Tuning. A reading is raised through
 * ResultReceived only once the same note has been estimated for five records in a row, carrying
 * the cent deviation from the target or nearest note, a frequency derived from it, a localized
 * note name and a clamped percent for display. Start and StopAsync share one mutex and the _active
 * flag, so repeated calls are ignored; DisposeAsync only stops.
 */
namespace Welrito.Mobile.Tuner
{
    using NLog;
    using Welrito.Common;
    using Welrito.LiveFeedback.Lib;
    using Welrito.LiveFeedback.Lib.Api;
    using Welrito.LiveFeedback.Lib.Helper;
    using Welrito.LiveFeedback.Lib.Timers;
    using Welrito.Mobile.Helper;
    using Welrito.Mobile.Model;
    using Welrito.PitchDetector.Lib.Pitch;
    using Welrito.ThrottledNLog;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using ITimer = Welrito.LiveFeedback.Lib.Api.ITimer;

    public class ChromaticTuner : IAsyncDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private static readonly Logger ThrottledLogger = ThrottledLogManager.GetThrottledLogger(typeof(ChromaticTuner));

        /// <summary>
        /// Filter length; InitializeQueues fills both queues with one less, so each record briefly
        /// brings them to 16 before one is dequeued again.
        /// </summary>
        private const int WindowSize = 16;

        private const double OctaveInCents = 1200.0;
        private const int NumberOfNotesPerOctave = 12;
        /// <summary>
        /// Bpm and PitchRecordsPerBeat only feed the tuner session info handed to the
        /// PitchProcessor.
        /// </summary>
        private const int Bpm = 60;
        private const int PitchRecordsPerBeat = 64;
        /// <summary>
        /// Sample rate used only when session info is built from an InstrumentModel.
        /// </summary>
        private const double SampleRate = 44100;
        /// <summary>
        /// Count of consecutive equal note estimates needed before a result is raised; since the
        /// counter restarts at 0 on a change, the fifth equal estimate in a row is the first one
        /// reported.
        /// </summary>
        private const int EqualToneSeriesThreshold = 4;
        /// <summary>
        /// A raw pitch this many cents or more away from the smoothing average resets both queues
        /// to that pitch, so a new note is not averaged with the old one.
        /// </summary>
        private const double QuarterToneInCent = 50.0;
        /// <summary>
        /// Number of consecutive zero pitches after which octave correction forgets the last played
        /// frequency.
        /// </summary>
        private const int SilenceThreshold = 5;
        private const int HzToleranceForOctaveCorrection = 5;
        /// <summary>
        /// Each entry is lower limit, upper limit and factor, in Hz: if the last played frequency
        /// lies in the range and the new pitch is within 5 Hz of that frequency divided by the
        /// factor, the pitch is multiplied by the factor. Example: last 150 Hz with factor 0.5, a
        /// new 301 Hz is within 5 of 300 and becomes 150.5 Hz.
        /// </summary>
        private static readonly OctaveCorrectionConfig[] OctaveCorrectionConfigs =
        {
            // first octave correction at {c|a} - {e|gis}
            new OctaveCorrectionConfig(120.000, 200.0, 0.5),

            // second octave correction at {e|gis} - c (p4)
            new OctaveCorrectionConfig(260.000, 320.0, 2),

            // third octave correction at f - g                                                      
            new OctaveCorrectionConfig(480.000, 700.0, 2),
        };

        private readonly PitchProcessor _pitchProcessor;
        private readonly int _instrumentTransposition;
        private readonly string[] _noteNames;
        private readonly bool _octaveCorrectionEnabled;
        private readonly int? _targetMidiNote;
        private readonly bool _applyNonlinearPercentCalculation;
        /// <summary>
        /// Holds raw pitches; its Median() feeds _smoothingQueue, which is averaged, so a single
        /// outlier is filtered out before averaging.
        /// </summary>
        private Queue<double> _outlierCorrectionQueue;
        private Queue<double> _smoothingQueue;
        /// <summary>
        /// _previousMidiNote and _equalToneSeriesCount track how many records in a row produced the
        /// same estimated note.
        /// </summary>
        private int _previousMidiNote;
        private int _equalToneSeriesCount;
        private int _silenceCount;
        /// <summary>
        /// Last nonzero pitch after octave correction; zero means no reference, and no correction
        /// range contains zero.
        /// </summary>
        private double _previouslyPlayedFrequency;
        private readonly AsyncMutex _startStopMutex = new AsyncMutex();
        /// <summary>
        /// Guards Start and StopAsync so each acts only when the tuner is in the opposite state.
        /// </summary>
        private volatile bool _active;

        /// <summary>
        /// Reference frequency used by MidiUtil for note estimation and as the base in
        /// ConvertCentDeviationToHzFromBaseline; it is read on every record, so a new value applies
        /// from the next record on.
        /// </summary>
        public double Tuning { private get; set; }

        public event TunerResultReceived ResultReceived;

        /// <summary>
        /// deviationInPercent is clamped to -100..100, and noteName is empty for estimated notes
        /// below MIDI 24.
        /// </summary>
        public delegate void TunerResultReceived(
            double deviationInCents,
            double playedHzBasedOnCentDeviation,
            string noteName,
            double deviationInPercent);

        public ChromaticTuner(
            IMicrophoneInterface microphoneInterface,
            double initialTuning,
            WelritoSessionInfo welritoSessionInfo,
            int? targetMidiNote,
            bool octaveCorrectionEnabled,
            bool applyNonlinearPercentCalculation)
        {
            // Index 0 is C and index 11 is B, matching the (midiNote - transposition) % 12 lookup
            // in GetNoteNameFromMidiNote.
            _noteNames = new string[]
            {
                ResxHelper.Localize("TunerNoteLabelC"),
                ResxHelper.Localize("TunerNoteLabelDb"),
                ResxHelper.Localize("TunerNoteLabelD"),
                ResxHelper.Localize("TunerNoteLabelEb"),
                ResxHelper.Localize("TunerNoteLabelE"),
                ResxHelper.Localize("TunerNoteLabelF"),
                ResxHelper.Localize("TunerNoteLabelGb"),
                ResxHelper.Localize("TunerNoteLabelG"),
                ResxHelper.Localize("TunerNoteLabelAb"),
                ResxHelper.Localize("TunerNoteLabelA"),
                ResxHelper.Localize("TunerNoteLabelBb"),
                ResxHelper.Localize("TunerNoteLabelB"),
            };
            Tuning = initialTuning;

            // The session info is rebuilt with the tuner's Bpm and PitchRecordsPerBeat while
            // keeping the caller's sample rate and detection range.
            _pitchProcessor = new PitchProcessor(microphoneInterface, ProvideTunerSessionInfo(welritoSessionInfo), false);
            _pitchProcessor.ResultReceived += PitchResultReceived;

            _instrumentTransposition = welritoSessionInfo.InstrumentTransposition;
            _targetMidiNote = targetMidiNote;
            _octaveCorrectionEnabled = octaveCorrectionEnabled;
            _applyNonlinearPercentCalculation = applyNonlinearPercentCalculation;

            // Zero-filled queues average to 0, so the very first record resets them to its own
            // pitch.
            InitializeQueues(0);
        }

        public ChromaticTuner(
            IMicrophoneInterface microphoneInterface,
            double initialTuning,
            InstrumentModel instrument,
            int? targetMidiNote,
            bool octaveCorrectionEnabled,
            bool applyNonlinearPercentCalculation)
        {
            _noteNames = new string[]
            {
                ResxHelper.Localize("TunerNoteLabelC"),
                ResxHelper.Localize("TunerNoteLabelDb"),
                ResxHelper.Localize("TunerNoteLabelD"),
                ResxHelper.Localize("TunerNoteLabelEb"),
                ResxHelper.Localize("TunerNoteLabelE"),
                ResxHelper.Localize("TunerNoteLabelF"),
                ResxHelper.Localize("TunerNoteLabelGb"),
                ResxHelper.Localize("TunerNoteLabelG"),
                ResxHelper.Localize("TunerNoteLabelAb"),
                ResxHelper.Localize("TunerNoteLabelA"),
                ResxHelper.Localize("TunerNoteLabelBb"),
                ResxHelper.Localize("TunerNoteLabelB"),
            };
            Tuning = initialTuning;

            // The detection range comes from the instrument, and the sample rate is the fixed
            // 44100.
            var sessionInfo = ProvideTunerSessionInfo(instrument);
            _pitchProcessor = new PitchProcessor(microphoneInterface, ProvideTunerSessionInfo(sessionInfo), false);
            _pitchProcessor.ResultReceived += PitchResultReceived;

            _instrumentTransposition = instrument.Transposition;
            _targetMidiNote = targetMidiNote;
            _octaveCorrectionEnabled = octaveCorrectionEnabled;
            _applyNonlinearPercentCalculation = applyNonlinearPercentCalculation;

            InitializeQueues(0);
        }

        public void Start()
        {
            try
            {
                // Start blocks on the mutex while StopAsync awaits it; both check _active first,
                // so a second Start or Stop returns without effect.
                _startStopMutex.Wait();

                if (_active)
                {
                    return;
                }

                _active = true;

                // A fresh timer is created and started on every start and handed to the pitch
                // processor.
                ITimer timer = new DefaultTimer();
                timer.Start();

                _pitchProcessor?.Start(timer);

                Logger.Debug("Chromatic Tuner started.");
            }
            finally
            {
                _startStopMutex.QuietRelease();
            }
        }

        public Task StopAsync()
        {
            return _startStopMutex.LockAsync(
                async () =>
                {
                    if (!_active)
                    {
                        return;
                    }

                    _active = false;

                    if (_pitchProcessor != null)
                    {
                        await _pitchProcessor.StopAsync().ConfigureAwait(false);
                    }

                    Logger.Debug("Chromatic Tuner stopped.");
                });
        }

        public async ValueTask DisposeAsync()
        {
            await StopAsync().ConfigureAwait(false);
        }

        private double CalculateDeviationInCents(double recordedPitch, double targetPitch)
        {
            // Computes 1200·log2(recorded/target). Example: 445 Hz against 440 Hz gives
            // 1200·log2(1.01136) ≈ 19.6 cents; a zero recorded pitch gives negative infinity.
            return OctaveInCents * Math.Log(recordedPitch / targetPitch, 2);
        }

        private double ConvertCentDeviationToHzFromBaseline(double deviationInCents)
        {
            // Applies the deviation to Tuning rather than to the reference note, so with Tuning
            // 440 a deviation of 19.6 cents yields about 445 Hz whatever note was played.
            return Tuning * Math.Pow(2.0, deviationInCents / OctaveInCents);
        }

        private void InitializeQueues(double pitchValue)
        {
            // Replaces both queues with WindowSize - 1 copies of the value, discarding the filter
            // history.
            _smoothingQueue = new Queue<double>();
            _outlierCorrectionQueue = new Queue<double>();
            for (int i = 0; i < WindowSize - 1; i++)
            {
                _smoothingQueue.Enqueue(pitchValue);
                _outlierCorrectionQueue.Enqueue(pitchValue);
            }
        }

        private WelritoSessionInfo ProvideTunerSessionInfo(WelritoSessionInfo welritoSessionInfo)
        {
            int bpm = Bpm;
            int pitchRecordsPerBeat = PitchRecordsPerBeat;
            double sampleRate = welritoSessionInfo.SampleRate;
            float minDetectFrequency = welritoSessionInfo.MinDetectFrequency;
            float maxDetectFrequency = welritoSessionInfo.MaxDetectFrequency;
            return WelritoSessionInfo.CreateTunerSessionInfo(
                in bpm,
                in pitchRecordsPerBeat,
                in sampleRate,
                in minDetectFrequency,
                in maxDetectFrequency);
        }

        private WelritoSessionInfo ProvideTunerSessionInfo(InstrumentModel instrument)
        {
            int bpm = Bpm;
            int pitchRecordsPerBeat = PitchRecordsPerBeat;
            double sampleRate = SampleRate;
            float minDetectFrequency = instrument.MinDetectFrequency;
            float maxDetectFrequency = instrument.MaxDetectFrequency;
            return WelritoSessionInfo.CreateTunerSessionInfo(
                in bpm,
                in pitchRecordsPerBeat,
                in sampleRate,
                in minDetectFrequency,
                in maxDetectFrequency);
        }

        /// <summary>
        /// Runs once per pitch record: the record joins the outlier queue, that queue's Median()
        /// joins the smoothing queue, and the smoothing average becomes the pitch used for note
        /// estimation and deviation.
        /// </summary>
        private void PitchResultReceived(PitchTracker.PitchRecord pitchRecord)
        {
            try
            {
                var average = _smoothingQueue.Average();
                // A pitch under 1 Hz also resets the queues, so during silence they fill with that
                // low pitch instead of the last note.
                if (Math.Abs(CalculateDeviationInCents(pitchRecord.Pitch, average)) >= QuarterToneInCent
                    || pitchRecord.Pitch < 1.0d)
                {
                    InitializeQueues(pitchRecord.Pitch);
                }

                _outlierCorrectionQueue.Enqueue(pitchRecord.Pitch);
                _smoothingQueue.Enqueue(_outlierCorrectionQueue.Median());

                var smoothedPitchRecord = _smoothingQueue.Average();

                if (_octaveCorrectionEnabled)
                {
                    // Octave correction runs on the smoothed value and keeps its own history, so
                    // it is fed on every record, even when no result is raised.
                    smoothedPitchRecord = PerformOctaveCorrection(smoothedPitchRecord);
                }

                var estimatedMidiNote =
                    MidiUtil.GetNearestMidiNoteFromPitch(smoothedPitchRecord, Tuning);

                // Dequeue to maintain window size, after calculation of the midi note was performed
                _smoothingQueue.Dequeue();
                _outlierCorrectionQueue.Dequeue();

                // increase counter when current midi note equals the previous midi note
                if (estimatedMidiNote == _previousMidiNote)
                {
                    _equalToneSeriesCount++;
                }
                else
                {
                    _equalToneSeriesCount = 0;
                }

                _previousMidiNote = estimatedMidiNote;

                // Example: after a change, notes 57, 57, 57, 57, 57 give counts 0, 1, 2, 3, 4, and
                // only the fifth raises a result; a smoothed pitch below 1 Hz is never reported.
                if (_equalToneSeriesCount >= EqualToneSeriesThreshold
                    && smoothedPitchRecord >= 1.0d)
                {
                    // With a target note the deviation is measured against it and can exceed a
                    // quarter tone, while the note name still comes from the estimated note.
                    double referencePitch =
                        MidiUtil.GetFrequencyFromMidiNote(_targetMidiNote ?? estimatedMidiNote, Tuning);
                    var deviationInCents = CalculateDeviationInCents(smoothedPitchRecord, referencePitch);
                    var playedHzBasedOnCentDeviation =
                        ConvertCentDeviationToHzFromBaseline(deviationInCents);
                    var deviationInPercent = CalculatePercentFromCentDeviation(deviationInCents);

                    ResultReceived?.Invoke(
                        deviationInCents,
                        playedHzBasedOnCentDeviation,
                        GetNoteNameFromMidiNote(estimatedMidiNote),
                        deviationInPercent);
                }
            }
            catch (Exception e)
            {
                // Errors in one record are logged through the throttled logger and that record
                // produces no result.
                ThrottledLogger.Error(e, "Error while calculating deviation from target frequency");
            }
        }

        private double PerformOctaveCorrection(double pitch)
        {
            // Only an exact zero counts as silence; any nonzero pitch resets _silenceCount.
            if (pitch == 0)
            {
                _silenceCount++;
            }
            else
            {
                _silenceCount = 0;
            }

            // After five zero pitches in a row the reference is dropped, so a note after a pause
            // is not corrected against the one before it.
            if (pitch == 0 && _silenceCount >= SilenceThreshold)
            {
                _previouslyPlayedFrequency = 0;
            }

            // Only the first matching range applies. Factor 2 example: last 300 Hz lies in
            // 260-320, a new 151 Hz is within 5 of 150, so it becomes 302 Hz.
            foreach (var correctionConfig in OctaveCorrectionConfigs)
            {
                if (_previouslyPlayedFrequency >= correctionConfig.LowerFrequencyLimit
                    && _previouslyPlayedFrequency <= correctionConfig.UpperFrequencyLimit
                    && Math.Abs(pitch - (_previouslyPlayedFrequency * (1 / correctionConfig.CorrectionFactor))) <
                    HzToleranceForOctaveCorrection)
                {
                    pitch = pitch * correctionConfig.CorrectionFactor;
                    break;
                }
            }

            // Zero pitches keep the previous reference until the silence threshold clears it.
            if (pitch != 0)
            {
                _previouslyPlayedFrequency = pitch;
            }

            return pitch;
        }

        /// <summary>
        /// Calculate the cent deviation to a percent value which is used
        /// for the visualistion at the chromatic tuner.
        /// </summary>
        /// <param name="cent">The cent deviation value.</param>
        /// <returns>The equal percent value of the cent deviation.</returns>
        private double CalculatePercentFromCentDeviation(double cent)
        {
            if (_applyNonlinearPercentCalculation)
            {
                // Nonlinear curve 1 - 2^(-0.006·|cent|), signed like the cent value. Example: 50
                // cents gives about 18.8 percent and 100 cents about 34 percent; the value
                // approaches 100 without reaching it.
                var positiveFactor = -(Math.Pow(2, -Math.Abs(cent) * 0.006)) + 1;
                if (cent < 0)
                {
                    positiveFactor *= -1;
                }

                return Math.Max(Math.Min(positiveFactor * 100, 100), -100);
            }
            else
            {
                // Calculate 50 percent as 25 cents by an experimental multiplication factor which is related to
                // the slope of the y = x function -> (100 / 25) * (25 / 100) = 0.25
                // The slope has to factored for even more percentage. Therefore 0.25 * 92%(section from 50 to 100)= 23%
                double experimentalFactor = 0.23d;
                // Example: 25 cents gives 5.75 and 50 cents gives 11.5; the ±100 clamp is reached
                // only near ±435 cents.
                return Math.Max(Math.Min(cent * experimentalFactor, 100), -100);
            }
        }

        private string GetNoteNameFromMidiNote(int midiNote)
        {
            // Notes below MIDI 24 get an empty name. Example: MIDI 69 with transposition 0 gives
            // index 9, the A label; with transposition 2 it gives 67 % 12 = 7, the G label.
            if (midiNote >= 24)
            {
                return _noteNames[(midiNote - _instrumentTransposition) % NumberOfNotesPerOctave];
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
