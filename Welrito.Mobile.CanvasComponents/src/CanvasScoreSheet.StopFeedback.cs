/*
 * Shuts down the score sheet's feedback processors and score timer, and handles the result when
 * feedback calculation finishes. Each stop helper checks its target for null and awaits its
 * shutdown inside a try/catch. On failure it logs the error and adds it to _collectedExceptions
 * instead of throwing, so a caller can run several helpers in a row and inspect the errors
 * afterwards.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Welrito.LiveFeedback.Lib;
using Welrito.Mobile.Common;
namespace Welrito.Mobile.CanvasComponents;
public partial class CanvasScoreSheet : ContentView, IDisposable, IHasSkia
{
    async Task StopRegularFeedback()
    {
        if (regularFeedbackProcessor is not null)
        {
            try
            {
                await regularFeedbackProcessor.StopAsync();
                await regularFeedbackProcessor.DisposeAsync();
            }
            catch (Exception e)
            {
                log.Error(e, "Error while stopping regular feedback processor");
                // Collecting rather than rethrowing keeps one failing processor from skipping the
                // remaining shutdown steps.
                _collectedExceptions.Add(e);
            }
        }
    }
    async Task StopRhythmGameFeedback()
    {
        if (rhythmGameFeedbackProcessor is not null)
        {
            try
            {
                await rhythmGameFeedbackProcessor.StopAsync();
            }
            catch (Exception e)
            {
                log.Error(e, "Error while stopping rhythm game feedback processor");
                _collectedExceptions.Add(e);
            }
        }
    }
    async Task StopNotePickerFeedback()
    {
        if (notePickerFeedbackProcessor is not null)
        {
            try
            {
                await notePickerFeedbackProcessor.StopAsync();
                await notePickerFeedbackProcessor.DisposeAsync();
            }
            catch (Exception e)
            {
                log.Error(e, "Error while stopping note picker feedback processor");
                _collectedExceptions.Add(e);
            }
        }
    }
    async Task StopScoreTimerAndScrolling()
    {
        try
        {
            // Cancelling the animation is synchronous, so scrolling stops before the timer's
            // asynchronous shutdown is awaited.
            if (cancelAnim != null)
                cancelAnim.Cancel();
            if (scoreTimer is not null)
            {
                await scoreTimer.StopAsync();
                await ((IAsyncDisposable)scoreTimer).DisposeAsync();
                // Clearing the field makes a later call skip the timer instead of stopping an
                // already disposed instance.
                scoreTimer = null;
            }
        }
        catch (Exception e)
        {
            log.Error(e, "Error while stopping score timer & scrolling");
            _collectedExceptions.Add(e);
        }
    }
    async void processor_FeedbackCalculationDone(object? sender, FeedbackProcessingDoneEventArgs e)
    {
        // Waiting for the timer task first means the result is applied only after the timer run
        // has ended. Because this handler is async void, an exception from this await does not
        // reach the event raiser.
        if (scoreTimerTask is not null)
            await scoreTimerTask;
        if (e.ResultValid)
        {
            feedbackProcessingDoneEventArgs = e;
            // The arguments are stored before IsPlaying changes, so the result is already
            // available when the playing state switches off.
            IsPlaying = false;
        }
        else
        {
            // An invalid result carries its processing exception, which is passed on together with
            // a log message and a resource text.
            HandleDrawingException(e.ProcessingException, "Error while evaluating pitch record/calculating feedback.", SKResources.Texts.CanvasScoreSheetCalculateFeedbackFailed);
        }
    }
}
