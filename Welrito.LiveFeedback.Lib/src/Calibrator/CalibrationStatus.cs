/*
 * Outcome of a calibration run: succeeded or failed.
 */
namespace Welrito.LiveFeedback.Lib.Calibrator
{
    public enum CalibrationStatus
    {
        Successful,
        Failed
    }
}
