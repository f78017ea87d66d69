/*
 * Pairs feedback-processing results with a listen-mode flag in one command parameter.
 */
using Welrito.LiveFeedback.Lib;

namespace Welrito.Mobile.CanvasComponents
{
    public class OnScoreSheetStoppedCommandParameter 
    {
        public FeedbackProcessingDoneEventArgs FeedbackProcessingDoneEventArgs { get; set; }
        public bool IsListenMode { get; set; }
    }
}
