/*
 * Supplies NLog with log timestamps in local time, and falls back to UTC whenever the platform's
 * local-time conversion throws, so a logging call never fails on a time-zone lookup. Each such
 * failure is reported as an App Center Analytics event that carries the exception message and
 * stack trace.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using NLog.Time;

namespace Welrito.Mobile.Logging
{
    public class FastLocalExceptionHandlingTimeSource : CachedTimeSource
    {
        /// <summary>
        /// Converts a system timestamp for NLog; when the conversion fails, the result is in UTC,
        /// so that entry is shifted by the device's offset.
        /// </summary>
        public override DateTime FromSystemTime(DateTime systemTime)
        {
            // prevent calling ToLocalTime, which throws an exception GetUtcOffset
            // https://github.com/dotnet/coreclr/issues/14596
            try
            {
                return systemTime.ToLocalTime();
            }
            catch (Exception e)
            {
                Analytics.TrackEvent(
                    "FromSystemTimeError",
                    new Dictionary<string, string>
                    {
                        { "Message", e.Message },
                        { "Stacktrace", e.StackTrace },
                    });

                return systemTime.ToUniversalTime();
            }
        }

        /// <summary>
        /// The cached base class calls this to refresh its time; the fallback has the same UTC
        /// shift as above.
        /// </summary>
        protected override DateTime FreshTime
        {
            get
            {
                // prevent calling DateTime.Now too frequently, which throws an exception GetUtcOffset
                // https://github.com/dotnet/coreclr/issues/14596
                try
                {
                    return DateTime.Now;
                }
                catch (Exception e)
                {
                    Analytics.TrackEvent(
                        "FreshTimeError",
                        new Dictionary<string, string>
                        {
                            { "Message", e.Message },
                            { "Stacktrace", e.StackTrace },
                        });

                    return DateTime.UtcNow;
                }
            }
        }
    }
}
