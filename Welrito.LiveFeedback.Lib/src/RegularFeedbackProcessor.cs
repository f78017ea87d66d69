/*
 * Turns a stream of pitch records from a microphone into feedback for each note of a score, then
 * into overall scores. Records arrive through the pitch processor's event and are queued. A single
 * background task runs them in order through PitchProcessorOnCalculationDone, which also feeds
 * each record to the delay calibrator. A fixed-length queue of recent pitches slides forward one
 * record at a time. Note start and end timestamps, built from note durations, count-in and delay,
 * place each note's boundary in that window and decide when enough later data exists to score the
 * note. Start must run before records arrive and resets all window state; StopAsync stops input
 * first, then the consumer, then the calibrator.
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
using Welrito.LiveFeedback.Lib.Calibrator;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.Rhythm;
using Welrito.PitchDetector.Lib.Pitch;
using Welrito.ScoresParser.Lib.Domain;
using Welrito.ScoresParser.Lib.Processing;
using Note = MusicXml.Lib.Domain.Note;

namespace Welrito.LiveFeedback.Lib
{
   public class RegularFeedbackProcessor : IAsyncDisposable
   {
      private static readonly Logger logger = LogManager.GetCurrentClassLogger();

      /// <summary>
      /// Handler lists behind the two custom events; they are only replaced through the
      /// compare-and-swap loops in the accessors.
      /// </summary>
      private NoteFeedbackReceived _feedbackReceived;
      private ProcessingDone _processingDone;
      private readonly DelayCalibrator _calibrator;
      private readonly RegularLiveFeedback _feedback;
      private readonly int _numberOfPreBeats;
      private readonly double _beatDurationInMilli;
      private readonly List<Note> _notes;
      private readonly List<double> _frequencies;
      private readonly PitchProcessor _pitchProcessor;
      /// <summary>
      /// Number of pitch records covering the past observation range or the longest note, whichever
      /// is larger; set in the constructor.
      /// </summary>
      private readonly int _numberOfRecordingPitchesWithFutureData;
      /// <summary>
      /// Number of pitch records covering the future observation range; together with the field
      /// above it fixes the window length.
      /// </summary>
      private readonly int _numberOfLessensWithFutureData;
      private readonly WelritoSessionInfo _welritoSessionInfo;
      private readonly IList<double> _noteDurations;
      /// <summary>
      /// Sliding window of the most recent pitches with a constant length: each record enqueues one
      /// value and dequeues one.
      /// </summary>
      private Queue<double> _pitchRecordings;
      /// <summary>
      /// Window positions of note boundaries, one entry per note that has started but not yet been
      /// scored. Each record decrements every entry so it keeps pointing at the same record as the
      /// window slides.
      /// </summary>
      private List<int> _recordingLastIndices;
      private List<int> _recordingFirstIndices;
      private Task _feedbackCalculationQueueTask;
      private BlockingCollection<Action> _feedbackCalculationQueue;
      private CancellationTokenSource _stopFeedbackProcessorCts;
      private volatile bool _started;
      /// <summary>
      /// Time at which the next note starts; at or after it the boundary of the next note is
      /// recorded.
      /// </summary>
      private double _noteStartTimestampsInMilli;
      /// <summary>
      /// Time at which the oldest unscored note gets its feedback. It trails the note start by the
      /// future observation range, so the window already holds data past the boundary.
      /// </summary>
      private double _noteEndTimestampsInMilli;
      private double _timeDelayInMillisec;
      private bool _calculationIsCompleteProcessed;
      /// <summary>
      /// Window position where the note being scored next begins. It starts one past the end of the
      /// window and is decremented with each record.
      /// </summary>
      private int _firstRecordingIndex;
      private double _noteFrequency;
      private double _prevNoteFrequency;
      /// <summary>
      /// True while further note boundaries remain to be recorded; cleared once the note index
      /// passes the last note.
      /// </summary>
      private bool _markedForNewNote;
      private int _currentNoteIndex;

      public delegate void NoteFeedbackReceived(int noteIndex, RegularNoteFeedback feedback);

      public delegate void ProcessingDone(FeedbackProcessingDoneEventArgs feedbackProcessingDoneEventArgs);

      public event NoteFeedbackReceived FeedbackReceived
      {
         add
         {
            NoteFeedbackReceived origFeedbackReceived;
            NoteFeedbackReceived newFeedbackReceived;
            // Lock-free subscribe: combine with the current list and store it only if no other
            // thread changed the field in between, otherwise retry, so concurrent subscriptions do
            // not lose handlers.
            do
            {
               origFeedbackReceived = _feedbackReceived;
               newFeedbackReceived =
                  (NoteFeedbackReceived) Delegate.Combine(origFeedbackReceived, value);
            } while (Interlocked.CompareExchange(ref _feedbackReceived, newFeedbackReceived, origFeedbackReceived) !=
                     origFeedbackReceived);
         }
         remove
         {
            NoteFeedbackReceived origFeedbackReceived;
            NoteFeedbackReceived newFeedbackReceived;
            // Same retry loop as add, using Delegate.Remove.
            do
            {
               origFeedbackReceived = _feedbackReceived;
               newFeedbackReceived =
                  (NoteFeedbackReceived) Delegate.Remove(origFeedbackReceived, value);
            } while (Interlocked.CompareExchange(ref _feedbackReceived, newFeedbackReceived, origFeedbackReceived) !=
                     origFeedbackReceived);
         }
      }

      public event ProcessingDone OnProcessingDone
      {
         add
         {
            ProcessingDone origProcessingDone;
            ProcessingDone newProcessingDone;
            do
            {
               origProcessingDone = _processingDone;
               newProcessingDone =
                  (ProcessingDone) Delegate.Combine(origProcessingDone, value);
            } while (Interlocked.CompareExchange(ref _processingDone, newProcessingDone, origProcessingDone) !=
                     origProcessingDone);
         }
         remove
         {
            ProcessingDone origProcessingDone;
            ProcessingDone newProcessingDone;
            do
            {
               origProcessingDone = _processingDone;
               newProcessingDone =
                  (ProcessingDone) Delegate.Remove(origProcessingDone, value);
            } while (Interlocked.CompareExchange(ref _processingDone, newProcessingDone, origProcessingDone) !=
                     origProcessingDone);
         }
      }

      public DelayCalibrator Calibrator
      {
         get { return _calibrator; }
      }

      private readonly StringBuilder _debugInfoBuilder = new StringBuilder();

      public RegularFeedbackProcessor(IMicrophoneInterface microphoneInterface, WelritoSessionInfo welritoSessionInfo,
         IList<MeasureInfo> measures, Duration beatDuration, double timeDelayInMilliseconds,
         bool usePitchTrackerTimestamps, int numberOfPreBeats)
      {
         try
         {
            // Copied so later changes to the caller's session info do not affect scoring.
            _welritoSessionInfo = new WelritoSessionInfo(welritoSessionInfo);

            _pitchProcessor = new PitchProcessor(microphoneInterface, welritoSessionInfo, usePitchTrackerTimestamps);
            _pitchProcessor.ResultReceived += PitchProcessorOnResultReceived;
            _feedback = new RegularLiveFeedback(welritoSessionInfo.InstrumentPitch);

            _notes = measures.SelectMany(measure => measure.Notes).ToList();

            var frequencyCalculator = new FrequencyCalculator(welritoSessionInfo.InstrumentPitch,
               welritoSessionInfo.InstrumentTransposition);

            // Rests get the frequency 1, the same value used to pre-fill the window and as the
            // initial previous-note frequency.
            _frequencies = _notes.Select(note => note.IsRest
                   ? 1
                   : frequencyCalculator.CalculateFrequency(note.Pitch.Octave, note.Pitch.Step, note.Pitch.Alter))
                .ToList();

            _numberOfPreBeats = numberOfPreBeats;
            _timeDelayInMillisec = timeDelayInMilliseconds;

            _noteDurations =
               NoteProcessor.GetNoteDurationsInMilliseconds(measures, welritoSessionInfo.Bpm, beatDuration).ToList();

            _beatDurationInMilli = NoteProcessor.NoteDurationToMilliseconds(beatDuration.RatioToFullNote,
               beatDuration, welritoSessionInfo.Bpm);

            ResetNoteTimestamps();
            // The past range must cover at least the longest note plus the deviation limit. For
            // example, if the longest note is 2000 ms, the limit is 200 ms and the past range is
            // 1500 ms, the range is 2200 ms; at 100 records per second that is 220 records.
            var timeRangeForCollectingData = Math.Max(_noteDurations.Max() + RhythmFeedbackConstants.DeviationLimitToGetPoints,
               RhythmFeedbackConstants.ObservationRangePastInMilliseconds);

            _numberOfRecordingPitchesWithFutureData = (int) (_welritoSessionInfo.PitchRecordsPerSecond * 
                                                             timeRangeForCollectingData / 1000.0);
            _numberOfLessensWithFutureData = (int) (_welritoSessionInfo.PitchRecordsPerSecond * 
                                                    RhythmFeedbackConstants
                                                       .ObservationRangeFutureInMilliseconds / 1000.0);
            // Passes the pre-beat count and one less; with 4 pre-beats that is 4 and 3.
            _calibrator = new DelayCalibrator(_numberOfPreBeats, _numberOfPreBeats - 1, welritoSessionInfo.Bpm);
         }
         catch (Exception e)
         {
            // Logged here, then rethrown unchanged to the caller.
            logger.Error(e, "Error while initializing feedback processor.");
            throw;
         }
      }

      private void ResetNoteTimestamps()
      {
         // The first note start is the first note's duration plus the count-in length plus the
         // delay. At 120 bpm with 4 pre-beats, the count-in is 4 × 500 = 2000 ms.
         _noteStartTimestampsInMilli = _noteDurations[0] + _numberOfPreBeats *
            (int) TimeSpan.FromSeconds(60.0 / _welritoSessionInfo.Bpm).TotalMilliseconds + _timeDelayInMillisec;

         _noteEndTimestampsInMilli = _noteStartTimestampsInMilli + RhythmFeedbackConstants
                                        .ObservationRangeFutureInMilliseconds;
      }

      public void UpdateDelayValue(double delay)
      {
         // Both timestamps are shifted by the difference between the new and old delay, which is
         // why the old value is overwritten only afterwards. Going from 50 ms to 80 ms moves both
         // 30 ms later.
         _noteStartTimestampsInMilli = _noteStartTimestampsInMilli - _timeDelayInMillisec + delay;
         _noteEndTimestampsInMilli = _noteEndTimestampsInMilli - _timeDelayInMillisec + delay;
         _timeDelayInMillisec = delay;

         if (DevConstants.Instance.SendLogMail)
         {
            _debugInfoBuilder.AppendLine().Append("Prebeat calibration successful, updating delay to: ")
               .Append(_timeDelayInMillisec).Append("ms.")
               .AppendLine().AppendLine();
         }
      }

      /// <summary>
      /// Runs on the queue consumer task, one record at a time, so the window state needs no
      /// locking.
      /// </summary>
      private void PitchProcessorOnCalculationDone(PitchTracker.PitchRecord pitch)
      {
         RegularNoteFeedback regularNoteFeedback = null;
         string debugInformation;
         Exception exception = null;
         // The calibrator receives every record, including those from the count-in that are
         // skipped below.
         _calibrator.AddPitchRecord(pitch);
         // Records before the end of the count-in, with the delay removed, are not scored.
         if (pitch.TimestampInMillis - _timeDelayInMillisec < _numberOfPreBeats * _beatDurationInMilli)
         {
            return;
         }

         // Once every note has feedback, the final scores are calculated and the done event is
         // raised. The shared flag makes this happen at most once per Start; later records return
         // here.
         if (_feedback.NoteFeedbackCount >= _notes.Count)
         {
            if (_calculationIsCompleteProcessed)
               return;

            _calculationIsCompleteProcessed = true;
            try
            {
               _feedback.CalculateScores(_welritoSessionInfo);
            }
            catch (Exception e)
            {
               logger.Error(e, "Error while calculating final scores.");
               exception = e;
            }
            finally
            {
               var processingDone = _processingDone;
               // Raised even when final scoring failed, carrying the exception, which is null on
               // success.
               processingDone?.Invoke(
                  new FeedbackProcessingDoneEventArgs(_feedback, _welritoSessionInfo.EntryId, _welritoSessionInfo.Bpm,
                     exception));
            }

            return;
         }

         try
         {
            if (pitch.TimestampInMillis >= _noteStartTimestampsInMilli)
            {
               // After the last note the index passes the end, the flag clears and no more
               // boundaries are recorded. Until then the start timestamp advances by the duration
               // of the new current note.
               if (_markedForNewNote)
               {
                  _currentNoteIndex++;
                  if (_currentNoteIndex >= _notes.Count)
                     _markedForNewNote = false;
                  else
                     _noteStartTimestampsInMilli += _noteDurations[_currentNoteIndex];

                  // The boundary is recorded before the current pitch is enqueued. After the
                  // enqueue, dequeue and decrement below, the first index points at the record
                  // before this pitch and the last index points at this pitch.
                  _recordingFirstIndices.Add(_pitchRecordings.Count - 1);
                  _recordingLastIndices.Add(_pitchRecordings.Count);
               }
            }

            if (pitch.TimestampInMillis >= _noteEndTimestampsInMilli)
            {
               // The end timestamp moves on by the next note's duration, except after the last
               // note.
               if (_feedback.NoteFeedbackCount < _notes.Count - 1)
                  _noteEndTimestampsInMilli += _noteDurations[_feedback.NoteFeedbackCount + 1];

               _noteFrequency = _frequencies[_feedback.NoteFeedbackCount];
               // Scores the note from a snapshot of the whole window, using the note's start
               // position and the position of the next boundary.
               regularNoteFeedback = new RegularNoteFeedback(
                  _pitchRecordings.ToList(), _noteFrequency, _prevNoteFrequency, _firstRecordingIndex,
                  _recordingFirstIndices[0], _welritoSessionInfo);
               _recordingFirstIndices.RemoveAt(0);
               regularNoteFeedback.CalculateScores();
               _feedback.AddNoteFeedback(regularNoteFeedback);
               
               // The next note begins where this note's boundary pair ends; both consumed entries
               // are removed so index 0 always belongs to the note scored next.
               _firstRecordingIndex = _recordingLastIndices[0];
               _recordingLastIndices.RemoveAt(0);
               _prevNoteFrequency = _noteFrequency;
               debugInformation = NoteProcessor.GetFeedbackDebugInfo(regularNoteFeedback, _feedback.NoteFeedbackCount, DevConstants.Instance.PrintFeedbackLogToConsole);
               if (DevConstants.Instance.SendLogMail)
                  _debugInfoBuilder.Append(debugInformation);

               // The index passed to listeners is offset by the number of pre-beats.
               _feedbackReceived?.Invoke(_feedback.NoteFeedbackCount - 1 + _numberOfPreBeats,
                  regularNoteFeedback);
            }

            _pitchRecordings.Enqueue(pitch.Pitch);
            _pitchRecordings.Dequeue();

            // Every stored window position moves down by one because the oldest record was just
            // dequeued.
            _firstRecordingIndex--;

            DecrementList(_recordingFirstIndices);
            DecrementList(_recordingLastIndices);
         }
         catch (Exception e)
         {
            // Finish calculation if an exception occurs
            if (!_calculationIsCompleteProcessed)
            {
               // The first failure ends processing: the done event carries the exception, and the
               // shared flag stops it from being raised again.
               _calculationIsCompleteProcessed = true;
               var feedbackProcessingDoneEventArgs =
                  new FeedbackProcessingDoneEventArgs(_feedback, _welritoSessionInfo.EntryId,
                     _welritoSessionInfo.Bpm, e);
               _processingDone?.Invoke(feedbackProcessingDoneEventArgs);
            }
         }
      }

      private static void DecrementList(IList<int> list)
      {
         for (var i = 0; i < list.Count; i++)
            list[i]--;
      }

      public void Start(ITimer timer)
      {
         // A second call while running is ignored.
         if (_started)
         {
            return;
         }

         _started = true;
         _stopFeedbackProcessorCts = new CancellationTokenSource();
         _feedbackCalculationQueue = new BlockingCollection<Action>();
         _calculationIsCompleteProcessed = false;

         if (DevConstants.Instance.SendLogMail)
         {
            _debugInfoBuilder.Append("STARTING FeedbackProcessor: ").Append(DateTime.UtcNow).AppendLine();
         }

         // The window starts filled with 1s, so its length never changes and snapshots always
         // cover the full range.
         _pitchRecordings =
            new Queue<double>(Enumerable.Repeat(1d, _numberOfLessensWithFutureData + _numberOfRecordingPitchesWithFutureData));
         _recordingFirstIndices = new List<int>();
         _recordingLastIndices = new List<int>();
         // Points one past the end of the window; each record moves it down by one.
         _firstRecordingIndex = _pitchRecordings.Count;
         _prevNoteFrequency = 1;
         _markedForNewNote = true;
         _currentNoteIndex = 0;
         ResetNoteTimestamps();

         _feedback.Reset();

         // Dequeue items
         _feedbackCalculationQueueTask =
            Task.Run(ConsumeFeedbackCalculationQueue);

         _pitchProcessor.Start(timer);
         _calibrator.Start();

         logger.Debug("Feedback Processor started.");
      }

      public async Task StopAsync()
      {
         if (!_started)
            return;

         _started = false;

         if (!_stopFeedbackProcessorCts.IsCancelable())
            return;

         // Input stops first so no new records are queued after the consumer is cancelled.
         if (_pitchProcessor != null)
            await _pitchProcessor.StopAsync();

         _stopFeedbackProcessorCts.Cancel();

         // Waiting for the consumer ensures no scoring step is still running when the calibrator
         // stops.
         if (_feedbackCalculationQueueTask != null)
            await _feedbackCalculationQueueTask;

         if (_calibrator != null)
            await _calibrator.StopAsync();

         logger.Debug("Feedback Processor stopped.");

         if (DevConstants.Instance.SendLogMail)
         {
            // Sends the collected debug log only when the developer setting is on.
            new MessagingHelper()
               .SendMail(DevConstants.Instance.LogMailAddress, "WelritoTest: ", _debugInfoBuilder.ToString());
         }
      }

      public async ValueTask DisposeAsync()
      {
         // Stops first so no component is disposed while it is still in use; each disposal logs
         // its errors through LogException.
         await StopAsync();

         await this._pitchProcessor.QuietDisposeAsync(LogException);
         _stopFeedbackProcessorCts?.QuietDispose(LogException);
         _feedbackCalculationQueue?.QuietDispose(LogException);
         _feedbackCalculationQueueTask?.QuietDispose(LogException);

         await this._calibrator.QuietDisposeAsync(LogException);
         logger.Debug("Feedback Processor disposed.");
      }

      private void ConsumeFeedbackCalculationQueue()
      {
         try
         {
            // Blocks until an action is queued; cancelling the token ends the loop with
            // OperationCanceledException.
            foreach (var item in _feedbackCalculationQueue.GetConsumingEnumerable(_stopFeedbackProcessorCts.Token))
            {
               item();
            }
         }
         catch (OperationCanceledException)
         {
            logger.Debug("Feedback calculation queue consumer stopped.");
         }
      }

      private void PitchProcessorOnResultReceived(PitchTracker.PitchRecord pitch)
      {
         // Hands the record to the consumer task so records are scored in arrival order, away from
         // the thread that raised the event.
         _feedbackCalculationQueue.Add(() => PitchProcessorOnCalculationDone(pitch));
      }

      /// <summary>
      /// Inject data from a mock class as if it was recorded from a real microphone.
      /// </summary>
      /// <param name="captureTimestampInMillis">The timestamp in milliseconds at which the data was recorded.</param>
      public void InjectMockMicrophoneData(byte[] data, double captureTimestampInMillis, long delayInNanos = 0)
      {
         // The full buffer length is passed as the byte count.
         _pitchProcessor.MicInterface_DataRead(data, data.Length, captureTimestampInMillis, 0);
      }

      internal static void LogException(Exception exception, string message)
      {
         logger.Error(exception, message);
      }
   }
}
