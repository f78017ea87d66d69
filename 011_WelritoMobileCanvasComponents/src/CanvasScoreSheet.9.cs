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
        /// Starts playback for the session's play type. Calls are serialized by ea, and a second
        /// start while af is set does nothing.
        /// </summary>
        public async Task StartPlayingAsync(WelritoSessionInfo d)
        {
            try
            {
                await this.ea.WaitAsync();

                if (this.af)
                {
                    return;
                }

                // Set before any await, so a concurrent start returns early even while this call
                // is still in its delays.
                this.af = true;
                int milliseconds = (int)this.UIAnimationDelay;

                if (milliseconds > 0)
                {
                    await Task.Delay(milliseconds);
                }

                this.z();

                if (this.ag != null)
                {
                    this.ag.Cancel();
                }

                this.ag = new CancellationTokenSource();
                double quarterDuration = NoteProcessor.NoteDurationToMilliseconds(Welrito.ScoresParser.Lib.Domain.Duration.DQuarter.RatioToFullNote, Welrito.ScoresParser.Lib.Domain.Duration.DQuarter, d.Bpm);
                List<double> noteDurations = NoteProcessor.GetNoteDurationsInMilliseconds(ScoreMapper.FromMusicXmlModel(this.ScoreSheet), d.Bpm, d.BeatDuration).ToList<double>();
                // The timer's duration list begins with a2 quarter-note beats for the count-in,
                // followed by the score's own note durations.
                List<double> durations = Enumerable.Repeat<double>(quarterDuration, this.a2).Concat<double>(noteDurations).ToList<double>();

                if (d.PlayType == PlayType.NotePicker)
                {
                    this.a1 = new DefaultTimer();
                }
                else
                {
                    this.e(d);
                    this.a1 = new ScoreTimer(durations, new NoteCallback(this.b));
                }

                this.x();
                this.a(0f);
                this.a(0);
                this.ee.IsStart = false;
                this.ee.IsVisible = true;
                int countInBeats = this.a2;

                if (this.IsPlayingInListenMode)
                {
                    // Listen mode plays without a count-in, whatever the play type.
                    countInBeats = 0;
                    this.a1.SongFinished += new System.Action(this.b);
                }
                else if (d.PlayType == PlayType.Regular)
                {
                    this.d(d);
                    this.a1.SongFinished += new System.Action(this.m);

                    if (this.ay != null)
                    {
                        this.ay.Start(this.a1);
                    }
                }
                else if (d.PlayType == PlayType.RhythmGame)
                {
                    this.g(d);
                    this.a1.SongFinished += new System.Action(this.a);

                    if (this.az != null)
                    {
                        this.az.Start();
                    }
                }
                else if (d.PlayType == PlayType.NotePicker)
                {
                    this.f(d);

                    if (this.a0 != null)
                    {
                        this.a0.Start();
                    }
                }

                // Integer division, so the beat length is truncated; a Bpm of zero throws here and
                // is reported by the catch.
                int beatMilliseconds = 60000 / d.Bpm;
                int countInMilliseconds = countInBeats > 0 ? beatMilliseconds * countInBeats : 0;
                // Fixed half-second pause before the count-in timer starts, in addition to
                // UIAnimationDelay.
                await Task.Delay(500);
                this.aw = new System.Threading.Timer(new TimerCallback(this.a));
                this.aw.Change(countInMilliseconds, -1);

                if (this.at != null)
                {
                    // The count-in indicator stops half a beat before playback begins. Example at
                    // 120 bpm: 500 ms beats, 4 count-in beats, timer fires at 2000 ms, indicator
                    // stops at 1750 ms.
                    this.at.StartNowAndStopAfter(countInMilliseconds - (beatMilliseconds / 2));
                }

                // With a count-in, the timer starts at beat 0 and plays the a2 quarter-note slots
                // prepended to durations. Without one (listen mode), those slots are skipped by
                // starting at beat a2.
                int startBeat = countInBeats != 0 ? 0 : this.a2;

                if (this.ak != null)
                {
                    this.ak.UpdateScoreParameters(d, startBeat);
                }

                this.ax = this.a1.StartAsync(startBeat);
            }
            catch (Exception ex)
            {
                this.a(ex, "Error while starting playing.", SKResources.Texts.CanvasScoreSheetStartPlayingFailed);
            }
            finally
            {
                this.ea.Release();
            }
        }

        /// <summary>
        /// Does nothing unless playback was started. Errors gathered in ei while stopping are
        /// thrown together as one AggregateException, so they pass through the same error reporting
        /// as other failures.
        /// </summary>
        public async Task StopPlayingAsync(WelritoSessionInfo d)
        {
            try
            {
                await this.ea.WaitAsync();

                if (!this.af)
                {
                    return;
                }

                // af is cleared only after n runs and before the per-mode teardown.
                this.n();
                this.af = false;
                this.m();

                if (d.PlayType == PlayType.Regular)
                {
                    await this.l();
                }
                else if (d.PlayType == PlayType.RhythmGame)
                {
                    await this.k();
                }
                else if (d.PlayType == PlayType.NotePicker)
                {
                    await this.j();
                    ((CanvasNote)this._entries[this.ai]).HideNotePickerSpotlightAsync();

                    if (this.ak != null)
                    {
                        this.ak.UpdateNoteHint(default(int?), 0);
                    }
                }

                this.ee.IsStart = true;
                this.ee.IsVisible = false;
                this.a(d);
                this.av.QuietDispose();
                await this.e();
                this.h(d);

                // Mode teardown collects errors in ei rather than stopping early, so every step
                // runs before the errors are reported.
                if (this.ei.Count > 0)
                {
                    throw new AggregateException(this.ei);
                }
            }
            catch (Exception ex)
            {
                this.a(ex, "Error while stopping playing.", SKResources.Texts.CanvasScoreSheetStopPlayingFailed);
            }
            finally
            {
                // ei is emptied even on failure so the next stop starts with no stale errors.
                this.ei.Clear();
                this.ea.Release();
            }
        }
    }
}
