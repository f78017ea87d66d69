/*
 * Bundles an exception, log text and an error message into one command parameter.
 */
using System;

namespace Welrito.Mobile.CanvasComponents
{
    public class OnScoreSheetErrorOccuredCommandParameter
    {
        public Exception Exception { get; set; }
        public string LogText { get; set; }
        public string ErrorMessage { get; set; }
    }
}
