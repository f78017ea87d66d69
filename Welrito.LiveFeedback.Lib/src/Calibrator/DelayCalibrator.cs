namespace Welrito.LiveFeedback.Lib.Calibrator;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Api;
using NLog;
using PitchDetector.Lib.Pitch;
using Welrito.Common;
using Timers;

/**
 * The DelayCalibrator class is used to determine the impulse response time-
 * delay, i.e. how much time passes between playing a beat and the microphone
 * picking it up at a certain volume level.
 *
 * The class does this by playing a couple of 'prebeats' and simultaneously
 * listening to the microphone with a PitchProcessor. The positions of the
 * recognized first beats are taken relative to the beat duration, and their
 * median is reported as the delay.
 */
public class DelayCalibrator : IAsyncDisposable
{
    public event CalibrationResultReceived ResultReceived;
    public event CalibrationProgressChanged ProgressChanged;

    public delegate void CalibrationResultReceived(CalibrationStatus calibrationStatus, double delayInMilliseconds);

    public delegate void CalibrationProgressChanged(int recognizedTonesCount);

    private static readonly Logger Log = LogManager.GetCurrentClassLogger();

    private readonly PitchProcessor pitchProcessor;

    private readonly IAudioPlayer prebeatPlayer;

    private readonly int numberOfTries;

    private readonly int successThreshold;

    /**
     * Keeps track of the positions of the first recognized HIGH tone and converts
     * them to a relative position of the 'first beat position'.
     */
    private List<double> firstBeatPositions;

    private readonly int bpm = 60;

    /**
     * Duration of one beat in milliseconds.
     **/
    private int beatDurationInMillis;

    /**
     * Indicates if a beat was recognized in the latest pitch record.
     */
    private bool beatRecognized;

    /**
     * Keeps track of how many pitch records in a row recognized the calibration tone.
     */
    private int recognizedCount;

    /**
     * Keeps track of where the latest found 'first beat position' is.
     */
    private double firstBeatPosition;

    /**
     * Keeps track of how many times in a row we last didn't recognize the first
     * beat.
     */
    private int missedCount;

    /**
     * Keeps track of when we are allowed to fail.
     */
    private int maxCalibrationTimeInMillis;

    private volatile bool isRunning;

    /**
     * Constructor for mocking PitchProcessor and MicrophoneInterface.
     */
    public DelayCalibrator(int numberOfTries, int successThreshold, int bpm)
    {
        // This constructor creates no player or pitch processor. Records then arrive only through
        // AddPitchRecord, and the null checks in Start and Stop skip the missing parts.
        this.bpm = bpm;
        this.numberOfTries = numberOfTries;
        this.successThreshold = successThreshold;
        this.Reset();
    }

    /**
     * Constructor for injecting test data prior to construction.
     */
    public DelayCalibrator(int numberOfTries, int successThreshold, IAudioPlayerProvider audioPlayerProvider,
                           IMicrophoneInterface microphoneInterface, WelritoSessionInfo sessionInfo)
    {
        this.numberOfTries = numberOfTries;
        this.successThreshold = successThreshold;

        // The calibration always runs at the fixed calibration tempo, whatever tempo the session
        // uses.
        bpm = FeedbackProcessorConstants.CalibrationBpm;
        var pitchRecordsPerBeat = sessionInfo.PitchRecordsPerBeat;
        var sampleRate = sessionInfo.SampleRate;
        var minDetectFrequency = sessionInfo.MinDetectFrequency;
        var maxDetectFrequency = sessionInfo.MaxDetectFrequency;
        var calibrationSessionInfo = WelritoSessionInfo.CreateCalibrationSessionInfo(in bpm, in pitchRecordsPerBeat, in sampleRate, in minDetectFrequency, in maxDetectFrequency);

        prebeatPlayer = audioPlayerProvider.CreatePrebeatPlayer(calibrationSessionInfo.Bpm, calibrationSessionInfo.MetronomeVolume);
        pitchProcessor = new PitchProcessor(microphoneInterface, calibrationSessionInfo, true);
        pitchProcessor.ResultReceived += this.ProcessPitchRecord;
        this.Reset();
    }

    /**
     * Starts the calibrator.
     */
    public void Start()
    {
        if (isRunning)
        {
            return;
        }

        isRunning = true;

        // With a threshold of zero or less, the calibrator starts as if already finished, so no
        // pitch record is processed.
        if (successThreshold > 0)
        {
            beatRecognized = false;
        }
        else
        {
            beatRecognized = true;
        }

        recognizedCount = 0;
        firstBeatPositions = new List<double>();
        // The pitch processor shares this timer, and the timer is started only after the processor
        // and the prebeat player are running. This keeps the record timestamps on the same clock
        // as the beats.
        Api.ITimer timer = new DefaultTimer();

        if (pitchProcessor != null)
        {
            pitchProcessor.Start(timer);
        }

        if (prebeatPlayer != null)
        {
            prebeatPlayer.Start(null);
        }

        timer.StartAsync(0);
        Log.Debug("Delay Calibrator started.");
    }

