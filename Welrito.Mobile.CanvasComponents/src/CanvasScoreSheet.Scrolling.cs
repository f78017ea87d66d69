/*
 * Lays out the score sheet's measures into lines and scrolls the sheet to follow the note being
 * played. AddMeasure only records measures. ResetScoreSheet sends that record through
 * PlaceMeasure, which fills lines left to right and starts a new line when a measure does not fit,
 * and RefreshLines then publishes an array snapshot that the scrolling code reads. SetCurrentNote
 * finds the line holding a note index and, once enough new lines have been reached, calls
 * ScrollToLine. That animation eases scrollOffset toward the line's top on a background task,
 * applies each frame on the main thread, and checks it against bounds taken from the snapshot's
 * first and last lines.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welrito.Common;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.LiveFeedback.Lib.RhythmGame;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.Measure;
using Welrito.Mobile.Common;
using Xamarin.Forms;

namespace Welrito.Mobile.CanvasComponents
{
    /// <summary>
    /// Renders the ScoreSheet using SKCanvas.
    /// </summary>
    public partial class CanvasScoreSheet : ContentView, IDisposable, IHasSkia
    {
        private float GetMinimumScrollOffset()
        {
            var offset = (float?)-1;
            var firstOrDefault = _scoreLineSnapshot.FirstOrDefault();
            if (firstOrDefault == null)
            {
                offset = null;
            }
            else
            {
                offset = offset * firstOrDefault.Height;
            }

            var difference = offset;
            return difference ?? 0;
        }

        /// <summary>
        /// The upper bound is the sheet height minus the viewport height plus the last line's
        /// height, e.g. 2000 - 800 + 150 = 1350. With no lines the bound is 0.
        /// </summary>
        private float GetMaximumScrollOffset()
        {
            float? offset = ScoreSheetHeight - _canvasViewPortHeight;
            var lastOrDefault = _scoreLineSnapshot.LastOrDefault();
            if (lastOrDefault == null)
            {
                offset = null;
            }
            else
            {
                offset = offset + lastOrDefault.Height;
            }

            var sum = offset;
            return sum ?? 0;
        }

        /// <summary>
        /// Only records the measure and its optional line-start descriptive measure; nothing is
        /// laid out until ResetScoreSheet runs.
        /// </summary>
        private void AddMeasure(CanvasMeasure measure, DescriptiveCanvasMeasure descriptiveMeasure = null)
        {
            this._canvasMeasureAndDescriptiveMeasuresPair.Add((measure, descriptiveMeasure));
        }

        /// <summary>
        /// Resets the whole ScoreSheet back to starting values. Call this before loading a new ScoreSheet.
        /// </summary>
        public void ResetScoreSheet()
        {
            // Placement, line refresh and the entry array are rebuilt together under the lock, so
            // other users of _lockObject never see a half-built layout.
            lock (this._lockObject)
            {
                // Clearing the current line makes the first PlaceMeasure start a new line, and
                // clearing the last regular measure starts a new chain.
                this.lastLine = null;
                this.lastRegularMeasure = null;
                this._scoreLines.Clear();

                // Every recorded measure has its horizontal shrink reset and is placed again, in
                // the order AddMeasure stored it.
                foreach (var valueTuple in this._canvasMeasureAndDescriptiveMeasuresPair)
                {
                    valueTuple.Measure.ResetHorizontalShrink();
                    this.PlaceMeasure(valueTuple.Measure, valueTuple.DescriptiveMeasure);
                }

                // The entry array is built from the snapshot, so it must come after RefreshLines;
                // it lists entries line by line in display order.
                this.RefreshLines();
                this.scrollLineIndex = 0;
                this._entries = this._scoreLineSnapshot.SelectMany(line => line.Entries).ToArray();
            }
        }

        /// <summary>
        /// The scrolling code reads this array copy rather than the live list, and each line
        /// recounts its entries afterwards.
        /// </summary>
        private void RefreshLines()
        {
            this._scoreLineSnapshot = this._scoreLines.ToArray();
            foreach (var canvasScoreLine in this._scoreLineSnapshot)
            {
                canvasScoreLine.CalculateEntriesCount();
            }
        }

        /// <summary>
        /// A measure that fits on the current line is assigned to that line. If it is a regular
        /// measure, it is also linked into the chain of regular measures, so each one knows its
        /// neighbours in placement order. Otherwise a new line as wide as the view is started. If a
        /// descriptive measure was given, a new one built from it goes first on that line, and
        /// placement is retried without it. A descriptive measure therefore appears only where a
        /// new line begins.
        /// </summary>
        private bool PlaceMeasure(CanvasMeasure measure, DescriptiveCanvasMeasure descriptiveMeasure = null)
        {
            if (this.lastLine != null && this.lastLine.PlaceMeasureOnLine(measure, this.CustomScaleFactorPlayTypeAware))
            {
                var regularMeasure = measure as RegularCanvasMeasure;
                if (regularMeasure != null)
                {
                    if (this.lastRegularMeasure != null)
                    {
                        this.lastRegularMeasure.SuccessorRegularMeasure = regularMeasure;
                    }

                    regularMeasure.PredecessorRegularMeasure = this.lastRegularMeasure;
                    this.lastRegularMeasure = regularMeasure;
                }

                measure.Line = this.lastLine;
                return true;
            }

            var newLine = new CanvasScoreLine((float)this.Width, this);
            this.lastLine = newLine;
            this._scoreLines.Add(newLine);

            if (descriptiveMeasure != null)
            {
                newLine.PlaceMeasureOnLine(new DescriptiveCanvasMeasure(descriptiveMeasure, this), this.CustomScaleFactorPlayTypeAware);
            }

            return this.PlaceMeasure(measure);
        }

        /// <summary>
        /// Sets the current note that is playing.
        /// </summary>
        /// <param name="currentRegularIndex">The global note index of the current note.</param>
        private void SetCurrentNote(int currentRegularIndex)
        {
            this.currentEntryIndex = currentRegularIndex;

            if (this.rhythmGameFeedbackProcessor != null)
            {
                // The feedback processor counts notes without the count-in entries, so note 10
                // with 4 count-in entries becomes 6.
                this.rhythmGameFeedbackProcessor.UpdateNoteIndex(currentRegularIndex - this.countInEntryCount);
            }

            var currentNoteCounter = 0;
            var currentLineIndex = -1;
            var lineFound = false;

            foreach (var line in this._scoreLineSnapshot)
            {
                currentLineIndex++;
                foreach (var measure in line.RegularMeasures)
                {
                    for (var entryIndex = 0; entryIndex < measure.Entries.Count(); entryIndex++)
                    {
                        if (currentNoteCounter++ == currentRegularIndex)
                        {
                            lineFound = true;
                            break;
                        }
                    }

                    if (lineFound)
                    {
                        break;
                    }
                }

                if (lineFound)
                {
                    break;
                }
            }

            // Counts the lines from the scroll line that fit wholly inside the viewport, then
            // subtracts one. With an 800 viewport and 200-high lines, 200, 400 and 600 are counted
            // and 800 stops the loop, giving 3 and then 2.
            var linesHeight = 0f;
            var visibleLinesCount = 0;
            for (var lineIndex = this.scrollLineIndex; lineIndex < this._scoreLineSnapshot.Length; lineIndex++)
            {
                linesHeight += this._scoreLineSnapshot[lineIndex].Height;
                if (linesHeight >= this._canvasViewPortHeight)
                {
                    break;
                }

                visibleLinesCount++;
            }

            visibleLinesCount--;

            // When the view is wider than tall the step is visibleLinesCount, otherwise one fewer,
            // and never less than 1; the 2 above gives 2 and 1.
            var scrollStep = MathF.Max(1f, base.Height < base.Width ? visibleLinesCount : visibleLinesCount - 1);
            // Only lines reached since the last call are checked. scrollLineIndex changes inside ScrollToLine,
            // so later lines are measured from the new scroll line.
            for (var lineIndex = this.lastCurrentLineIndex + 1; lineIndex <= currentLineIndex; lineIndex++)
            {
                if (this.scrollLineIndex == lineIndex)
                {
                    continue;
                }

                if ((lineIndex - this.scrollLineIndex) % scrollStep != 0f)
                {
                    continue;
                }

                this.ScrollToLine(lineIndex);
            }

            // Stored even when the note moved back to an earlier line; the loop above then does
            // not run, and later forward moves are checked from here.
            this.lastCurrentLineIndex = currentLineIndex;
        }

        private void ScrollToLine(int lineIndex)
        {
            this.scrollLineIndex = lineIndex;

            var firstLinesPreviousMeasureCount = this._scoreLineSnapshot.Take(lineIndex).Sum(l => l.Height);
            this.AnimateScrollTo(firstLinesPreviousMeasureCount, 2500);
        }

        private void AnimateScrollTo(float targetOffset, int durationMilliseconds)
        {
            // Integer division: at 60 frames per second each frame waits 16 ms, and a 2500 ms
            // scroll takes 156 steps.
            var frameDelay = 1000 / CanvasScoreSheet.FramesPerSecond;

            // Cancelling and disposing the previous source stops any running scroll, so only the
            // newest animation moves scrollOffset.
            this.cancelAnim?.Cancel();

            this.cancelAnim.QuietDispose();

            // The loop and the callbacks check this local copy, so the token an animation checks
            // is its own, even after a later call replaces the field.
            var cancelAnim = this.cancelAnim = new CancellationTokenSource();
            var startOffset = this.scrollOffset;
            var offsetChange = targetOffset - startOffset;
            var steps = durationMilliseconds / frameDelay;
            Task.Run(async () =>
                     {
                         for (var currentJumpStep = 0;
                              currentJumpStep < steps;
                              currentJumpStep++)
                         {
                             // Each step's offset is computed off the main thread from the values
                             // captured at the start; only the assignment and the redraw are
                             // posted to the main thread.
                             var newYOffset = this.EaseInOutExpo(currentJumpStep,
                                                                 startOffset,
                                                                 offsetChange,
                                                                 steps);

                             Device.BeginInvokeOnMainThread(() =>
                                                            {
                                                                if (cancelAnim.IsCancellationRequested)
                                                                {
                                                                    return;
                                                                }

                                                                this.scrollOffset = newYOffset;
                                                                // Leaving the bounds cancels the animation. The
                                                                // crossing frame is still applied and drawn, and the
                                                                // remaining frames are skipped.
                                                                if (this.scrollOffset < this.GetMinimumScrollOffset() || this.GetMaximumScrollOffset() < this.scrollOffset)
                                                                {
                                                                    cancelAnim.Cancel();
                                                                }

                                                                this.InvalidateSurface();
                                                            });

                             await Task.Delay(frameDelay);
                             // Checked after each delay so that a cancelled animation stops
                             // posting frames.
                             if (cancelAnim.IsCancellationRequested)
                             {
                                 return;
                             }
                         }
                     });
        }

        /// <summary>
        /// Exponential ease in and out. Time is rescaled to half-durations, so the first half rises
        /// from about start to start + change/2 and the second half from there to about start +
        /// change. With start 0, change 1000 and duration 156, time 39 gives 500 × 2^-5 ≈ 15.6, and
        /// time 78 gives 500.
        /// </summary>
        private float EaseInOutExpo(float time, float start, float change, float duration)
        {
            time /= duration / 2;
            if (time < 1)
                return change / 2 * MathF.Pow(2, 10 * (time - 1)) + start;
            time--;
            return change / 2 * (-MathF.Pow(2, -10 * time) + 2) + start;
        }
    }
}
