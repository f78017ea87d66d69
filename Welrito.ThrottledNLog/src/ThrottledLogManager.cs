using NLog;
using NLog.Filters;
using System;
using System.Collections.Generic;

namespace Welrito.ThrottledNLog
{
    /// <summary>
    /// Factory methods 
    /// </summary>
    public static class ThrottledLogManager
    {
        /// <summary>
        /// Keeps track of which loggers should be throttled (logged with <see cref="GetThrottledLogger(Type)"/>
        /// </summary>
        private static readonly HashSet<string> LoggersToThrottle = new HashSet<string>();

        /// <summary>
        /// Guards every read and write of <see cref="LoggersToThrottle"/>.
        /// </summary>
        private static readonly object LoggersToThrottleLock = new object();

        /// <summary>
        /// Check if the current logger name should be throttled.
        /// </summary>
        /// <param name="loggerName">Name of the logger.</param>
        /// <remarks>
        /// Only used when <see cref="ThrottledLoggingFilter"/> is used.
        /// </remarks>
        public static bool IsThrottled(string loggerName)
        {
            // A plain HashSet is read here while MakeThrottled may add to it from another thread,
            // so reads and writes share one lock.
            lock (LoggersToThrottleLock)
            {
                return LoggersToThrottle.Contains(loggerName);
            }
        }

        /// <summary>
        /// Gets the <see cref="Logger"/> that throttles.
        /// </summary>
        /// <param name="currentClass">The current class.</param>
        public static Logger GetThrottledLogger(Type currentClass)
        {
            // The prefix gives the throttled logger a name apart from the class's normal logger,
            // so the class's ordinary logging is left unthrottled.
            return MakeThrottled(LogManager.GetLogger($"Throttled-{currentClass.FullName}"));
        }

        /// <summary>
        /// Makes a logger throttled.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <returns>The same logger, with the throttle attributes.</returns>
        private static Logger MakeThrottled(Logger logger)
        {
            if (logger is null)
            {
                return null;
            }

            // Adding a name twice is harmless because the set ignores duplicates.
            lock (LoggersToThrottleLock)
            {
                LoggersToThrottle.Add(logger.Name);
            }
            return logger;
        }

        /// <summary>
        /// Creates a <see cref="ThrottledLoggingFilter"/>.
        /// </summary>
        /// <param name="logThrottlingTimeoutInSeconds"> the amount of time in seconds that must pass before the localized counter is reset to 0 and the the incoming log event is written to the sink </param>
        /// <param name="logThrottlingDistinctionLayout">A layout that decides which logs are considered the "same"</param>
        public static ThrottledLoggingFilter CreateThrottledLoggingFilter(
            int logThrottlingTimeoutInSeconds = 10, 
            string logThrottlingDistinctionLayout = "${logger}|${level}|${message}"
        )
        {
            // Ignore drops repeats within the window; the append format adds the repeat count,
            // e.g. "|got 5 times", to the next written entry.
            return new ThrottledLoggingFilter
            {
                Layout = logThrottlingDistinctionLayout,
                TimeoutSeconds = logThrottlingTimeoutInSeconds,
                Action = FilterResult.Ignore,
                FilterCountMessageAppendFormat = "|got {0} times"
            };
        }
    }
}
