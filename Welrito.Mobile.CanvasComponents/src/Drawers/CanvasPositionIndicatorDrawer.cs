/*
 * Drives the position indicator for a score: each frame it places the indicator line within the
 * current entry, and may also draw the bouncing ball and a next-note hint. Per-note durations in
 * milliseconds are built from the score and session tempo, with pre-beats first. When the entry
 * index changes, DrawIndicator recomputes and caches the timing and geometry of that entry. In
 * wait mode the line's offset comes from UpdateNoteProgress. In other modes it is derived from
 * elapsed time. UpdateScoreParameters and ResetPosition clear the cached entry, so the next draw
 * recomputes it.
 */
using NLog;
using Welrito.Common.SharedDomain;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.ScoresParser.Lib.Domain;
using Welrito.ScoresParser.Lib.Processing;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using MusicXml.Lib.Domain;
using Welrito.LiveFeedback.Lib;


namespace Welrito.Mobile.CanvasComponents.Drawers
{
    public class CanvasPositionIndicatorDrawer
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly int numberOfPreBeats;

        private readonly PlayType playType;

        private readonly IList<MeasureInfo> scoreMeasures;

        private readonly CanvasPositionIndicatorLine indicatorLine;

        private readonly CanvasPositionIndicatorBall ball;

        private readonly CanvasNoteHint noteHint;

        /// <summary>
        /// Indexed by entry index: numberOfPreBeats copies of firstNoteDuration, followed by the
        /// score's note durations.
        /// </summary>
        private List<float> noteDurationsInMilliseconds;

        private float firstNoteDuration;

        private float elapsedTimeInMillisecondsBeforeCurrentEntry;

        private float totalEntryDurationInMilliseconds;

        /// <summary>
        /// Horizontal distance over which progress runs inside the current entry.
        /// </summary>
        private float absoluteEntryWidth;

        /// <summary>
        /// Height of the next ball anchor above the current one; positive when the next anchor is
        /// higher on screen.
        /// </summary>
        private float deltaBallAnchor;

        private float defaultAbsoluteEntryWidth;

        private float relativeMaxBallHeightFromLowestNote;

        /// <summary>
        /// Horizontal offset of the line inside the entry, in the same units as absoluteEntryWidth,
        /// not a 0–1 fraction.
        /// </summary>
        private float progress;

        private int notesToSkip;

        private int targetMidiNote;

        private int? hintMidiNote;

        /// <summary>
        /// Null means no entry is cached yet, so the next DrawIndicator call always recomputes the
        /// entry data.
        /// </summary>
        private int? currentEntryIndex;

        public CanvasPositionIndicatorDrawer(Score scoreSheet, WelritoSessionInfo sessionInfo, int numberOfPreBeats, ISKResources skResources)
        {
            scoreMeasures = scoreSheet.FromMusicXmlModel();
            this.numberOfPreBeats = numberOfPreBeats;
            playType = sessionInfo.PlayType;
            indicatorLine = new CanvasPositionIndicatorLine(skResources, sessionInfo.PlayType);
            ball = new CanvasPositionIndicatorBall(skResources);
            // The hint takes its clef from the first measure, so the score needs at least one
            // measure or First throws.
            noteHint = new CanvasNoteHint(skResources, sessionInfo.InstrumentTransposition, scoreMeasures.First().ClefInfo.MapClef());

            UpdateScoreParameters(sessionInfo, 0);
        }

        public void UpdateScoreParameters(WelritoSessionInfo sessionInfo, int notesToSkip)
        {
            this.notesToSkip = notesToSkip;
            // Duration of one beat at the session tempo. It is used for the pre-beats, the pulse
            // period and the skip offset.
            firstNoteDuration = (float)NoteProcessor.NoteDurationToMilliseconds(sessionInfo.BeatDuration.RatioToFullNote, sessionInfo.BeatDuration, sessionInfo.Bpm);
            noteDurationsInMilliseconds =
                Enumerable.Repeat(firstNoteDuration, numberOfPreBeats)
                .Concat(NoteProcessor.GetNoteDurationsInMilliseconds(scoreMeasures, sessionInfo.Bpm, sessionInfo.BeatDuration).Select(it => (float)it))
                .ToList();
            ResetPosition();
        }

        public void UpdateNoteHint(int? hintMidiNote, int targetMidiNote)
        {
            this.hintMidiNote = hintMidiNote;
            this.targetMidiNote = targetMidiNote;
        }

        public void UpdateNoteProgress(float? progress)
        {
            if (progress != null)
            {
                // Converts the fraction to an offset along the entry. A null value keeps the
                // previous offset.
                this.progress = progress.Value * absoluteEntryWidth;
            }
        }

        public void ResetPosition()
        {
            currentEntryIndex = null;
            progress = 0f;
        }

