/*
 * Sends NLog events of level Error and above to App Center Crashes as tracked errors, attaching
 * the message (cut to 125 characters) and the level name as properties. When an event has no
 * exception, a MessageOnlyException built from the message is reported in its place, so the event
 * still produces an error report.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using NLog;
using NLog.Targets;
using Welrito.Common;

namespace Welrito.Mobile.Logging
{
    public class AppCenterCrashesLogTarget : TargetWithLayout
    {
        private const int MaxAppCenterPropertyValueLength = 125;
        private const string Ellipsis = "...";

        protected override void Write(LogEventInfo logEvent)
        {
            // Warn, Info, Debug and Trace events are dropped here.
            if (logEvent.Level < LogLevel.Error)
            {
                return;
            }

            string message;
            if (logEvent.Message != null)
            {
                message = logEvent.FormattedMessage;
                if (message.Length > MaxAppCenterPropertyValueLength)
                {
                    // Keeps the result at exactly 125 characters: a 200-character message becomes
                    // its first 122 characters plus "...".
                    message = message.Substring(0, MaxAppCenterPropertyValueLength - Ellipsis.Length) + Ellipsis;
                }
            }
            else
            {
                message = "nomessage";
            }

            var exception = logEvent.Exception ?? new MessageOnlyException(message);

            Crashes.TrackError(exception,
                new Dictionary<string, string>
                {
                    { "message", message },
                    { "loglevel", logEvent.Level.ToString() },
                });
        }
    }
}