    /**
     * Stops the calibrator.
     */
    public async Task StopAsync()
    {
        if (!isRunning)
        {
            return;
        }

        isRunning = false;

        if (prebeatPlayer != null)
        {
            prebeatPlayer.Stop();
        }

        if (pitchProcessor != null)
        {
            await pitchProcessor.StopAsync();
        }

        Log.Debug("Delay Calibrator stopped.");
    }

    public async ValueTask DisposeAsync()
    {
        // Stopping first means the player and the processor are halted before they are disposed.
        await StopAsync();

        if (prebeatPlayer != null)
        {
            prebeatPlayer.Dispose();
        }

        if (pitchProcessor != null)
        {
            await pitchProcessor.DisposeAsync();
        }

        Log.Debug("Delay Calibrator disposed.");
    }

    /**
     * Main data processing function.
     */
    public void AddPitchRecord(Welrito.PitchDetector.Lib.Pitch.PitchTracker.PitchRecord pitchRecord)
    {
        this.ProcessPitchRecord(pitchRecord);
    }

    /**
     * Resets the calibrator... ;)
     */
    private void Reset()
    {
        // This uses integer division, so the beat length is truncated to whole milliseconds. A bpm
        // of zero throws here.
        beatDurationInMillis = 60000 / bpm;
        // The calibration gives up after this many beats' worth of time has passed, measured from
        // the timestamps of the pitch records.
        maxCalibrationTimeInMillis = beatDurationInMillis * numberOfTries;
    }

    /**
     * Main data processing function.
     */
    private void ProcessPitchRecord(Welrito.PitchDetector.Lib.Pitch.PitchTracker.PitchRecord pitchRecord)
    {
        try
        {
            // Once a result has been reported, later records are ignored until Start runs again.
            if (beatRecognized)
            {
                return;
            }

            // A timeout does not end this call. The record is still counted below, and if the
            // threshold is then reached, a second result is reported after the failure.
            if (pitchRecord.TimestampInMillis >= maxCalibrationTimeInMillis)
            {
                beatRecognized = true;
                ResultReceived?.Invoke(CalibrationStatus.Failed, FeedbackProcessorConstants.DefaultTimeDelayInMilliseconds);
            }

            // The record counts as the calibration tone when its pitch is within half the
            // tolerance band of the calibration frequency on either side.
            if (Math.Abs(pitchRecord.Pitch - FeedbackProcessorConstants.CalibrationFrequency) < FeedbackProcessorConstants.CalibrationToleranceBand / 2d)
            {
                // Only the first record of a run keeps its timestamp, so the reported position
                // marks the onset of the tone rather than the point where it was confirmed.
                if (recognizedCount == 0)
                {
                    firstBeatPosition = pitchRecord.TimestampInMillis;
                }

                recognizedCount++;
                missedCount = 0;

                // Equality rather than "at least" makes sure each run of matching records adds
                // exactly one position, however long the tone lasts.
                if (recognizedCount == FeedbackProcessorConstants.CalibrationFreqCountThreshold)
                {
                    firstBeatPositions.Add(firstBeatPosition);
                    ProgressChanged?.Invoke(firstBeatPositions.Count);
                }
            }
            else
            {
                missedCount++;

                // A single stray record does not break a run. The run only restarts after this
                // many misses in a row.
                if (missedCount == FeedbackProcessorConstants.NoiseFreqCountThreshold)
                {
                    recognizedCount = 0;
                }
            }

            // With a success threshold of zero or less, this check never returns early. Start also
            // presets the recognized flag in that case, so no records are ever processed.
            if (firstBeatPositions.Count < successThreshold)
            {
                return;
            }

            beatRecognized = true;
            var relativePositions = new List<double>();
            foreach (var position in firstBeatPositions)
            {
                // Taking the timestamp modulo the beat length turns an absolute time into an
                // offset within its beat. For example, at 60 bpm (1000 ms per beat) a tone first
                // heard at 3180 ms gives 180 ms, however many beats have already passed.
                relativePositions.Add(position % beatDurationInMillis);
            }

            var delay = relativePositions.Median();

            // A median of zero or less, or one above the allowed maximum, is reported as a failure
            // with the default delay instead of the measured value.
            if (delay <= FeedbackProcessorConstants.MaxAllowedTimeDelayInMilliseconds && delay > 0d)
            {
                ResultReceived?.Invoke(CalibrationStatus.Successful, delay);
            }
            else
            {
                ResultReceived?.Invoke(CalibrationStatus.Failed, FeedbackProcessorConstants.DefaultTimeDelayInMilliseconds);
            }
        }
        catch (Exception e)
        {
            Log.Error("Error while calibrating: " + e);
        }
    }
}
