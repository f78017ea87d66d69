using Welrito.Common;

namespace Welrito.LiveFeedback.Lib
{
    /// <summary>
    /// Developer switches of the feedback processors. All are off in the app: no feedback log is
    /// printed or mailed.
    /// </summary>
    public class DevConstants : IDevConstants
    {
        public static DevConstants Instance { get; } = new DevConstants();

        public string DevServiceBase => null;

        public string DevStorageBase => null;

        public bool PrintFeedbackLogToConsole => false;

        /// <summary>
        /// Whether a feedback processor mails its debug log to <see cref="LogMailAddress"/> when
        /// it stops.
        /// </summary>
        public bool SendLogMail => false;

        public string LogMailAddress => null;
    }
}
