// Stand-in for Microsoft.AppCenter.Crashes (not served): tracked errors and, once Crashes is started,
// unhandled exceptions (with the attachments GetErrorAttachments gives) are written to the log only.
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace Microsoft.AppCenter.Crashes
{
    public delegate IEnumerable<ErrorAttachmentLog> GetErrorAttachmentsCallback(ErrorReport report);

    public static class Crashes
    {
        private static readonly Logger Logger = LogManager.GetLogger("Microsoft.AppCenter.Crashes");

        // The app may route its own error log into TrackError; this keeps that from looping.
        [ThreadStatic]
        private static bool _tracking;

        private static bool _started;

        public static GetErrorAttachmentsCallback GetErrorAttachments { get; set; }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
            if (_tracking)
            {
                return;
            }

            _tracking = true;
            try
            {
                Logger.Error(exception, "AppCenter error {0}{1}",
                    properties == null ? "" : string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)),
                    string.Concat((attachments ?? Array.Empty<ErrorAttachmentLog>()).Select(a => " [" + a.FileName + ": " + a.Text + "]")));
            }
            finally
            {
                _tracking = false;
            }
        }

        /// <summary>Called by AppCenter.Start when Crashes is among the services.</summary>
        internal static void OnStart()
        {
            if (_started)
            {
                return;
            }

            _started = true;
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                var exception = e.ExceptionObject as Exception ?? new Exception(e.ExceptionObject?.ToString());
                IEnumerable<ErrorAttachmentLog> attachments = null;
                try
                {
                    attachments = GetErrorAttachments?.Invoke(new ErrorReport());
                }
                catch (Exception callbackError)
                {
                    Logger.Error(callbackError, "GetErrorAttachments failed");
                }

                TrackError(exception, new Dictionary<string, string> { { "crash", "unhandled" } }, attachments?.ToArray());
            };
        }
    }

    /// <summary>The crash a GetErrorAttachments callback is asked about.</summary>
    public class ErrorReport
    {
        internal ErrorReport()
        {
        }
    }

    public class ErrorAttachmentLog
    {
        private ErrorAttachmentLog(string text, string fileName)
        {
            Text = text;
            FileName = fileName;
        }

        internal string Text { get; }

        internal string FileName { get; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName) => new ErrorAttachmentLog(text, fileName);
    }
}

namespace Microsoft.AppCenter.Push
{
    /// <summary>Stand-in for the push payload type; only named as a parameter type by the app.</summary>
    public class PushNotificationReceivedEventArgs : EventArgs
    {
    }
}
