namespace Welrito.Mobile.CalibrationValueManagement
{
    /// <summary>
    /// Maintains calibration values. They are specific per session and required for feedback calibration to take place
    /// </summary>
    public interface ICalibrationValueStorage
    {
        /// <summary>
        /// Provides the calibrated value for the supplied <see cref="Welrito.LiveFeedback.Lib.WelritoSessionInfo"/>
        /// </summary>
        double? GetCalibrationValue(Welrito.LiveFeedback.Lib.WelritoSessionInfo welritoSessionInfo);

        /// <summary>
        /// Sets calibration values for a specifc <see cref="Welrito.LiveFeedback.Lib.WelritoSessionInfo"/>
        /// </summary>
        void SetCalibrationValue(Welrito.LiveFeedback.Lib.WelritoSessionInfo welritoSessionInfo, double calibrationValue);

        /// <summary>
        /// Resets all caches calibration values
        /// </summary>
        void ClearStorage();
    }
}
