/*
 * Event callbacks for the score sheet, turning bindable-property changes, scroll animation steps,
 * feedback results and note-picker events into updates on the canvas. Playback starts or stops
 * whenever the playing flag changes to a bool. Scroll animation is driven step by step and stops
 * when the shared cancelAnim source is cancelled. The note-picker callbacks all act on the entry
 * at currentEntryIndex in _entries, cast to CanvasNote, and on the optional position indicator
 * drawer.
 */
using System;
using System.Threading.Tasks;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Helper;
using Welrito.LiveFeedback.Lib.NotePicker;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.Common;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Note = MusicXml.Lib.Domain.Note;

namespace Welrito.Mobile.CanvasComponents
{
    /// <summary>
    /// This canvas is used to display a piece of music notes. It also supports to show the notes per instrument or
    /// sort them per line.
    /// </summary>
    public partial class CanvasScoreSheet : ContentView, IDisposable, IHasSkia
    {
        /// <summary>
        /// Starts or stops playing when the playing flag changes.
        /// </summary>
        private static async void OnIsPlayingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Values that are not a bool, including null, are ignored, so neither start nor stop
            // runs.
            if (newValue is bool isPlaying)
            {
                CanvasScoreSheet sheet = (CanvasScoreSheet) bindable;

                if (isPlaying)
                {
                    // Each change builds a new WelritoSessionInfo from the current SessionInfo at
                    // the time of the change.
                    await sheet.StartPlayingAsync(new WelritoSessionInfo(sheet.SessionInfo));
                }
                else
                {
                    await sheet.StopPlayingAsync(new WelritoSessionInfo(sheet.SessionInfo));
                }
            }
        }

        /// <summary>
        /// Passes a touch event to an element.
        /// </summary>
        private static bool HandleTouch(ITouchAware element, object sender, SKTouchEventArgs args)
        {
            return element.HandleEvent(sender, args);
        }

        /// <summary>
        /// Applies the animation values step by step, waiting the given delay between the steps.
        /// </summary>
        private async Task AnimateAsync(int delay, float start, float end, int steps)
        {
            // The first step is applied at once and every later step waits first; with steps 3 and
            // delay 16 there are two waits, about 32 ms in total.
            bool isFirstStep = true;

            for (int step = 0; step < steps; step++)
            {
                // Cancellation is checked before each step; a null cancelAnim counts as never
                // cancelled. With steps of zero or less, nothing is applied.
                if (cancelAnim?.IsCancellationRequested ?? false)
                {
                    return;
                }

                if (isFirstStep)
                {
                    isFirstStep = false;
                }
                else
                {
                    try
                    {
                        // Without cancelAnim the default token is used and the delay cannot be
                        // cancelled; a cancel during the wait ends the loop before that step's
                        // offset is applied.
                        await Task.Delay(delay, cancelAnim?.Token ?? default);
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }
                }

                // step runs from 0 to steps minus 1, so the easing is never called with step equal
                // to steps.
                UpdateScrollOffsetAwayFromTouchGestures(EaseInOutExpo(step, start, end, steps));
            }
        }

        /// <summary>
        /// Maps a note to its midi number. Rests are mapped to 0.
        /// </summary>
        private static int MapNoteToMidiNumberOrZero(Note note, WelritoSessionInfo sessionInfo)
        {
            // For rests, Pitch is never read and 0 is returned.
            if (!note.IsRest)
            {
                return MidiUtil.MapScoreNoteToMidiNumber(note.Pitch.Octave, note.Pitch.Step, note.Pitch.Alter,
                    sessionInfo.InstrumentTransposition);
            }

            return 0;
        }

        /// <summary>
        /// Reacts when the feedback processing is done.
        /// </summary>
        private async void OnFeedbackProcessingDone(FeedbackProcessingDoneEventArgs args)
        {
            // The feedback is only handled after any running score timer task has finished.
            if (scoreTimerTask != null)
            {
                await scoreTimerTask;
            }

            if (args.ResultValid)
            {
                // The result is stored before playing is switched off.
                this.feedbackProcessingDoneEventArgs = args;
                IsPlaying = false;
            }
            else
            {
                // An invalid result is reported through the drawing-error path together with its
                // processing exception.
                HandleDrawingException(args.ProcessingException, "Error while evaluating rhythm game feedback.",
                    SKResources.Texts.CanvasScoreSheetCalculateFeedbackFailed);
            }
        }

        /// <summary>
        /// Maps a note to its midi number.
        /// </summary>
        private static int MapNoteToMidiNumber(Note note, WelritoSessionInfo sessionInfo)
        {
            // Unlike MapNoteToMidiNumberOrZero, rests are not checked and Pitch is read directly.
            return MidiUtil.MapScoreNoteToMidiNumber(note.Pitch.Octave, note.Pitch.Step, note.Pitch.Alter,
                sessionInfo.InstrumentTransposition);
        }

        private void OnNoteHint(int? hint, int value)
        {
            // With no indicator drawer, the hint is dropped.
            canvasPositionIndicatorDrawer?.UpdateNoteHint(hint, value);
        }

        private void OnNotePickerProgress(float progress, bool success)
        {
            canvasPositionIndicatorDrawer?.UpdateNoteProgress(progress);

            // The current entry must be a CanvasNote, or the cast throws.
            CanvasNote note = (CanvasNote) _entries[currentEntryIndex];
            // Only one colour holds the progress and the other is cleared; success true with
            // progress 0.4 gives green 0.4 and red null.
            note.GreenNotePickerProgress = success ? progress : (float?) null;
            note.RedNotePickerProgress = success ? (float?) null : progress;

            if (success)
            {
                note.HideNotePickerFailureLabel();
            }
        }

        private void OnNotePickerFailed(NoteFailDirection direction)
        {
            CanvasNote note = (CanvasNote) _entries[currentEntryIndex];
            // The failure animation is not awaited, so it runs while the label is shown.
            note.AnimateFailureAsync();

            // Any direction other than TooHigh shows the too-low label.
            if (direction == NoteFailDirection.TooHigh)
            {
                note.ShowNotePickerFailureLabelTooHigh();
            }
            else
            {
                note.ShowNotePickerFailureLabelTooLow();
            }
        }

        private void OnNotePickerReset()
        {
            // A reset clears both the indicator position and the failure label of the current
            // note.
            canvasPositionIndicatorDrawer?.ResetPosition();
            ((CanvasNote) _entries[currentEntryIndex]).HideNotePickerFailureLabel();
        }

        private void OnNotePickerSuccess()
        {
            ((CanvasNote) _entries[currentEntryIndex]).AnimateSuccessAsync();
        }

        private void OnNotePickerSpotlightShown()
        {
            ((CanvasNote) _entries[currentEntryIndex]).ShowNotePickerSpotlightAsync();
        }

        private void OnNotePickerSpotlightHidden()
        {
            ((CanvasNote) _entries[currentEntryIndex]).HideNotePickerSpotlightAsync();
        }
    }
}
