using NLog;
using NLog.Filters;

namespace Welrito.ThrottledNLog
{
    /// <summary>
    /// A filter that throttles logs based on what <see cref="ThrottledLogManager.IsThrottled"/> returns.
    /// </summary>
    /// <seealso cref="WhenRepeatedFilter" />
    public class ThrottledLoggingFilter : WhenRepeatedFilter
    {
        protected override FilterResult Check(LogEventInfo logEvent)
        {
            // A null event or a logger name that was never marked falls through, so only loggers
            // made by GetThrottledLogger are ever deduplicated.
            if (ThrottledLogManager.IsThrottled(logEvent?.LoggerName))
            {
                return base.Check(logEvent);
            }
            // Neutral leaves the decision to any later filters rather than forcing the event to be
            // logged.
            return FilterResult.Neutral;
        }
    }
}
