using System;
using Welrito.Common;
using Welrito.ScoresParser.Lib.Domain;

namespace Welrito.LiveFeedback.Lib
{
    /// <summary>
    /// Provides helper methods for a <see cref="LiveFeedback"/> instance.
    /// </summary>
    public static class FeedbackProcessorUtil
    {
        /// <summary>
        /// Returns a key that can be use to store the calibrated time
        /// delay within the user configuration settings.
        /// </summary>
        /// <param name="sessionInfo">The current <see cref="WelritoSessionInfo"/>.</param>
        /// <returns>A formatted storage key.</returns>
        public static String GetCalibrationStorageKey(WelritoSessionInfo sessionInfo)
        {
            // The key depends on MinDetectFrequency, so each minimum detection frequency keeps its
            // own calibrated delay. For a MinDetectFrequency of 80 this builds
            // "CalibrationDelayInMilliseconds-80". Changing the format orphans stored values.
            return  FeedbackProcessorConstants.CalibrationDelayValueKey + "-" + sessionInfo.MinDetectFrequency;
        }



    }
}
