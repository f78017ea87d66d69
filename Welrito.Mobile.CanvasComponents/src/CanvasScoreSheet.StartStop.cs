/*
 * Starts and stops score playback on the canvas score sheet, building a timer and feedback
 * processing for the session's play type. Both methods wait on _startStopSemaphore and check the
 * started flag, so a start and a stop never overlap and each acts only when the flag allows it.
 * Start prepends count-in beats to the note durations, hands them to the timer and schedules the
 * audio to begin after the count-in. Stop tears down the per-mode feedback, resets the button and
 * position, and stops the timer. Failures in either method go to HandleDrawingException with a
 * message and a localized text.
 */
namespace Welrito.Mobile.CanvasComponents
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Welrito.Common.SharedDomain;
    using Drawers;
    using Entry;
    using LiveFeedback.Lib;
    using LiveFeedback.Lib.Helper;
    using LiveFeedback.Lib.Timers;
    using Mobile.Common;
    using ScoresParser.Lib.Processing;
    using Welrito.Common;

    public partial class CanvasScoreSheet
    {
        /// <summary>
        /// Starts playback for the session's play type. Calls are serialized by _startStopSemaphore, and a second
        /// start while started is set does nothing.
        /// </summary>
        public async Task StartPlayingAsync(WelritoSessionInfo sessionInfo)
        {
            try
            {
                await this._startStopSemaphore.WaitAsync();

                if (this.started)
                {
                    return;
                }

                this.started = true;
                // UIAnimationDelay is truncated to whole milliseconds. A zero or negative value
                // skips the wait.
                int milliseconds = (int)this.UIAnimationDelay;

                if (milliseconds > 0)
                {
                    await Task.Delay(milliseconds);
                }

                this.RemoveFeedbackLegendInstantly();

                // Any previous animation token is cancelled before it is replaced, so work tied to
                // it does not keep running alongside the new session.
                if (this.cancelAnim != null)
                {
                    this.cancelAnim.Cancel();
                }

                this.cancelAnim = new CancellationTokenSource();
                // Length of one quarter-note beat at the session tempo. It fills each count-in
                // slot in the timer's durations.
                double quarterDuration = NoteProcessor.NoteDurationToMilliseconds(Welrito.ScoresParser.Lib.Domain.Duration.DQuarter.RatioToFullNote, Welrito.ScoresParser.Lib.Domain.Duration.DQuarter, sessionInfo.Bpm);
                List<double> noteDurations = NoteProcessor.GetNoteDurationsInMilliseconds(ScoreMapper.FromMusicXmlModel(this.ScoreSheet), sessionInfo.Bpm, sessionInfo.BeatDuration).ToList<double>();
                // The timer's duration list begins with countInEntryCount quarter-note beats for the count-in,
                // followed by the score's own note durations.
                List<double> durations = Enumerable.Repeat<double>(quarterDuration, this.countInEntryCount).Concat<double>(noteDurations).ToList<double>();

                // Wait mode uses a DefaultTimer and ignores durations. Every other play type gets
                // a ScoreTimer that walks durations and calls SetCurrentNote as it goes.
                if (sessionInfo.PlayType == PlayType.WaitMode)
                {
                    this.scoreTimer = new DefaultTimer();
                }
                else
                {
                    this.InitPlayMode(sessionInfo);
                    this.scoreTimer = new ScoreTimer(durations, SetCurrentNote);
                }

                this.ClearAnnotations();
                this.UpdateScrollOffsetAwayFromTouchGestures(0f);
                this.ScrollToLine(0);
                this.startStopButton.IsStart = false;
                this.startStopButton.IsVisible = true;
                int countInBeats = this.countInEntryCount;

                // Listen mode takes precedence over the play-type branches below, so none of them
                // run when it is active. Reaching the end of the song stops playback.
                if (this.IsPlayingInListenMode)
                {
                    countInBeats = 0;
                    this.scoreTimer.SongFinished += StopPlaying;
                }
                else if (sessionInfo.PlayType == PlayType.Regular)
                {
                    this.CreateFeedbackProcessor(sessionInfo);
                    this.scoreTimer.SongFinished += FinalizePlayMode;

                    if (this.regularFeedbackProcessor != null)
                    {
                        this.regularFeedbackProcessor.Start(this.scoreTimer);
                    }
                }
                else if (sessionInfo.PlayType == PlayType.RhythmGame)
                {
                    this.FillEntries(sessionInfo);
                    this.scoreTimer.SongFinished += UpdateRhythmGameNoteIndex;

                    if (this.rhythmGameFeedbackProcessor != null)
                    {
                        this.rhythmGameFeedbackProcessor.Start();
                    }
                }
                else if (sessionInfo.PlayType == PlayType.WaitMode)
                {
                    this.InitListenMode(sessionInfo);

                    if (this.notePickerFeedbackProcessor != null)
                    {
                        this.notePickerFeedbackProcessor.Start();
                    }
                }

                // Integer division in milliseconds. For example, at 120 bpm a beat is 500 ms, so 4
                // count-in beats give 2000 ms. Without a count-in the result is 0.
                int beatMilliseconds = 60000 / sessionInfo.Bpm;
                int countInMilliseconds = countInBeats > 0 ? beatMilliseconds * countInBeats : 0;
                // A fixed pause runs before the audio start is scheduled, and the count-in timing
                // is measured from the end of that pause.
                await Task.Delay(FeedbackProcessorConstants.StartDelayForAudioStartInMs);
                // One-shot timer. StartAudioPlayers runs once after the count-in, because the
                // Timeout.Infinite period keeps it from repeating. With no count-in the due time
                // is 0, so it fires right away.
                this.audioStartTimer = new System.Threading.Timer(StartAudioPlayers);
                this.audioStartTimer.Change(countInMilliseconds, Timeout.Infinite);

                if (this.prebeatPlayer != null)
                {
                    // The pre-beat stops half a beat before the count-in ends. At 500 ms per beat
                    // with 4 beats, that is 2000 − 250 = 1750 ms.
                    this.prebeatPlayer.StartNowAndStopAfter(countInMilliseconds - (beatMilliseconds / 2));
                }

                // With a count-in, the timer starts at beat 0 and plays the countInEntryCount quarter-note slots
                // prepended to durations. Without one (listen mode), those slots are skipped by
                // starting at beat countInEntryCount.
                int startBeat = countInBeats != 0 ? 0 : this.countInEntryCount;

                // The position indicator is given the same start beat as the timer, so its
                // position agrees with the timer's from the first note.
                if (this.canvasPositionIndicatorDrawer != null)
                {
                    this.canvasPositionIndicatorDrawer.UpdateScoreParameters(sessionInfo, startBeat);
                }

                // The timer task is stored rather than awaited. The method returns and releases
                // the semaphore while playback continues, and StopScoreTimerAndScrolling later
                // deals with the timer.
                this.scoreTimerTask = this.scoreTimer.StartAsync(startBeat);
            }
            catch (Exception ex)
            {
                // Any failure during start, including the timer or feedback setup, is reported
                // here. The finally block still releases the semaphore.
                this.HandleDrawingException(ex, "Error while starting playing.", SKResources.Texts.CanvasScoreSheetStartPlayingFailed);
            }
            finally
            {
                this._startStopSemaphore.Release();
            }
        }

        /// <summary>
        /// Does nothing unless playback was started. Errors gathered in _collectedExceptions while stopping are
        /// thrown together as one AggregateException, so they pass through the same error reporting
        /// as other failures.
        /// </summary>
        public async Task StopPlayingAsync(WelritoSessionInfo sessionInfo)
        {
            try
            {
                await this._startStopSemaphore.WaitAsync();

                if (!this.started)
                {
                    return;
                }

                // started is cleared only after OnFinalizationCompleted runs and before the per-mode teardown.
                this.OnFinalizationCompleted();
                this.started = false;
                // Play-mode finalization runs on every stop, whatever the play type, before the
                // mode-specific feedback is stopped.
                this.FinalizePlayMode();

                if (sessionInfo.PlayType == PlayType.Regular)
                {
                    await this.StopRegularFeedback();
                }
                else if (sessionInfo.PlayType == PlayType.RhythmGame)
                {
                    await this.StopRhythmGameFeedback();
                }
                else if (sessionInfo.PlayType == PlayType.WaitMode)
                {
                    await this.StopNotePickerFeedback();
                    ((CanvasNote)this._entries[this.currentEntryIndex]).HideNotePickerSpotlightAsync();

                    if (this.canvasPositionIndicatorDrawer != null)
                    {
                        // Passing a null note clears the hint shown by the position indicator.
                        this.canvasPositionIndicatorDrawer.UpdateNoteHint(default(int?), 0);
                    }
                }

                // The button returns to its start state and is hidden, the reverse of what start
                // sets.
                this.startStopButton.IsStart = true;
                this.startStopButton.IsVisible = false;
                this.ResetScorePosition(sessionInfo);
                // The note player is disposed before the timer and scrolling are stopped.
                this.notePlayer.QuietDispose();
                await this.StopScoreTimerAndScrolling();
                // The feedback legend is toggled for the session, which restores it after start
                // removed it.
                this.ToggleFeedbackLegend(sessionInfo);

                // Mode teardown collects errors in _collectedExceptions rather than stopping early, so every step
                // runs before the errors are reported.
                if (this._collectedExceptions.Count > 0)
                {
                    throw new AggregateException(this._collectedExceptions);
                }
            }
            catch (Exception ex)
            {
                // The AggregateException built from the collected errors is reported through this
                // same call, alongside any direct failure.
                this.HandleDrawingException(ex, "Error while stopping playing.", SKResources.Texts.CanvasScoreSheetStopPlayingFailed);
            }
            finally
            {
                // _collectedExceptions is emptied even on failure so the next stop starts with no stale errors.
                this._collectedExceptions.Clear();
                this._startStopSemaphore.Release();
            }
        }
    }
}