        public void DrawIndicator(DrawInfo[] entryDrawInfos, CanvasEntry[] entries, int currentEntryIndex, long elapsedTimeInMilliseconds, bool drawBall, bool animateLine)
        {
            if (currentEntryIndex >= entryDrawInfos.Length)
            {
                return;
            }

            var entryDrawInfo = entryDrawInfos[currentEntryIndex];

            if (entryDrawInfo.MeasureSizeOnly)
            {
                return;
            }

            if (!entryDrawInfo.CanvasHandleValid)
            {
                return;
            }

            var elapsedTimeInCurrentEntry = 0f;
            float phase;
            float? triangleHeight;
            float totalNoteDuration;

            if (playType == PlayType.WaitMode)
            {
                // progress is set from outside, the line only pulses in a fixed rhythm
                triangleHeight = null;
                // The line pulses every 1500 ms. For example, 2250 ms elapsed gives phase 750 /
                // 1500 = 0.5.
                phase = elapsedTimeInMilliseconds % 1500f / 1500f;
                totalNoteDuration = 1500f;

                if (this.currentEntryIndex != currentEntryIndex)
                {
                    this.currentEntryIndex = currentEntryIndex;
                    totalEntryDurationInMilliseconds = noteDurationsInMilliseconds[currentEntryIndex];
                    absoluteEntryWidth = entries[currentEntryIndex].AbsoluteEntryWidth;
                    progress = 0f;
                }
            }
            else
            {
                if (this.currentEntryIndex != currentEntryIndex)
                {
                    this.currentEntryIndex = currentEntryIndex;
                    // Start time of the entry, less the skipped notes counted as whole beats. For
                    // example, durations [500, 500, 1000] at index 2 with notesToSkip 0 give 1000.
                    elapsedTimeInMillisecondsBeforeCurrentEntry = noteDurationsInMilliseconds.GetRange(0, currentEntryIndex).Sum() - notesToSkip * firstNoteDuration;
                    totalEntryDurationInMilliseconds = noteDurationsInMilliseconds[currentEntryIndex];
                    defaultAbsoluteEntryWidth = entryDrawInfo.ScalingInfo.ScaleWithoutAdaption(60f);

                    if (currentEntryIndex < entryDrawInfos.Length - 1)
                    {
                        // draw the gliding effect between current and next entry
                        absoluteEntryWidth = entryDrawInfos[currentEntryIndex + 1].X - entryDrawInfos[currentEntryIndex].X;
                        deltaBallAnchor = (entries[currentEntryIndex + 1].RelativeBallYAnchor - entries[currentEntryIndex].RelativeBallYAnchor) * -1f;

                        // A negative width means the next entry lies to the left. The line then
                        // glides a default width with no height change for the ball.
                        if (absoluteEntryWidth < 0)
                        {
                            // next entry starts a new line
                            absoluteEntryWidth = defaultAbsoluteEntryWidth;
                            deltaBallAnchor = 0;
                        }
                    }
                    else
                    {
                        // end of line. just draw gliding after last note element
                        absoluteEntryWidth = defaultAbsoluteEntryWidth;
                        deltaBallAnchor = 0;
                    }

                    if (drawBall)
                    {
                        // Adding |deltaBallAnchor| keeps the height at or above the anchor
                        // difference, which the square roots in the ball's Progress need. The
                        // value is only computed at an entry change and only when drawBall is set.
                        relativeMaxBallHeightFromLowestNote = RelativeMaxBallHeightFromLowestNote(totalEntryDurationInMilliseconds, deltaBallAnchor, entryDrawInfo) + Math.Abs(deltaBallAnchor);
                    }
                }

                elapsedTimeInCurrentEntry = elapsedTimeInMilliseconds - elapsedTimeInMillisecondsBeforeCurrentEntry;
                phase = elapsedTimeInMilliseconds % firstNoteDuration / firstNoteDuration;
                triangleHeight = animateLine ? 200f : (float?)null;
                // For example, 250 ms into a 1000 ms entry that is 80 wide gives progress 20.
                progress = elapsedTimeInCurrentEntry / totalEntryDurationInMilliseconds * absoluteEntryWidth;
                totalNoteDuration = firstNoteDuration;
            }

            indicatorLine.Draw(entryDrawInfo, progress, phase, triangleHeight, totalNoteDuration);

            // position indicator stuff
            if (drawBall && playType != PlayType.WaitMode)
            {
                // Fraction of the entry's duration elapsed, the same ratio used for the line's
                // offset.
                var ballProgress = elapsedTimeInCurrentEntry / totalEntryDurationInMilliseconds;
                ball.Draw(entryDrawInfo, ballProgress, entries, currentEntryIndex, deltaBallAnchor, relativeMaxBallHeightFromLowestNote, indicatorLine);
            }

            // hint for next note
            if (hintMidiNote != null)
            {
                noteHint.Draw(entryDrawInfo, hintMidiNote.Value, targetMidiNote, indicatorLine, elapsedTimeInMilliseconds);
            }
        }

        /// <summary>
        /// Longer notes jump higher, up to 2000 ms, and larger anchor gaps flatten the jump to no
        /// less than half. For example, 1000 ms gives 0.5, and a gap of scaled 30 gives 0.7, so the
        /// result is scaled 50 × 0.5 × 0.7 = scaled 17.5. The result is never below 5.
        /// </summary>
        private static float RelativeMaxBallHeightFromLowestNote(float entryDuration, float deltaBallAnchor, DrawInfo drawInfo)
        {
            var velocity = Math.Min(entryDuration / 2000f, 1);
            var flatten = Math.Max(1 - Math.Min(Math.Abs(deltaBallAnchor) / drawInfo.ScalingInfo.ScaleWithoutAdaption(100f), 1), .5f);
            return Math.Max(drawInfo.ScalingInfo.ScaleWithoutAdaption(50f) * velocity * flatten, 5);
        }
    }
}
