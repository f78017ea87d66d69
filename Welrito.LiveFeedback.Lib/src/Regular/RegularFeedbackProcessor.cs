/*
 * Turns a live stream of pitch records into per-note feedback for a score. The constructor
 * flattens the measures into notes, target frequencies and note durations, and derives time
 * thresholds and sliding-window sizes. Start resets the state and launches a consumer task. Each
 * pitch result from PitchProcessor is queued and handled on that one task, which keeps a
 * fixed-size window of recent pitches and marks note boundaries in it as time passes. Once the
 * future observation range after a boundary has been recorded, it scores that note and raises
 * FeedbackReceived; after the last note it calculates final scores and raises OnProcessingDone
 * once.
 */
using MusicXml.Lib.Domain;
using NLog;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Calibrator;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Rhythm;
using Welrito.PitchDetector.Lib.Pitch;
using Welrito.ScoresParser.Lib.Domain;
using Welrito.ScoresParser.Lib.Processing;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.LiveFeedback.Lib.Regular
{
    public class RegularFeedbackProcessor : IAsyncDisposable
    {
        #region Private Fields

        private static readonly Logger _log = LogManager.GetCurrentClassLogger();
        private readonly RegularLiveFeedback _regularFeedback;
        private readonly int _numberOfPreBeats;
        private readonly double _beatDurationInMilliseconds;
        private readonly List<Note> _notes;
        private readonly List<double> _frequencies;
        private readonly PitchProcessor _pitchProcessor;
        private readonly int _pitchListSizePast;
        private readonly int _pitchListSizeFuture;
        private readonly WelritoSessionInfo _welritoSessionInfo;
        private readonly IList<double> _noteDurationsInMilliseconds;
        /// <summary>
        /// Fixed-length sliding window of recent pitches: each record is enqueued and the oldest
        /// removed, so its length stays at the past plus future size set in Start.
        /// </summary>
        private Queue<double> _pitchList;
        /// <summary>
        /// Window positions where pending notes start and end, one entry per marked boundary,
        /// consumed oldest first; every new record shifts them down by one so they keep pointing at
        /// the same samples.
        /// </summary>
        private List<int> _pitchListStartIndices;
        private List<int> _pitchListEndIndices;
        private Task _feedbackCreationJob;
        private BlockingCollection<Action> _requestQueue;
        private CancellationTokenSource _cts;
        private volatile bool _isRunning;
        /// <summary>
        /// Timestamp at which the next note boundary is marked in the window; each time it is
        /// reached, it advances by the following note's duration.
        /// </summary>
        private double _beginFeedbackGenerationPast;
        /// <summary>
        /// Timestamp at which the oldest pending note is scored,
        /// ObservationRangeFutureInMilliseconds after its boundary, so samples after the boundary
        /// are included.
        /// </summary>
        private double _beginFeedbackGenerationFuture;
        private double _timeDelay;
        private bool _processingDone;
        /// <summary>
        /// Count handed to RegularNoteFeedback; taken from the start index of the note just scored
        /// and decremented with every record.
        /// </summary>
        private int _notesInPitchList;
        /// <summary>
        /// Target frequency of the previously scored note, 1 before the first one.
        /// </summary>
        private double _noteFeedbackReferenceFrequency;
        private bool _noteFeedbackCalculationBuffersScheduledForCreation;
        private int _noteIndexToBeFilled;

        #endregion Private Fields

        #region Public Events

        public event NoteFeedbackReceived FeedbackReceived;

        public event ProcessingDone OnProcessingDone;

        public delegate void NoteFeedbackReceived(int noteIndex, RegularNoteFeedback feedback);

        public delegate void ProcessingDone(FeedbackProcessingDoneEventArgs feedbackProcessingDoneEventArgs);

        #endregion Public Events

        #region Public Properties

        public DelayCalibrator Calibrator { get; }

        #endregion Public Properties

        #region Public Constructors

        public RegularFeedbackProcessor(IMicrophoneInterface microphoneInterface, WelritoSessionInfo welritoSessionInfo,
            IList<MeasureInfo> measures, Duration beatDuration, double timeDelayInMilliseconds, bool usePitchTrackerTimestamps,
            int numberOfPreBeats)
        {
            try
            {
                _welritoSessionInfo = new WelritoSessionInfo(welritoSessionInfo);
                _pitchProcessor = new PitchProcessor(microphoneInterface, welritoSessionInfo, usePitchTrackerTimestamps);
                _pitchProcessor.ResultReceived += _pitchProcessor_ResultReceived;
                _regularFeedback = new RegularLiveFeedback(welritoSessionInfo.InstrumentPitch);
                _notes = measures.SelectMany(m => m.Notes).ToList();
                var pitchCalculator = new FrequencyCalculator(welritoSessionInfo.InstrumentPitch, welritoSessionInfo.InstrumentTransposition);
                // Rests get frequency 1, the same value that fills the initial window and the
                // initial reference frequency.
                _frequencies = _notes.Select(note => note.IsRest ? 1d : pitchCalculator.CalculateFrequency(note.Pitch.Octave, note.Pitch.Step, note.Pitch.Alter)).ToList();
                _numberOfPreBeats = numberOfPreBeats;
                _timeDelay = timeDelayInMilliseconds;
                _noteDurationsInMilliseconds = NoteProcessor.GetNoteDurationsInMilliseconds(measures, welritoSessionInfo.Bpm, beatDuration).ToList();
                _beatDurationInMilliseconds = NoteProcessor.NoteDurationToMilliseconds(beatDuration.RatioToFullNote, beatDuration, welritoSessionInfo.Bpm);
                // Example: at 120 bpm a beat is 500 ms, so 4 pre-beats give 2000; with a 500 ms
                // first note and a 100 ms delay the first boundary is at 2600 ms.
                _beginFeedbackGenerationPast = _noteDurationsInMilliseconds[0] + _numberOfPreBeats * (int)TimeSpan.FromSeconds(60.0 / welritoSessionInfo.Bpm).TotalMilliseconds + _timeDelay;
                _beginFeedbackGenerationFuture = _beginFeedbackGenerationPast + RhythmFeedbackConstants.ObservationRangeFutureInMilliseconds;
                // The past window must hold the longest note plus the deviation limit, or the past
                // observation range if that is larger.
                var observationRangeMaxNoteDurationMillis = Math.Max(_noteDurationsInMilliseconds.Max() + RhythmFeedbackConstants.DeviationLimitToGetPoints, RhythmFeedbackConstants.ObservationRangePastInMilliseconds);
                // Example: 100 records per second over a 600 ms range gives 60 window slots.
                _pitchListSizePast = (int)(welritoSessionInfo.PitchRecordsPerSecond * observationRangeMaxNoteDurationMillis / 1000);
                _pitchListSizeFuture = (int)(welritoSessionInfo.PitchRecordsPerSecond * RhythmFeedbackConstants.ObservationRangeFutureInMilliseconds / 1000);

                Calibrator = new DelayCalibrator(_numberOfPreBeats, _numberOfPreBeats - 1, welritoSessionInfo.Bpm);
            }
            catch (Exception e)
            {
                _log.Error(e, "Error while initializing feedback processor.");
                throw;
            }
        }

        #endregion Public Constructors

        #region Public Methods

        public void UpdateDelayValue(double delay)
        {
            // Shifts both thresholds by the change in delay; moving from 100 to 150 ms pushes each
            // one 50 ms later.
            _beginFeedbackGenerationPast = _beginFeedbackGenerationPast - _timeDelay + delay;
            _beginFeedbackGenerationFuture = _beginFeedbackGenerationFuture - _timeDelay + delay;
            _timeDelay = delay;
        }

        /// <summary>
        /// Feeds raw bytes straight into the pitch processor as if read from the microphone, with
        /// the given capture timestamp.
        /// </summary>
        public void InjectMockMicrophoneData(byte[] data, double captureTimestampInMillis, long delayInNanos = 0L)
        {
            _pitchProcessor.MicInterface_DataRead(data, data.Length, captureTimestampInMillis, 0L);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Only queues the work, so results are handled strictly in arrival order on the consumer
        /// task; the queue exists only after Start has run.
        /// </summary>
        private void _pitchProcessor_ResultReceived(PitchTracker.PitchRecord pitchRecord)
        {
            _requestQueue.Add(() => InnerPitchProcessor_ResultReceived(pitchRecord));
        }

        private void InnerPitchProcessor_ResultReceived(PitchTracker.PitchRecord pitchRecord)
        {
            // The calibrator gets every record, including those from the pre-beats.
            Calibrator.AddPitchRecord(pitchRecord);

            // Ignores records still inside the pre-beats after removing the delay; with 4
            // pre-beats of 500 ms and a 100 ms delay, records before 2100 ms are skipped.
            if (pitchRecord.TimestampInMillis - _timeDelay < _numberOfPreBeats * _beatDurationInMilliseconds)
                return;

            #region Done

            // Every note has feedback; _processingDone makes the final scoring and event happen
            // once, and later records just return.
            if (_regularFeedback.NoteFeedbackCount >= _notes.Count)
            {
                if (_processingDone)
                    return;

                _processingDone = true;
                Exception exception = null;
                try
                {
                    _regularFeedback.CalculateScores(_welritoSessionInfo);
                }
                catch (Exception calculationException)
                {
                    _log.Error(calculationException, "Error while calculating final scores.");
                    exception = calculationException;
                }
                finally
                {
                    // Runs in finally so listeners are notified even if scoring failed, with the
                    // exception or null.
                    OnProcessingDone?.Invoke(new FeedbackProcessingDoneEventArgs(_regularFeedback, _welritoSessionInfo.EntryId, _welritoSessionInfo.Bpm, exception));
                }

                return;
            }

            #endregion Done

            #region Calculation

            try
            {
                if (pitchRecord.TimestampInMillis >= _beginFeedbackGenerationPast)
                {
                    if (_noteFeedbackCalculationBuffersScheduledForCreation)
                    {
                        // Marks the boundary of the next note; after the last note no further
                        // boundaries are scheduled.
                        _noteIndexToBeFilled++;
                        if (_noteIndexToBeFilled >= _notes.Count)
                            _noteFeedbackCalculationBuffersScheduledForCreation = false;
                        else
                            _beginFeedbackGenerationPast += _noteDurationsInMilliseconds[_noteIndexToBeFilled];

                        // The newest sample ends the previous note and the slot the next record
                        // will take starts the new one.
                        _pitchListEndIndices.Add((_pitchList.Count - 1));
                        _pitchListStartIndices.Add((_pitchList.Count));
                    }
                }

                if (pitchRecord.TimestampInMillis >= _beginFeedbackGenerationFuture)
                {
                    // Moves the scoring threshold on by the next note's duration; skipped for the
                    // last note, which has no successor.
                    if (_regularFeedback.NoteFeedbackCount < _notes.Count - 1)
                        _beginFeedbackGenerationFuture += _noteDurationsInMilliseconds[_regularFeedback.NoteFeedbackCount + 1];

                    var frequency = _frequencies[_regularFeedback.NoteFeedbackCount];
                    // Scores the note on a snapshot of the whole window, using the oldest pending
                    // end index, then drops that index.
                    RegularNoteFeedback regularNoteFeedback = new RegularNoteFeedback(_pitchList.ToList(), frequency, _noteFeedbackReferenceFrequency, _notesInPitchList,
                        _pitchListEndIndices[0], _welritoSessionInfo);
                    _pitchListEndIndices.RemoveAt(0);

                    regularNoteFeedback.CalculateScores();
                    _regularFeedback.AddNoteFeedback(regularNoteFeedback);
                    // The start index of the note just scored becomes the count handed to the next
                    // note's feedback.
                    _notesInPitchList = _pitchListStartIndices[0];
                    _pitchListStartIndices.RemoveAt(0);
                    _noteFeedbackReferenceFrequency = frequency;

                    if (DevConstants.Instance.PrintFeedbackLogToConsole)
                        NoteProcessor.WriteFeedbackDebugInfoToLogger(regularNoteFeedback, _regularFeedback.NoteFeedbackCount);

                    // The reported index is the zero-based note index plus the pre-beats; with 4
                    // pre-beats the first note reports 4.
                    FeedbackReceived?.Invoke(_regularFeedback.NoteFeedbackCount - 1 + _numberOfPreBeats, regularNoteFeedback);
                }

                var lastPitch = (double)pitchRecord.Pitch;
                // Enqueue then dequeue keeps the window length fixed; every stored index and the
                // note count are then shifted down by one because all samples moved one place
                // toward the front.
                _pitchList.Enqueue(lastPitch);
                _pitchList.Dequeue();
                _notesInPitchList--;
                UpdateIndexes(_pitchListEndIndices);
                UpdateIndexes(_pitchListStartIndices);
            }
            catch (Exception e)
            {
                // Any failure ends processing: OnProcessingDone is raised once with the exception,
                // and later failures are swallowed.
                if (_processingDone)
                    return;

                _processingDone = true;
                var args = new FeedbackProcessingDoneEventArgs(_regularFeedback, _welritoSessionInfo.EntryId, _welritoSessionInfo.Bpm, e);
                OnProcessingDone?.Invoke(args);
            }

            #endregion Calculation
        }

        /// <summary>
        /// Decrements each entry by one, matching the one-place shift of the pitch window.
        /// </summary>
        private static void UpdateIndexes(IList<int> indexes)
        {
            var i = 0;
            while (i < indexes.Count)
            {
                indexes[i]--;
                i++;
            }
        }

        internal static void LogError(Exception exception, string message)
        {
            _log.Error(exception, message);
        }

        /// <summary>
        /// Does nothing if already running; otherwise resets all per-run state so the processor can
        /// be started again after StopAsync.
        /// </summary>
        public void Start(ITimer timer)
        {
            if (_isRunning)
                return;

            _isRunning = true;
            _cts = new CancellationTokenSource();
            _requestQueue = new BlockingCollection<Action>();
            _processingDone = false;
            // The window starts full of 1s, the same value used for rests, so scoring never sees a
            // short window.
            _pitchList = new Queue<double>(Enumerable.Repeat(1d, _pitchListSizePast + _pitchListSizeFuture));
            _pitchListEndIndices = new List<int>();
            _pitchListStartIndices = new List<int>();
            _notesInPitchList = _pitchList.Count;
            _noteFeedbackReferenceFrequency = 1;
            _noteFeedbackCalculationBuffersScheduledForCreation = true;
            _noteIndexToBeFilled = 0;
            _regularFeedback.Reset();
            // The consumer task is started before the pitch processor so results are drained as
            // soon as they are queued.
            _feedbackCreationJob = Task.Run(Starter);
            _pitchProcessor.Start(timer);
            Calibrator.Start();
            _log.Debug("Feedback Processor started.");
        }

        public async Task StopAsync()
        {
            if (_cts.IsCancelable())
            {
                // Cancelling ends the consumer loop; requests still in the queue are not run.
                _cts.Cancel();
            }

            if (_isRunning)
            {
                // Stops the producer first, then waits for the consumer task, then stops the
                // calibrator.
                _isRunning = false;
                if (_pitchProcessor != null)
                    await _pitchProcessor.StopAsync();
                if (_feedbackCreationJob != null)
                    await _feedbackCreationJob;
                if (Calibrator != null)
                    await Calibrator.StopAsync();
                _log.Debug("Feedback Processor stopped.");
            }
        }

        public async ValueTask DisposeAsync()
        {
            // Stops everything before disposal; each Quiet dispose call is given LogError as its
            // handler.
            await StopAsync();

            if (_pitchProcessor != null)
                await _pitchProcessor.QuietDisposeAsync(LogError);
            _cts?.QuietDispose(LogError);
            _requestQueue?.QuietDispose(LogError);
            _feedbackCreationJob?.QuietDispose(LogError);

            if (Calibrator != null)
                await Calibrator.QuietDisposeAsync(LogError);

            _log.Debug("Feedback Processor disposed.");
        }

        /// <summary>
        /// Body of the consumer task; running every queued action here means all feedback state is
        /// touched by this one task.
        /// </summary>
        private void Starter()
        {
            try
            {
                #region Endless loop

                // Blocks until a request arrives and exits with OperationCanceledException when
                // the token is cancelled.
                foreach (Action request in _requestQueue.GetConsumingEnumerable(_cts.Token))
                {
                    request();
                }

                #endregion Endless loop
            }
            catch (OperationCanceledException)
            {
                _log.Debug("Feedback calculation queue consumer stopped.");
            }
            catch (Exception e)
            {
                // Any other exception also ends the loop, after which queued results are no longer
                // processed.
                _log.Error(e, "Error while consuming feedback calculation queue.");
            }
        }

        #endregion Private Methods
    }
}
