/*
 * Turns microphone pitch records into per-note feedback and makes the player repeat parts with too
 * many misses. The constructor builds timed target notes and parts; Start runs one worker draining
 * a queue that the pitch processor's events fill, so records are evaluated in order. Each record
 * flushes notes whose onset left the evaluation window as missed and may credit a pending target
 * with the same MIDI note. A repetition pauses playback while two chained one-shot timers seek
 * back and resume, and the volatile _ignorePitchValues flag makes the worker drop records
 * meanwhile. Final scores are reported once through OnProcessingDone.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.PitchDetector.Lib.Pitch;
using Welrito.ScoresParser.Lib.Domain;
using Welrito.ScoresParser.Lib.Processing;
using MusicXml.Lib.Domain;

namespace Welrito.LiveFeedback.Lib.Learn
{
    public class LearnFeedbackProcessor : IAsyncDisposable
    {
        public readonly static TimeSpan WaitingTimeBeforePlayingWoosh = TimeSpan.FromMilliseconds(900);
        /// <summary>
        /// Delay between pausing for a repetition and seeking back to the part start; the repeat
        /// hint stays visible during it.
        /// </summary>
        private static readonly TimeSpan WaitingTimeBeforePartJump = TimeSpan.FromMilliseconds(1100);
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Pause after the seek before the part's feedback is cleared and the timer and players
        /// restart.
        /// </summary>
        private static readonly TimeSpan WaitingTimeAfterPartJump = TimeSpan.FromMilliseconds(900);
        /// <summary>
        /// How long the part-completed hint stays before OnPartCompletedHintDisabled fires.
        /// </summary>
        private static readonly TimeSpan PartCompletedImageDuration = TimeSpan.FromMilliseconds(1500);
        /// <summary>
        /// Evaluation window around each record: a note is a candidate from 500 ms before to 250 ms
        /// after the record's timestamp, and a pending note whose onset is earlier than the window
        /// start is treated as missed.
        /// </summary>
        private const float EvaluationPastPeriodForRegularModeInMs = 500;
        private const float EvaluationFuturePeriodInMs = 250;
        /// <summary>
        /// Upper bound on the debounce period; a shorter shortest note lowers it, see the
        /// constructor.
        /// </summary>
        private const float MaxSkippedTransientPeriodInMs = 50;
        /// <summary>
        /// Share of a part's notes that may be missed before a repetition; see
        /// GetAllowedNumberOfWrongNotes for rounding.
        /// </summary>
        private const float AllowedWrongNotePercentage = 0.25f;
        /// <summary>
        /// A part is repeated at most twice in a row; the count resets when a part completes.
        /// </summary>
        private const int MaxRepetitions = 2;
        /// <summary>
        /// MIDI numbers of voiced records since the last feedback, used to report what was played
        /// instead of a missed note.
        /// </summary>
        private readonly List<int> _playedMidiNotesSinceLastFb = new List<int>();

        private readonly LearnLiveFeedback _liveFeedback;
        private readonly PitchProcessor _pitchProcessor;
        private readonly int _numberOfPreBeats;
        private readonly List<NoteInfo> _targetNoteInfos;
        private readonly List<PartInfo> _partInfos;
        private readonly WelritoSessionInfo _welritoSessionInfo;
        private readonly double _timeDelayInMs;
        private readonly double _beatDurationInMs;
        private readonly int _numberOfNotes;
        private readonly int _skippedTransientPitchValues;
        private readonly float _evaluationPastPeriodInMs;
        private readonly ITimer _timer;
        private readonly IAudioPlayer[] _audioPlayers;
        private readonly bool _partHandlingEnabled;

        /// <summary>
        /// Queue, token source and worker are created by Start; PitchResultReceived adds one
        /// evaluation per record.
        /// </summary>
        private Task _feedbackCalculationWorker;
        private BlockingCollection<Action> _feedbackCalculationQueue;
        private CancellationTokenSource _feedbackCalculationQueueCancellationTokenSource;

        private bool _processingDoneAlreadyInvoked;
        /// <summary>
        /// Number of matching records in the current debounce run, and below it the timestamp of
        /// the run's first record, which becomes the note's evaluation time.
        /// </summary>
        private int _transientPitchValuesCount;
        private double _rhythmEvaluationTimestamp;
        /// <summary>
        /// Counts miss flushes in the current part, not single missed notes, because only the last
        /// note of a flush reaches CheckForPartRepetitionAndCompletion.
        /// </summary>
        private int _missedNotesCount = 0;
        private int _repetitionCount = 0;
        private PartInfo _currentPartInfo;

        /// <summary>
        /// Both flags are written and read on different threads (Start/StopAsync, the queue worker
        /// and timer callbacks), hence volatile.
        /// </summary>
        private volatile bool _active;
        private volatile bool _ignorePitchValues;

        /// <summary>
        /// One-shot timers for the repetition sequence and the completed hint; each is stopped and
        /// disposed before being replaced.
        /// </summary>
        private System.Timers.Timer _repeatPartTimerJumpDelayer;
        private System.Timers.Timer _repeatPartTimerStartDelayer;
        private System.Timers.Timer _partCompletedHintDelayer;

        public event NoteFeedbackReceived FeedbackReceived;

        public event ProcessingDone OnProcessingDone;

        public event RepeatPartHintEnabled OnRepeatPartHintEnabled;

        public event RepeatPartHintDisabled OnRepeatPartHintDisabled;

        public event PartCompletedHintEnabled OnPartCompletedHintEnabled;

        public event PartCompletedHintDisabled OnPartCompletedHintDisabled;

        public LearnFeedbackProcessor(IMicrophoneInterface microphoneInterface, WelritoSessionInfo welritoSessionInfo,
            int numberOfPreBeats, IList<MeasureInfo> measures, ITimer timer, List<int> entryIndicesBeforePartBorders,
            params IAudioPlayer[] audioPlayers)
        {
            try
            {
                // The copy must exist before _beatDurationInMs and BuildTargetNoteInfos, which
                // read it; _pitchProcessor gets the caller's instance.
                _welritoSessionInfo = new WelritoSessionInfo(welritoSessionInfo);
                _numberOfPreBeats = numberOfPreBeats;

                _beatDurationInMs =
                    NoteProcessor.NoteDurationToMilliseconds(_welritoSessionInfo.BeatDuration.RatioToFullNote,
                        _welritoSessionInfo.BeatDuration, _welritoSessionInfo.Bpm);
                _pitchProcessor = new PitchProcessor(microphoneInterface, welritoSessionInfo, true);
                _pitchProcessor.ResultReceived += PitchResultReceived;

                _liveFeedback = new LearnLiveFeedback();
                _timeDelayInMs = FeedbackProcessorConstants.DefaultTimeDelayInMilliseconds;
                if (_welritoSessionInfo.AudioDelay.HasValue)
                {
                    _timeDelayInMs = _welritoSessionInfo.AudioDelay.Value;
                    Logger.Debug("Calibration value read from session info. Using value of {0} ms.", _timeDelayInMs);
                }
                else
                {
                    Logger.Debug("Calibration value not found in session info. Using fixed default value of {0} ms.",
                        FeedbackProcessorConstants.DefaultTimeDelayInMilliseconds);
                }

                // BuildPartInfos reads _targetNoteInfos, so the target notes must be built first.
                _targetNoteInfos = BuildTargetNoteInfos(measures, _timeDelayInMs, _numberOfPreBeats, _beatDurationInMs);
                _partInfos = BuildPartInfos(entryIndicesBeforePartBorders);
                // With no part borders the list is empty, _currentPartInfo stays null and all part
                // handling is skipped.
                _currentPartInfo = _partInfos.FirstOrDefault();
                if (_currentPartInfo != null)
                {
                    _partHandlingEnabled = true;
                }

                // Only non-rest notes get feedback, so this count decides when processing
                // finishes.
                _numberOfNotes = _targetNoteInfos.Count(n => !n.IsRest);
                // Min throws when the score has no non-rest notes; the exception is logged and
                // rethrown below.
                var minSkippedTransientPeriodInMs = Math.Min(_targetNoteInfos.Where(t => !t.IsRest).Min(t => t.NoteDurationInMs),
                    MaxSkippedTransientPeriodInMs);
                // Example: at 100 records per second and a 50 ms period, 5 matching records are
                // skipped and the 6th is evaluated.
                _skippedTransientPitchValues = (int)(welritoSessionInfo.PitchRecordsPerSecond * minSkippedTransientPeriodInMs / 1000.0);

                _timer = timer;
                _audioPlayers = audioPlayers;

                _evaluationPastPeriodInMs = EvaluationPastPeriodForRegularModeInMs;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error while initializing feedback processor.");
                throw;
            }
        }

        private List<NoteInfo> BuildTargetNoteInfos(IList<MeasureInfo> measures, double audioDelayInMs,
            int numberOfPreBeats, double beatDurationInMs)
        {
            var targetNoteInfos = new List<NoteInfo>();
            var notes = measures.SelectMany(m => m.Notes).ToList();

            var frequencyCalculator =
                new FrequencyCalculator(_welritoSessionInfo.InstrumentPitch, _welritoSessionInfo.InstrumentTransposition);
            // Rests get a placeholder frequency of 1 and are never matched, since candidate
            // filters exclude rests.
            var targetNoteFrequencies = notes.Select(n => n.IsRest
                ? 1
                : frequencyCalculator.CalculateFrequency(n.Pitch.Octave, n.Pitch.Step, n.Pitch.Alter)).ToList();

            var noteDurations = NoteProcessor
                .GetNoteDurationsInMilliseconds(measures, _welritoSessionInfo.Bpm, _welritoSessionInfo.BeatDuration).ToList();

            // Onsets start after the pre-beats and are shifted by the audio delay, clamped to 0;
            // with a 500 ms beat, 4 pre-beats and a 100 ms delay the first onset is 2100 ms and
            // each later one adds the previous note's duration.
            double onsetTimestampInMs = beatDurationInMs * numberOfPreBeats;
            for (var i = 0; i < notes.Count; i++)
            {
                var noteInfo = new NoteInfo
                {
                    ScoreIndex = i,
                    IsRest = notes[i].IsRest,
                    Frequency = targetNoteFrequencies[i],
                    MidiNumber = MidiUtil.GetNearestMidiNoteFromPitch(targetNoteFrequencies[i], _welritoSessionInfo.InstrumentPitch),
                    OnsetTimestampInMs = Math.Max(0, onsetTimestampInMs+audioDelayInMs),
                    NoteDurationInMs = noteDurations[i]
                };
                targetNoteInfos.Add(noteInfo);
                onsetTimestampInMs += noteDurations[i];
            }

            return targetNoteInfos;
        }

        /// <summary>
        /// Each border is the inclusive last score index of a part; borders [3, 7] give parts 0–3
        /// and 4–7, each 4 entries long with its own non-rest count. Borders must ascend within the
        /// note list or GetRange throws; no part starts after the last border, so UpdateCurrentPart
        /// maps later entries to the last part.
        /// </summary>
        private List<PartInfo> BuildPartInfos(List<int> entryIndicesBeforePartBorders)
        {
            var partInfos = new List<PartInfo>();
            int partStart = 0;
            foreach (var borderIndex in entryIndicesBeforePartBorders)
            {
                partInfos.Add(new PartInfo
                {
                    StartScoreIndex = partStart,
                    PartLength = borderIndex - partStart + 1,
                    NoteCountWithinPart = _targetNoteInfos.GetRange(partStart, borderIndex - partStart + 1).Count(n => !n.IsRest)
                });
                partStart = borderIndex + 1;
            }
            return partInfos;
        }

        private void EvaluatePitchRecord(PitchTracker.PitchRecord record)
        {
            // these pitch values are not relevant in a part's repetition phase
            if (_ignorePitchValues)
            {
                return;
            }
            // these pitch values occur during the pre-beats is over but count-in is not yet done
            if (record.TimestampInMillis - _timeDelayInMs < _numberOfPreBeats * _beatDurationInMs)
            {
                return;
            }

            // Once every non-rest note has feedback the next record finishes processing; a
            // repetition lowers the count through RemoveLast, so finishing waits until the part is
            // replayed.
            if (_liveFeedback.NoteFeedbackCount == _numberOfNotes)
            {
                CalculateScoresAndFinishProcessing();
                return;
            }

            try
            {
                // Unvoiced records are not stored as played notes but still drive the missed-note
                // flush below.
                if (record.Pitch > 0)
                {
                    _playedMidiNotesSinceLastFb.Add(MidiUtil.GetNearestMidiNoteFromPitch(record.Pitch,
                        _welritoSessionInfo.InstrumentPitch));
                }

                // Example: a record at 3000 ms gives the window 2500–3250 ms, and a pending note
                // with onset 2400 ms is flushed as missed.
                var evalWindowStart = (float)Math.Max(0, record.TimestampInMillis - _evaluationPastPeriodInMs);
                var evalWindowEnd = (float)record.TimestampInMillis + EvaluationFuturePeriodInMs;
                var analysisPastWindowNoteCandidates = _targetNoteInfos.Where(n =>
                        n.OnsetTimestampInMs < evalWindowStart && !n.IsRest && n.CorrectNotePlayed == null)
                    .ToList();
                if (analysisPastWindowNoteCandidates.Count > 0)
                {
                    for (int i = 0; i < analysisPastWindowNoteCandidates.Count; i++)
                    {
                        // Only the last note of a flush checks for repetition, so a batch of
                        // misses counts once toward _missedNotesCount.
                        if (i < analysisPastWindowNoteCandidates.Count - 1)
                        {
                            ReturnNoteMissed(analysisPastWindowNoteCandidates[i].ScoreIndex, false);
                        }
                        else
                        {
                            ReturnNoteMissed(analysisPastWindowNoteCandidates[i].ScoreIndex, true);
                        }
                    }

                    // Played notes are cleared only after the whole flush, so every note missed in
                    // one batch reports the same played note.
                    _playedMidiNotesSinceLastFb.Clear();
                    // A jump started by the flushed misses drops this record too.
                    if (_ignorePitchValues)
                    {
                        return;
                    }
                }

                var noteCandidates = _targetNoteInfos.Where(n =>
                    n.OnsetTimestampInMs >= evalWindowStart && n.OnsetTimestampInMs <= evalWindowEnd && !n.IsRest).ToList();
                if (noteCandidates.Count <= 0)
                {
                    // there are no possible candidates...
                    return;
                }

                var playedMidiNote = MidiUtil.GetNearestMidiNoteFromPitch(record.Pitch, _welritoSessionInfo.InstrumentPitch);
                // Already evaluated candidates are skipped, so each note is credited at most once.
                var equalNoteCandidates = noteCandidates.Where(c => c.MidiNumber == playedMidiNote && c.CorrectNotePlayed == null).ToList();
                if (equalNoteCandidates.Count == 0)
                {
                    // ... or the frequencies of the candidates do not match the played pitch
                    return;
                }

                // Non-matching records do not reset the run, so its count accumulates over
                // matching records only, and its first record's time is kept.
                if (_transientPitchValuesCount == 0)
                {
                    _rhythmEvaluationTimestamp = record.TimestampInMillis;
                }

                _transientPitchValuesCount++;
                if (_transientPitchValuesCount <= _skippedTransientPitchValues)
                {
                    return;
                }

                // Reset before postponing too, so a postponed note starts a fresh debounce run
                // with a newer timestamp.
                _transientPitchValuesCount = 0;

                // If, among the candidates, there are occurrences of the same pitch value (repeated notes are written with staccato), take the first one as the most suitable one.
                var noteToEvaluate = equalNoteCandidates.First();
                // Postponing only applies while the timer runs.
                if (_timer.Running && PostponeEvaluation(noteCandidates, noteToEvaluate, playedMidiNote))
                {
                    return;
                }

                // The pitch passed is that of the last record of the run, while the timestamp is
                // its first.
                CalculateFeedbackForNote(noteToEvaluate, record.Pitch, _rhythmEvaluationTimestamp);
                _playedMidiNotesSinceLastFb.Clear();
            }
            catch (Exception ex)
            {
                // Any failure ends the session through OnProcessingDone carrying the exception,
                // reported once.
                AbortProcessing(ex);
            }
        }

        /// <summary>
        /// Picks the last part starting at or before the index, which keeps the current part right
        /// when a flush or match crosses a border.
        /// </summary>
        private void UpdateCurrentPart(int currentScoreIndex)
        {
            var currentPart = _partInfos.Last(s => s.StartScoreIndex <= currentScoreIndex);
            _currentPartInfo = currentPart;
        }

        private void WaitAndHidePartCompletedHint()
        {
            // A new completion restarts the 1500 ms countdown instead of stacking timers.
            _partCompletedHintDelayer?.Stop();
            _partCompletedHintDelayer?.QuietDispose();
            _partCompletedHintDelayer = new System.Timers.Timer(PartCompletedImageDuration.TotalMilliseconds);
            _partCompletedHintDelayer.AutoReset = false;
            _partCompletedHintDelayer.Elapsed += (_, _) =>
            {
                OnPartCompletedHintDisabled?.Invoke();
            };
            _partCompletedHintDelayer.Start();
        }

        /// <summary>
        /// Example: 10 notes give 2.5, which Math.Round rounds to even, 2, so the third flush
        /// triggers a repetition; 2 notes give 0.5 which rounds to 0 and is raised to the minimum
        /// of 1.
        /// </summary>
        private int GetAllowedNumberOfWrongNotes()
        {
            return Math.Max((int)Math.Round(_currentPartInfo.NoteCountWithinPart * AllowedWrongNotePercentage), 1);
        }

        /// <summary>
        /// Called once per miss flush with the last flushed index. Past the threshold with
        /// repetitions left it starts a repeat: adds the part to the score total, blocks the
        /// worker, resets counters, stops the timer, pauses players and shows the hint. Otherwise
        /// it only checks completion, suppressing the completed hint when the threshold was
        /// exceeded, which happens once MaxRepetitions is used up.
        /// </summary>
        private void CheckForPartRepetitionAndCompletion(int currentScoreIndex)
        {
            _missedNotesCount++;
            var notAnalyzedNotesInScope = GetAllowedNumberOfWrongNotes();
            if (_missedNotesCount > notAnalyzedNotesInScope && _repetitionCount < MaxRepetitions)
            {
                _liveFeedback.AddPart(_currentPartInfo.NoteCountWithinPart);
                _ignorePitchValues = true;
                _repetitionCount++;
                _missedNotesCount = 0;
                // The replay evaluates the part again, so its evaluated-note count restarts.
                _currentPartInfo.NotesAlreadyEvaluated = 0;
                // The returned task is not awaited; the timer is started again in
                // WaitAndPerformStart.
                _timer.StopAsync();
                foreach (var player in _audioPlayers)
                {
                    player?.Pause();
                }
                OnRepeatPartHintEnabled?.Invoke();
                WaitAndPerformJump(currentScoreIndex);
            }
            else
            {
                CheckForPartCompletion(_missedNotesCount > notAnalyzedNotesInScope); // if >Threshold, no extra hint
            }
        }

        /// <summary>
        /// A part completes when its evaluated count (matches plus misses) reaches its note count;
        /// it is then added to the score total and the repetition and miss counters reset for the
        /// next part.
        /// </summary>
        private void CheckForPartCompletion(bool suppressCompletedHint)
        {
            if (_currentPartInfo.NotesAlreadyEvaluated == _currentPartInfo.NoteCountWithinPart)
            {
                _liveFeedback.AddPart(_currentPartInfo.NoteCountWithinPart);
                _repetitionCount = 0;
                _missedNotesCount = 0;
                if (suppressCompletedHint)
                {
                    return;
                }
                OnPartCompletedHintEnabled?.Invoke();
                WaitAndHidePartCompletedHint();
            }
        }

        /// <summary>
        /// Replaces any pending jump and start timers so only one repetition sequence runs; after
        /// 1100 ms it hides the hint, seeks back and schedules the restart. Elapsed runs on a
        /// thread-pool thread, outside the queue worker.
        /// </summary>
        private void WaitAndPerformJump(int currentScoreIndex)
        {
            _repeatPartTimerJumpDelayer?.Stop();
            _repeatPartTimerJumpDelayer?.QuietDispose();
            _repeatPartTimerStartDelayer?.Stop();
            _repeatPartTimerStartDelayer?.QuietDispose();
            _repeatPartTimerJumpDelayer = new System.Timers.Timer(WaitingTimeBeforePartJump.TotalMilliseconds);
            _repeatPartTimerJumpDelayer.AutoReset = false;
            _repeatPartTimerJumpDelayer.Elapsed += (_, _) =>
            {
                OnRepeatPartHintDisabled?.Invoke();
                SeekTimerAndAudioPlayers();
                WaitAndPerformStart(currentScoreIndex);
            };
            _repeatPartTimerJumpDelayer.Start();
        }

        /// <summary>
        /// Resets every entry from the part start through the index that triggered the repeat,
        /// rests included, and sends each an empty feedback at its display index shifted by the
        /// pre-beats. Only non-rest entries are subtracted from the feedback count.
        /// </summary>
        private void ClearFeedbackOfCurrentPart(int currentScoreIndex)
        {
            var playedNoteCount = 0;
            for (var i = _currentPartInfo.StartScoreIndex; i <= currentScoreIndex; i++)
            {
                _targetNoteInfos[i].CorrectNotePlayed = null;
                _targetNoteInfos[i].EvaluationTimestamp = 0;
                if (!_targetNoteInfos[i].IsRest)
                {
                    playedNoteCount++;
                }
                FeedbackReceived?.Invoke(i + _numberOfPreBeats, new LearnNoteFeedback());
            }
            _liveFeedback.RemoveLast(playedNoteCount);
        }

        /// <summary>
        /// Clearing happens before playback restarts and _ignorePitchValues is lowered last, so the
        /// worker sees no records until notes and counts are reset.
        /// </summary>
        private void WaitAndPerformStart(int currentScoreIndex)
        {
            _repeatPartTimerStartDelayer?.Stop();
            _repeatPartTimerStartDelayer?.QuietDispose();
            _repeatPartTimerStartDelayer = new System.Timers.Timer(WaitingTimeAfterPartJump.TotalMilliseconds);
            _repeatPartTimerStartDelayer.AutoReset = false;
            _repeatPartTimerStartDelayer.Elapsed += (_, _) =>
            {
                ClearFeedbackOfCurrentPart(currentScoreIndex);
                AudioSyncHelper.StartMultiplePlayers(_audioPlayers);
                _timer.Start();
                _ignorePitchValues = false;
            };
            _repeatPartTimerStartDelayer.Start();
        }

        /// <summary>
        /// Part start time is the sum of durations before the part, without pre-beats or delay;
        /// durations 500, 500 and 1000 ms before index 3 seek to 2000 ms.
        /// </summary>
        private void SeekTimerAndAudioPlayers()
        {
            long partStartTimeInMs = (long)_targetNoteInfos.Take(_currentPartInfo.StartScoreIndex).Sum(d => d.NoteDurationInMs);
            _timer.SeekTo(_currentPartInfo.StartScoreIndex, partStartTimeInMs);
            foreach (var player in _audioPlayers)
            {
                player?.SeekTo(partStartTimeInMs);
            }
        }

        /// <summary>
        /// Handles repeated equal notes: if the latest already credited candidate with the same
        /// MIDI note was evaluated less than the onset gap ago, the new note waits. Example: equal
        /// notes at 3000 and 3250 ms, the first evaluated at 3010 ms, and a run starting at 3100 ms
        /// gives 90 &lt; 250, so it is postponed.
        /// </summary>
        private bool PostponeEvaluation(List<NoteInfo> noteCandidates, NoteInfo noteToEvaluate, int playedMidiNote)
        {
            var lastEqualFittingNote = GetLastEqualCorrectNoteWithinAnalysisWindow(noteCandidates, playedMidiNote);

            if (lastEqualFittingNote == null)
            {
                return false;
            }

            var candidatesDurationDifference = noteToEvaluate.OnsetTimestampInMs - lastEqualFittingNote.OnsetTimestampInMs;

            if (_rhythmEvaluationTimestamp - lastEqualFittingNote.EvaluationTimestamp < candidatesDurationDifference)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The flag makes this and AbortProcessing report only once; a scoring error is logged and
        /// passed in the event args instead of being thrown.
        /// </summary>
        private void CalculateScoresAndFinishProcessing()
        {
            if (_processingDoneAlreadyInvoked)
            {
                return;
            }

            _processingDoneAlreadyInvoked = true;
            Exception ex = null;

            try
            {
                _liveFeedback.CalculateScores(_welritoSessionInfo);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error while calculating final scores.");
                ex = e;
            }
            finally
            {
                var eventArgs = new FeedbackProcessingDoneEventArgs(_liveFeedback, _welritoSessionInfo.EntryId, _welritoSessionInfo.Bpm, ex);
                OnProcessingDone?.Invoke(eventArgs);
            }
        }

        private void AbortProcessing(Exception ex)
        {
            if (_processingDoneAlreadyInvoked)
            {
                return;
            }

            _processingDoneAlreadyInvoked = true;
            var eventArgs = new FeedbackProcessingDoneEventArgs(_liveFeedback, _welritoSessionInfo.EntryId, _welritoSessionInfo.Bpm, ex);
            OnProcessingDone?.Invoke(eventArgs);
        }

        /// <summary>
        /// Only candidates marked correct count; missed (false) and pending (null) ones are
        /// skipped.
        /// </summary>
        private NoteInfo GetLastEqualCorrectNoteWithinAnalysisWindow(List<NoteInfo> noteCandidates, int playedMidiNote)
        {
            return noteCandidates.LastOrDefault(c =>
                c.MidiNumber == playedMidiNote && (c.CorrectNotePlayed.HasValue && c.CorrectNotePlayed.Value));
        }

        /// <summary>
        /// A matched note is marked correct whatever its scores, which keeps it from being flushed
        /// or matched again; the index sent with FeedbackReceived is shifted by the pre-beats.
        /// </summary>
        private void CalculateFeedbackForNote(NoteInfo currentTargetNoteInfo, double recordedFrequency, double recordedTimestamp)
        {
            var noteFeedback = new LearnNoteFeedback(_welritoSessionInfo, currentTargetNoteInfo, recordedFrequency);
            noteFeedback.CalculateScores();
            _liveFeedback.AddNoteFeedback(noteFeedback);
            currentTargetNoteInfo.CorrectNotePlayed = true;
            currentTargetNoteInfo.EvaluationTimestamp = recordedTimestamp;
            FeedbackReceived?.Invoke(currentTargetNoteInfo.ScoreIndex + _numberOfPreBeats, noteFeedback);
            if (!_partHandlingEnabled)
            {
                return;
            }
            UpdateCurrentPart(currentTargetNoteInfo.ScoreIndex);
            _currentPartInfo.NotesAlreadyEvaluated++;
            CheckForPartCompletion(_missedNotesCount > GetAllowedNumberOfWrongNotes());
        }

        /// <summary>
        /// Marks the note missed so the flush filter skips it next time; only the last note of a
        /// flush can trigger a repetition.
        /// </summary>
        private void ReturnNoteMissed(int currentScoreIndex, bool isLastCandidate)
        {
            var missedNoteFeedback = BuildNoteMissedFeedback(currentScoreIndex);
            _liveFeedback.AddNoteFeedback(missedNoteFeedback);
            _targetNoteInfos.First(n => n.ScoreIndex == currentScoreIndex).CorrectNotePlayed = false;
            FeedbackReceived?.Invoke(currentScoreIndex + _numberOfPreBeats, missedNoteFeedback);
            if (!_partHandlingEnabled)
            {
                return;
            }
            UpdateCurrentPart(currentScoreIndex);
            _currentPartInfo.NotesAlreadyEvaluated++;
            if (isLastCandidate)
            {
                CheckForPartRepetitionAndCompletion(currentScoreIndex);
            }
        }

        private LearnNoteFeedback BuildNoteMissedFeedback(int scoreIndex)
        {
            var targetMidi = _targetNoteInfos.First(n => n.ScoreIndex == scoreIndex).MidiNumber;
            // Reports the most frequent wrong note since the last feedback; a negative mode
            // becomes no played note.
            var mode = _playedMidiNotesSinceLastFb.Where(n => n != targetMidi).Mode();
            var lastFeedback = new LearnNoteFeedback
            {
                IntonationFeedback =
                {
                    FeedbackCategory = Lib.Intonation.IntonationFeedbackCategory.Nok,
                    Score = 0,
                    PlayedMidiNote = mode >= 0 ? mode: null,
                    TargetMidiNote = targetMidi
                },
                RhythmFeedback =
                {
                    FeedbackCategory = Lib.Rhythm.RhythmFeedbackCategory.Nok,
                    Score = 0
                }
            };
            return lastFeedback;
        }

        /// <summary>
        /// Each start creates a fresh queue, token source and worker and resets the score counters;
        /// a call while active is ignored. The timer argument goes to the pitch processor, while
        /// part jumps use the constructor's timer.
        /// </summary>
        public void Start(ITimer timer)
        {
            if (_active)
            {
                return;
            }

            _active = true;
            _feedbackCalculationQueueCancellationTokenSource = new CancellationTokenSource();
            _feedbackCalculationQueue = new BlockingCollection<Action>();
            _liveFeedback.Reset();

            _feedbackCalculationWorker = Task.Run(ConsumeFeedbackCalculationQueue);

            _pitchProcessor.Start(timer);
            Logger.Debug("Feedback Processor started.");
        }

        /// <summary>
        /// Stops the pitch processor first so nothing more is queued, then cancels and awaits the
        /// worker so no evaluation runs during the rest of teardown; pending repetition timers are
        /// stopped and both hints hidden.
        /// </summary>
        public async Task StopAsync()
        {
            if (!_active)
            {
                return;
            }

            _active = false;

            if (_feedbackCalculationQueueCancellationTokenSource.IsCancelable())
            {
                if (_pitchProcessor != null)
                {
                    await _pitchProcessor.StopAsync();
                }

                _feedbackCalculationQueueCancellationTokenSource.Cancel();
                if(_feedbackCalculationWorker != null)
                {
                    await _feedbackCalculationWorker;
                }
                _repeatPartTimerJumpDelayer?.Stop();
                _repeatPartTimerJumpDelayer?.QuietDispose();
                _repeatPartTimerStartDelayer?.Stop();
                _repeatPartTimerStartDelayer?.QuietDispose();
                OnPartCompletedHintDisabled?.Invoke();
                OnRepeatPartHintDisabled?.Invoke();
                Logger.Debug("Feedback Processor stopped.");
            }
        }

        /// <summary>
        /// Stops before disposing; disposal errors are logged, not thrown.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            await StopAsync();
            await _pitchProcessor.QuietDisposeAsync((e, m) => Logger.Error(e, m));
            _feedbackCalculationQueueCancellationTokenSource?.QuietDispose((e, m) => Logger.Error(e, m));
            _feedbackCalculationQueue?.QuietDispose((e, m) => Logger.Error(e, m));
            _feedbackCalculationWorker?.QuietDispose((e, m) => Logger.Error(e, m));
            Logger.Debug("Feedback Processor disposed.");
        }

        /// <summary>
        /// Runs on one thread-pool task; cancellation ends the loop with
        /// OperationCanceledException, and any other exception also ends it after logging, after
        /// which queued records are no longer evaluated.
        /// </summary>
        private void ConsumeFeedbackCalculationQueue()
        {
            try
            {
                foreach (var calculation in _feedbackCalculationQueue.GetConsumingEnumerable(_feedbackCalculationQueueCancellationTokenSource.Token))
                {
                    calculation();
                }
            }
            catch (OperationCanceledException)
            {
                Logger.Debug("Feedback calculation queue consumer stopped.");
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error while consuming feedback calculation queue.");
            }
        }

        /// <summary>
        /// Only enqueues, so all record evaluation is serialized on the worker whatever thread
        /// raises the event.
        /// </summary>
        private void PitchResultReceived(PitchTracker.PitchRecord pitchRecord)
        {
            _feedbackCalculationQueue.Add(() => EvaluatePitchRecord(pitchRecord));
        }

        /// <summary>
        /// The index is the score index plus the number of pre-beats.
        /// </summary>
        public delegate void NoteFeedbackReceived(int noteIndex, LearnNoteFeedback feedback);

        public delegate void ProcessingDone(FeedbackProcessingDoneEventArgs feedbackProcessingDoneEventArgs);

        public delegate void RepeatPartHintEnabled();

        public delegate void RepeatPartHintDisabled();

        public delegate void PartCompletedHintEnabled();

        public delegate void PartCompletedHintDisabled();
    }
}
