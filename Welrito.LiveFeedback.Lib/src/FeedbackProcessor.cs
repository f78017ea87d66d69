/*
 * Scores a live performance of a score note by note. Pitch records from a PitchProcessor are
 * wrapped as actions on a BlockingCollection and evaluated one at a time by a worker task that
 * Start launches. Once the pre-beats (shifted by the latency delay) are over, each record is
 * appended to the current note's recorded and target lists until its timestamp passes a running
 * note-end threshold. A NoteFeedback is then built from the current and previous note's data,
 * scored, added to the LiveFeedback and raised through FeedbackReceived, and the lists shift so
 * that the finished note becomes the previous one. After every note has feedback, each later
 * record recomputes the overall scores, and OnProcessingDone is raised once per Start. Stop
 * cancels the worker, and Dispose calls Stop first.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MusicXml.Lib.Domain;
using NLog;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Quality;
using Welrito.LiveFeedback.Lib.Timers;
using Welrito.PitchDetector.Lib.Pitch;
using Welrito.ScoresParser.Lib;
using Welrito.ScoresParser.Lib.Domain;
using Welrito.ScoresParser.Lib.Processing;

namespace Welrito.LiveFeedback.Lib
{

    public class FeedbackProcessor : IDisposable
    {
        public delegate void NoteFeedbackReceived(int noteIndex, NoteFeedback feedback);

        public delegate void ProcessingDone(LiveFeedback feedback);

        /// <summary>
        /// Per-note durations from NoteProcessor; each one extends the note-end threshold in turn.
        /// </summary>
        public readonly IList<double> NoteDurationsInMilliseconds;

        private readonly LiveFeedback _liveFeedback;

        private readonly int _numberOfPreBeats;

        private readonly double _beatDurationInMilliseconds;

        private readonly IList<Note> _notes;

        private readonly IList<double> _noteFrequencies;

        private readonly double _instrumentTuning;

        /// <summary>
        /// The current lists grow by one entry per evaluated record for the note being played; the
        /// previous lists hold the last finished note and serve as context for the next
        /// NoteFeedback.
        /// </summary>
        private IList<double> _currentNoteFrequenciesRecorded;

        private IList<double> _currentNoteFrequenciesTarget;

        private IList<double> _previousNoteFrequenciesRecorded;

        private IList<double> _previousNoteFrequenciesTarget;
        
        private IList<double> _currentTimestamps;

        /// <summary>
        /// The finished note's estimated onset, rebased in ShiftAnalysisInfos and passed to the
        /// next NoteFeedback.
        /// </summary>
        private int _previousEstimatedOnset;

        private int _previousEstimatedOffset;

        private int _currentNoteIndex;

        /// <summary>
        /// Timestamp at which the current note ends, including the latency delay.
        /// </summary>
        private double _noteThresholdInMilliseconds;

        /// <summary>
        /// The first threshold without the delay, so Start can re-add whatever delay is current at
        /// that time.
        /// </summary>
        private readonly double _firstNoteThresholdWithoutDelayInMilliseconds;

        private double _timeDelayInMilliseconds;

        private Task _feedbackCalculationWorker;

        private BlockingCollection<Action> _feedbackCalculationQueue;

        private CancellationTokenSource _feedbackCalculationQueueCancellationTokenSource;

        public event NoteFeedbackReceived FeedbackReceived;

        public event ProcessingDone OnProcessingDone;

        /// <summary>
        /// Ensures OnProcessingDone is raised once per Start, even though later records keep
        /// reaching the completion branch.
        /// </summary>
        private bool _processingDoneAlreadyInvoked = false;

        /// <summary>
        /// Collects a text log of every run, starting with Start; Stop mails it when SendLogMail is
        /// set.
        /// </summary>
        private readonly StringBuilder _logStringBuilder = new StringBuilder();

        public Welrito.LiveFeedback.Lib.Calibrator.DelayCalibrator Calibrator { get; }

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        
        private readonly PitchProcessor _pitchProcessor;

        public FeedbackProcessor(IMicrophoneInterface microphoneInterface, WelritoSessionInfo info, IEnumerable<MeasureInfo> measures, Duration beatDuration, double timeDelayInMilliseconds, bool usePitchTrackerTimestamps)
        {
            _pitchProcessor = new PitchProcessor(microphoneInterface, info, usePitchTrackerTimestamps);
            _pitchProcessor.ResultReceived += PitchResultReceived;

            _liveFeedback = new LiveFeedback(info.InstrumentPitch);
            _currentNoteIndex = 0;
            _notes = measures.SelectMany(m => m.Notes).ToList();
            FrequencyCalculator frequencyCalculator = new FrequencyCalculator(info.InstrumentPitch, info.InstrumentTransposition);
            // Rests get a placeholder target of 1 Hz, the same value Start uses to pad the
            // previous-note lists.
            _noteFrequencies = _notes.Select(n => n.IsRest ? 1 : frequencyCalculator.CalculateFrequency(n.Pitch.Octave, n.Pitch.Step, n.Pitch.Alter)).ToList();
            _numberOfPreBeats = info.NumberOfPreBeats;
            _timeDelayInMilliseconds = timeDelayInMilliseconds;
            _instrumentTuning = info.InstrumentPitch;
            NoteDurationsInMilliseconds = NoteProcessor.GetNoteDurationsInMilliseconds(measures, info.Bpm, beatDuration).ToList();
            _beatDurationInMilliseconds = NoteProcessor.NoteDurationToMilliseconds(beatDuration.RatioToFullNote, beatDuration, info.Bpm);
            // Example: at 120 bpm with 4 pre-beats, a 500 ms first note and a 100 ms delay, a
            // pre-beat is 500 ms, so the threshold is 500 + 2000 + 100 = 2600. The cast truncates
            // the pre-beat length to whole milliseconds, so at 70 bpm it is 857 rather than
            // 857.14.
            _noteThresholdInMilliseconds = NoteDurationsInMilliseconds[0] + _numberOfPreBeats * (int)TimeSpan.FromSeconds(60.0 / info.Bpm).TotalMilliseconds + _timeDelayInMilliseconds;
            _firstNoteThresholdWithoutDelayInMilliseconds = _noteThresholdInMilliseconds - _timeDelayInMilliseconds;
            Calibrator = new Welrito.LiveFeedback.Lib.Calibrator.DelayCalibrator(_numberOfPreBeats, _numberOfPreBeats - 1, info.Bpm);
            Logger.Log(LogLevel.Info, "Feedback processor initialized.");
        }

        /// <summary>
        /// Removes the old delay from the running threshold and adds the new one: a threshold of
        /// 2600 with delay 100 becomes 2650 with delay 150.
        /// </summary>
        public void UpdateDelayValue(double delay)
        {
            _noteThresholdInMilliseconds -= _timeDelayInMilliseconds;
            _noteThresholdInMilliseconds += delay;
            _timeDelayInMilliseconds = delay;
            var message = "Prebeat calibration successful, updating delay to: " + _timeDelayInMilliseconds + "ms.";
            _logStringBuilder.AppendLine().AppendLine(message).AppendLine();
        }

        private void EvaluatePitchRecord(PitchTracker.PitchRecord record)
        {
            try
            {
                // The calibrator sees every record, including pre-beat ones that are not scored.
                Calibrator.AddPitchRecord(record);
                // Skips records until the pre-beats have passed: with 4 pre-beats of 500 ms and a
                // 100 ms delay, only timestamps of 2100 or more are scored.
                if (record.TimestampInMillis - _timeDelayInMilliseconds >=
                    _numberOfPreBeats * _beatDurationInMilliseconds)
                {
                    if (_liveFeedback.NoteFeedbackCount < _notes.Count)
                    {
                        // The first record at or past the threshold closes the current note; that
                        // record is then appended to the next note's lists below.
                        if (record.TimestampInMillis >= _noteThresholdInMilliseconds)
                        {
                            // The last note has no successor, so the threshold stays where it is.
                            if (_currentNoteIndex < _notes.Count - 1)
                            {
                                _noteThresholdInMilliseconds += NoteDurationsInMilliseconds[_currentNoteIndex + 1];
                            }
                            // The recorded and target lists are always appended together, so their
                            // counts match, which the NoteFeedback constructor requires.
                            NoteFeedback noteFeedback = new NoteFeedback(
                                _currentNoteFrequenciesRecorded,
                                _currentNoteFrequenciesTarget,
                                _previousNoteFrequenciesRecorded,
                                _previousNoteFrequenciesTarget,
                                _previousEstimatedOnset,
                                _currentTimestamps,
                                _instrumentTuning);
                            noteFeedback.CalculateScores();
                            // The second argument marks whether this note's targets form a rest.
                            _liveFeedback.AddNoteFeedback(noteFeedback,
                                _currentNoteFrequenciesTarget.IsVectorRest());
                            _logStringBuilder.Append(NoteProcessor.GetFeedbackDebugInfo(noteFeedback, DevConstants.Instance.PrintFeedbackLogToConsole));
                            // Must run after NoteFeedback is built and before the index advances,
                            // because it moves the current lists into the previous slots.
                            ShiftAnalysisInfos(noteFeedback);
                            var feedbackIndex = _liveFeedback.NoteFeedbackCount - 1;
                            FeedbackReceived?.Invoke(feedbackIndex, noteFeedback);
                            // The index never moves past the last note; after the final note
                            // closes, the completion branch handles the records that follow.
                            if (_liveFeedback.NoteFeedbackCount < _notes.Count)
                            {
                                _currentNoteIndex++;
                            }
                        }
                        _currentNoteFrequenciesTarget.Add(_noteFrequencies[_currentNoteIndex]);
                        _currentNoteFrequenciesRecorded.Add(record.Pitch);
                        _currentTimestamps.Add(record.TimestampInMillis);
                       
                    }
                    else
                    {
                        // Recomputed on every record after the last note, while the event fires
                        // only once.
                        _liveFeedback.CalculateScores();
                        if (!_processingDoneAlreadyInvoked)
                        {
                            _processingDoneAlreadyInvoked = true;
                            // Raised on a thread-pool task so that handlers do not hold up the
                            // queue consumer.
                            Task.Run(() => { OnProcessingDone?.Invoke(_liveFeedback); });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Exception while evaluating pitch record.");
            }
        }

        private void ShiftAnalysisInfos(NoteFeedback nfeedback)
        {
            // Subtracts the length of the old previous list, which precedes the current samples in
            // NoteFeedback's joined vectors, to rebase the estimate onto the note that becomes
            // previous; negative results are floored at 0.
            _previousEstimatedOnset = Math.Max(nfeedback.RhythmFeedback.EstimatedOnset - _previousNoteFrequenciesTarget.Count, 0);
            _previousEstimatedOffset = Math.Max(nfeedback.RhythmFeedback.EstimatedOffset - _previousNoteFrequenciesTarget.Count, 0);
            _previousNoteFrequenciesRecorded = _currentNoteFrequenciesRecorded;
            _previousNoteFrequenciesTarget = _currentNoteFrequenciesTarget;
            // New lists are allocated rather than cleared, because the finished lists stay
            // referenced as the previous lists and by the NoteFeedback.
            _currentNoteFrequenciesRecorded = new List<double>();
            _currentNoteFrequenciesTarget = new List<double>();
            _currentTimestamps = new List<double>();
        }

        /// <summary>
        /// Resets all per-run state so the processor can be started again; the queue must exist
        /// before the pitch processor starts, since PitchResultReceived adds to it.
        /// </summary>
        public void Start(ITimer timer)
        {
            _feedbackCalculationQueueCancellationTokenSource = new CancellationTokenSource();
            _feedbackCalculationQueue = new BlockingCollection<Action>();
            _processingDoneAlreadyInvoked = false;
            _currentNoteIndex = 0;
            _previousEstimatedOnset = 0;
            // Restores the first threshold using the delay that is current now, which may have
            // changed through UpdateDelayValue.
            _noteThresholdInMilliseconds = _firstNoteThresholdWithoutDelayInMilliseconds + _timeDelayInMilliseconds;
            _logStringBuilder.Append("STARTING FeedbackProcessor: ").Append(DateTime.Now).AppendLine();
            _currentNoteFrequenciesRecorded = new List<double>();
            _currentNoteFrequenciesTarget = new List<double>();
            // The first note is given a silent-looking predecessor of 30 readings at 1 Hz.
            _previousNoteFrequenciesRecorded = Enumerable.Repeat(1.0, 30).ToList();
            _previousNoteFrequenciesTarget = Enumerable.Repeat(1.0, 30).ToList();
            _currentTimestamps = new List<double>();
            _liveFeedback.Reset();
            _feedbackCalculationWorker = Task.Run(() => ConsumeFeedbackCalculationQueue());
            _pitchProcessor.Start(timer);
            Calibrator.Start();
            Logger.Log(LogLevel.Info, "Feedback processor started.");
        }

        public void Stop()
        {
            if (_feedbackCalculationQueueCancellationTokenSource.IsCancelable())
            {
                // Record production stops first; the consumer is then cancelled and awaited, so no
                // evaluation runs once Stop returns. Actions still queued at cancellation are not
                // run.
                _pitchProcessor.Stop();
                _feedbackCalculationQueueCancellationTokenSource.Cancel();
                _feedbackCalculationWorker?.Wait();
                Calibrator.Stop();
                Logger.Log(LogLevel.Info, "Feedback processor stopped.");

                if (DevConstants.Instance.SendLogMail)
                {
                    MessagingHelper messagingHelper = new MessagingHelper();
                    messagingHelper.SendMail(DevConstants.Instance.LogMailAddress, "WelritoTest: ", _logStringBuilder.ToString());
                }
            }
        }
        
        public void Dispose()
        {
            // Stop runs first so the worker has exited before the token source, queue and task are
            // disposed.
            Stop();
            _pitchProcessor.Dispose();
            _feedbackCalculationQueueCancellationTokenSource?.Dispose();
            _feedbackCalculationQueue?.Dispose();
            _feedbackCalculationWorker?.Dispose();
            Calibrator.Dispose();
            Logger.Log(LogLevel.Info, "Feedback processor disposed.");
        }
        
        private void ConsumeFeedbackCalculationQueue()
        {
            try
            {
                // Blocks waiting for actions and runs them one at a time in order; cancelling the
                // token ends the loop with the OperationCanceledException caught below.
                foreach (Action action in _feedbackCalculationQueue.GetConsumingEnumerable(_feedbackCalculationQueueCancellationTokenSource.Token))
                {
                    action();
                }
            }
            catch (OperationCanceledException)
            {
                Logger.Info("Feedback calculation queue consumer stopped.");
            }
        }
        
        private void PitchResultReceived(PitchTracker.PitchRecord pitchRecord)
        {
            // Only enqueues, so evaluation is serialized on the worker whatever thread raises this
            // event.
            _feedbackCalculationQueue.Add(() => EvaluatePitchRecord(pitchRecord));
        }

        #region Mime for Testing

        /// <summary>
        /// Method for unit testing. Allows injecting mock data as if it was tranferred by a real microphone.
        /// </summary>
        /// <param name="data">The buffer in which the recorded data is stored in.</param>
        /// <param name="captureTimestampInMillis">The point in time in milliseconds when the microphone was first able
        /// to capture the frequencies stored in the buffer.
        /// E.g.: The microphone need 128 samples to detect a frequency. It was able to captured at timestamp x,
        /// the first 128 sample while continous capturing. Therfore the start timestamp for the data stored
        /// in the buffer is [ Microphone.CaptureTimeStamp + delta_time(128 recoreded samples) ]</param>
        /// 
        /// <param name="delayInNanos">Whenever using a thread.sleep, changes can arise, that in milliseconds, are not noticeable,
        /// but when using a more excessive methodology nanoseconds need to be taking into account.</param>
        public void InjectMockMicrophoneData(float[] data, double captureTimestampInMillis, long delayInNanos = 0)
        {
            // The data goes through the same read handler as live input, so the records it yields
            // take the usual queue path; Start must already have been called.
            _pitchProcessor.MicInterface_DataRead(data, captureTimestampInMillis);
        }
        #endregion

    }
}
