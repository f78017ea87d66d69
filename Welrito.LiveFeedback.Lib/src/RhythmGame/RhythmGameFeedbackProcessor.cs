/*
 * Turns timestamped taps in a rhythm game into per-note feedback, plays the matched note, and
 * reports overall scores once every non-rest note has feedback. Start creates a blocking queue and
 * a background consumer task. StartTapTone enqueues each tap so TriggerToneStart runs on that
 * consumer, and StopAsync cancels and awaits it. UpdateNoteIndex runs on the caller's thread and
 * marks the previous note as missed when no tap scored it. Both paths end in ProcessFeedback,
 * which raises FeedbackReceived per note and raises OnProcessingDone when the expected count is
 * reached.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MusicXml.Lib.Domain;
using NLog;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Intonation;
using Welrito.LiveFeedback.Lib.Rhythm;


namespace Welrito.LiveFeedback.Lib.RhythmGame
{
    public class RhythmGameFeedbackProcessor
    {
        public delegate void NoteFeedbackReceived(int noteIndex, RhythmGameNoteFeedback feedback);

        public delegate void ProcessingDone(FeedbackProcessingDoneEventArgs feedbackProcessingDoneEventArgs);

        public event ProcessingDone OnProcessingDone;

        public event NoteFeedbackReceived FeedbackReceived;

        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Collects every reported note feedback; its NoteFeedbackCount is compared with the
        /// expected count to detect the end of the song.
        /// </summary>
        private readonly RhythmGameLiveFeedback _gameFeedback = new RhythmGameLiveFeedback();
        private readonly INotePlayer _notePlayer;
        private readonly List<double> _durations;
        private readonly List<int> _midiNotes;
        /// <summary>
        /// Holds each entry's start offset in ms from song start, the sum of all earlier durations.
        /// Durations 500, 250, 250 give 0, 500, 750.
        /// </summary>
        private readonly List<double> _toneStartTimestamps;
        /// <summary>
        /// Taps at or before this song time are not scored. It is only set when indexOfFirstNote
        /// &gt; 0, and stays 0 otherwise.
        /// </summary>
        private readonly double _pauseCutOffTimestamp;
        private readonly long _preBeatOffset;
        private readonly int _numberOfPreBeats;
        /// <summary>
        /// One flag per entry, set by ProcessFeedback; taps and UpdateNoteIndex skip flagged
        /// entries so they are not scored again.
        /// </summary>
        private readonly bool[] _wasProcessed;
        private readonly int _numberOfNotesToExpectFeedbackFor;
        private readonly WelritoSessionInfo _sessionInfo;
        private readonly int _indexOfFirstNote;
        private readonly List<Tie> _tieInfos;

        /// <summary>
        /// Set by Start and StopAsync and read by StartTapTone, which may run on another thread.
        /// </summary>
        private volatile bool _isStarted;
        private double _lastStartTimestamp;
        private int _lastProcessedPlayingIndex;
        private int _processingIndex;
        private bool _isFinished;
        /// <summary>
        /// Raw tap time before the pre-beat offset is removed, used to drop taps that follow too
        /// closely.
        /// </summary>
        private double _lastFeedbackTimestamp;
        private Task _mainTask;
        private BlockingCollection<Action> _actionsToExecute;
        private CancellationTokenSource _cts;

        public RhythmGameFeedbackProcessor(
            List<int> songMidiNotes,
            List<Tie> tieInfos,
            List<double> entryDurationsInMs,
            INotePlayer notePlayer,
            int indexOfFirstNote,
            int numberOfPreBeats,
            WelritoSessionInfo sessionInfo)
        {
            _midiNotes = songMidiNotes;
            _tieInfos = tieInfos;
            _durations = entryDurationsInMs;
            _notePlayer = notePlayer;
            _indexOfFirstNote = indexOfFirstNote;
            _numberOfPreBeats = numberOfPreBeats;
            _sessionInfo = sessionInfo;
            // Milliseconds per beat times the pre-beat count, truncated: 120 bpm with 4 pre-beats
            // gives 500 * 4 = 2000.
            _preBeatOffset = (long)(60000.0 / sessionInfo.Bpm * numberOfPreBeats);
            _toneStartTimestamps = CalculateToneEndTimeStamps(entryDurationsInMs);
            // A MIDI value of 0 marks a rest, which never receives feedback.
            _numberOfNotesToExpectFeedbackFor = songMidiNotes.Count(tone => tone != 0);

            if (indexOfFirstNote > 0)
            {
                // The cutoff lies halfway into the entry before the first note: starts 0 and 1000
                // with a previous duration of 1000 give 500.
                _pauseCutOffTimestamp = _toneStartTimestamps[indexOfFirstNote] - _durations[indexOfFirstNote - 1] / 2.0;
            }

            _wasProcessed = new bool[_toneStartTimestamps.Count];
        }

        public void UpdateNoteIndex(int index)
        {
            // The note before the new index is marked as missed with a default Nok feedback when
            // no tap produced feedback for it. Index 0 is ignored, as no note comes before it.
            if (index < 1)
            {
                return;
            }

            if (_wasProcessed[index - 1])
            {
                return;
            }

            if (_midiNotes[index - 1] == 0)
            {
                return;
            }

            // Missed notes get the default Nok feedback with WasTonePlayed false.
            RhythmGameNoteFeedback feedback = CreateDefaultlFeedback();
            ProcessFeedback(index - 1, feedback);

            // When the missed note starts a tie, its continuation at index is also reported, and
            // it gets the default Nok feedback.
            if (_tieInfos[index - 1]?.Type == StartStop.Start)
            {
                ProcessTiedNoteFeedback(index, feedback);
            }
        }

        public void StartTapTone(long timestampInMilliseconds)
        {
            if (!_isStarted)
            {
                return;
            }

            // Queued so that taps are handled one at a time, in arrival order, on the consumer
            // task.
            _actionsToExecute.Add(() => TriggerToneStart(timestampInMilliseconds));
        }

        public void Start()
        {
            if (_cts.IsCancelable())
            {
                return;
            }

            // Each start gets a fresh token source and queue, because StopAsync disposes the
            // previous ones.
            _cts = new CancellationTokenSource();
            _actionsToExecute = new BlockingCollection<Action>();

            _mainTask = Task.Run(ConsumerRun);

            _isStarted = true;

            Log.Debug("Rhythm Game Feedback Processor started.");
        }

        public async Task StopAsync()
        {
            if (!_cts.IsCancelable())
            {
                return;
            }

            // Cancelling makes GetConsumingEnumerable throw in ConsumerRun, so actions still
            // queued may not run.
            _cts.QuietCancelAndDispose(LogError);
            _cts = null;

            if (_mainTask != null)
            {
                // Awaited before the queue is disposed, so the consumer is no longer enumerating
                // it.
                await _mainTask;
            }

            _actionsToExecute.QuietDispose(LogError);
            _mainTask.QuietDispose(LogError);

            _isStarted = false;

            Log.Debug("Rhythm Game Feedback Processor stopped.");
        }

        private void ConsumerRun()
        {
            try
            {
                // Blocks until an action is queued or the token is cancelled.
                foreach (var action in _actionsToExecute.GetConsumingEnumerable(_cts.Token))
                {
                    action();
                }
            }
            catch (OperationCanceledException)
            {
                // This is just for graceful termination
                Log.Debug("Feedback calculation queue consumer stopped.");
            }
        }

        /// <summary>
        /// Picks the note start nearest to the tap, searching from indexOfFirstNote and skipping
        /// later rests. Because of the strict comparison, an equal distance keeps the earlier note.
        /// Starts 0, 500, 750 and tap 600 give distances 600, 100, 150, so the index is 1.
        /// </summary>
        private void UpdateProcessingIndex(long timestamp)
        {
            _processingIndex = _indexOfFirstNote;
            double num = Math.Abs(_toneStartTimestamps[_indexOfFirstNote] - timestamp);
            for (int i = _indexOfFirstNote + 1; i < _toneStartTimestamps.Count; i++)
            {
                var tempNum = Math.Abs(_toneStartTimestamps[i] - timestamp);
                if (!(tempNum < num))
                {
                    continue;
                }

                if (_midiNotes[i] == 0)
                {
                    continue;
                }

                _processingIndex = i;
                num = tempNum;
            }
        }

        private void TriggerToneStart(long timestamp)
        {
            bool isTie;

            // Taps less than 100 ms after the last accepted tap are ignored.
            if (timestamp - _lastFeedbackTimestamp < 100.0)
            {
                return;
            }

            _lastFeedbackTimestamp = timestamp;

            // Converts the tap to song time by removing the pre-beat lead-in.
            timestamp -= _preBeatOffset;

            UpdateProcessingIndex(timestamp);

            Tie tieInfo = _tieInfos[_processingIndex];
            if (tieInfo != null)
            {
                isTie = tieInfo.Type == StartStop.Start;
            }
            else
            {
                isTie = false;
            }

            double num = _durations[_processingIndex];
            if (isTie)
            {
                // A tie start plays for its own length plus the tied continuation's length.
                num += _durations[_processingIndex + 1];
            }

            _notePlayer.Play(_midiNotes[_processingIndex], num);

            if (_lastProcessedPlayingIndex != _processingIndex)
            {
                _lastStartTimestamp = _toneStartTimestamps[_processingIndex];
                _lastProcessedPlayingIndex = _processingIndex;
            }

            // A note already scored still plays its sound, but it is not scored twice.
            if (_wasProcessed[_processingIndex])
            {
                return;
            }

            if (!(timestamp > _pauseCutOffTimestamp))
            {
                return;
            }

            // The signed offset of the tap from the matched note's start is passed in, so an early
            // tap gives a negative value.
            var feedback = new RhythmGameNoteFeedback(_sessionInfo.RhythmSensitivityFactor, timestamp - _lastStartTimestamp);
            feedback.CalculateScores();
            ProcessFeedback(_processingIndex, feedback);

            if (isTie)
            {
                // The continuation of a tie is scored from the tie start's result, because the
                // player does not tap it.
                ProcessTiedNoteFeedback(_processingIndex + 1, feedback);
            }
        }

        /// <summary>
        /// A missed start gives default Nok feedback, and a start that is not Nok gives Ok with
        /// rhythm score 100. A Nok start passes its own feedback object on, so both entries share
        /// it.
        /// </summary>
        private void ProcessTiedNoteFeedback(int noteIndex, RhythmGameNoteFeedback tieStartFeedback)
        {
            RhythmGameNoteFeedback feedbackFromNote = new RhythmGameNoteFeedback();

            if (!tieStartFeedback.WasTonePlayed)
            {
                feedbackFromNote = CreateDefaultlFeedback();
            }
            else if (tieStartFeedback.RhythmFeedback.FeedbackCategory != RhythmFeedbackCategory.Nok)
            {
                feedbackFromNote.IntonationFeedback.FeedbackCategory = IntonationFeedbackCategory.Ok;
                feedbackFromNote.RhythmFeedback.FeedbackCategory = RhythmFeedbackCategory.Ok;
                feedbackFromNote.RhythmFeedback.Score = 100;
            }
            else
            {
                feedbackFromNote = tieStartFeedback;
            }

            ProcessFeedback(noteIndex, feedbackFromNote);
        }

        private void ProcessFeedback(int noteIndex, RhythmGameNoteFeedback feedback)
        {
            // Listeners receive the index shifted by the pre-beat count.
            FeedbackReceived?.Invoke(noteIndex + _numberOfPreBeats, feedback);

            _wasProcessed[noteIndex] = true;
            _gameFeedback.AddNoteFeedback(feedback);

            // The final calculation only starts when the count equals the expected count exactly.
            if (_gameFeedback.NoteFeedbackCount != _numberOfNotesToExpectFeedbackFor)
            {
                return;
            }

            if (_isFinished)
            {
                return;
            }

            // Set before calculating, so a failing calculation is not retried by later feedback.
            _isFinished = true;
            Exception calculationException = null;
            try
            {
                _gameFeedback.CalculateScores(_sessionInfo);
            }
            catch (Exception e)
            {
                Log.Error(e, "Error while calculating final rhythm game scores.");
                calculationException = e;
            }
            finally
            {
                // Raised from finally, so listeners are told even when the calculation throws,
                // with the exception passed along.
                var feedbackProcessingDoneEventArgs = new FeedbackProcessingDoneEventArgs(_gameFeedback, _sessionInfo.EntryId, _sessionInfo.Bpm, calculationException);
                // Copied to a local so the null check and the call use the same handler.
                ProcessingDone processingDone = OnProcessingDone;
                processingDone?.Invoke(feedbackProcessingDoneEventArgs);
            }
        }

        private static List<double> CalculateToneEndTimeStamps(List<double> durations)
        {
            // The last duration is not summed, because only start times are needed.
            var result = new List<double> {0};
            var num = 0.0;
            for (var i = 0; i < durations.Count - 1; i++)
            {
                var num2 = num + durations[i];
                result.Add(num2);
                num = num2;
            }

            return result;
        }

        private static RhythmGameNoteFeedback CreateDefaultlFeedback()
        {
            return new RhythmGameNoteFeedback
            {
                RhythmFeedback = {Score = 0.0, FeedbackCategory = RhythmFeedbackCategory.Nok},
                IntonationFeedback = {FeedbackCategory = IntonationFeedbackCategory.Nok},
                WasTonePlayed = false
            };
        }

        /// <summary>
        /// Passed as the error callback to the quiet cancel and dispose helpers in StopAsync.
        /// </summary>
        internal static void LogError(Exception exception, string message)
        {
            Log.Error(exception, message);
        }
    }
}
