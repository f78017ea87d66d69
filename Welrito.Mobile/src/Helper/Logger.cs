/*
 * Static logging shim marked obsolete: TrackEvent with only a message writes an NLog info entry,
 * and with an exception it writes an NLog error and also reports the exception to App Center
 * Crashes.
 */
using System;
using Microsoft.AppCenter.Crashes;
using NLog;
using System.Net.Http;

namespace Welrito.Mobile.Helper
{
    [Obsolete("CustomLogger")]
    public static class Logger
    {
        private const string ExceptionPrefix = "[Exception]";
        private const string LogPrefix = "[Log]";

        private static readonly NLog.Logger TheLogger = LogManager.GetCurrentClassLogger();

        public static void TrackEvent(string customMessage)
        {
            TheLogger.Info(customMessage);
        }

        public static void TrackEvent(string customMessage, Exception ex)
        {
            TheLogger.Error(ex, customMessage);

            Crashes.TrackError(ex);

        }

    }
}
