/*
 * Bridges NLog to an Application Insights TelemetryClient. InitializeTarget builds the client
 * once, using the device and app values given to the constructor. Write renders each event through
 * the target's layout and sends it. The user id is the only tag that changes later: SetUserId
 * stores it, and each Write copies it onto the client's context, so entries written before that
 * call carry no user.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using NLog;
using NLog.Common;
using NLog.Targets;

namespace Welrito.Mobile.Logging
{
    /// <summary>
    /// NLog target that sends each entry to Application Insights as a trace (with the exception,
    /// if any), tagged with the device and, once known, the user. Without an instrumentation key
    /// nothing is sent.
    /// </summary>
    [Target("TaltatraApplicationInsights")]
    public class TaltatraApplicationInsightsTarget : TargetWithLayout
    {
        private readonly string _deviceId;
        private readonly string _deviceModel;
        private readonly string _deviceInterface;
        private readonly string _deviceManufacturer;
        private readonly string _deviceVersionString;
        private readonly string _appVersion;
        /// <summary>
        /// Stays null when no instrumentation key was set at initialization; Write and flushing
        /// then do nothing.
        /// </summary>
        private TelemetryClient _telemetryClient;
        private string _userId;

        public string InstrumentationKey { get; set; }

        public TaltatraApplicationInsightsTarget(string deviceId, string deviceModel, string deviceInterface, string deviceManufacturer,
                                                 string deviceVersionString, string appVersion)
        {
            _deviceId = deviceId;
            _deviceModel = deviceModel;
            _deviceInterface = deviceInterface;
            _deviceManufacturer = deviceManufacturer;
            _deviceVersionString = deviceVersionString;
            _appVersion = appVersion;
        }

        /// <summary>
        /// Null clears the id, so later entries go out without a user.
        /// </summary>
        public void SetUserId(Guid? userId)
        {
            _userId = userId?.ToString();
        }

        protected override void InitializeTarget()
        {
            base.InitializeTarget();
            if (!string.IsNullOrWhiteSpace(InstrumentationKey))
            {
                var configuration = new TelemetryConfiguration { ConnectionString = $"InstrumentationKey={InstrumentationKey}" };
                _telemetryClient = new TelemetryClient(configuration);
                _telemetryClient.Context.Device.Id = _deviceId;
                _telemetryClient.Context.Device.Model = _deviceModel;
                _telemetryClient.Context.Device.Type = _deviceInterface;
                _telemetryClient.Context.Device.OemName = _deviceManufacturer;
                _telemetryClient.Context.Device.OperatingSystem = _deviceVersionString;
                _telemetryClient.Context.Component.Version = _appVersion;
            }
        }

        protected override void Write(LogEventInfo logEvent)
        {
            if (_telemetryClient == null)
            {
                return;
            }

            var message = RenderLogEvent(Layout, logEvent);
            // Fatal and Error map to Error, Warn maps to Warning, and Info, Debug and Trace map to
            // Information.
            var severity = logEvent.Level >= LogLevel.Error ? SeverityLevel.Error
                         : logEvent.Level >= LogLevel.Warn ? SeverityLevel.Warning
                         : SeverityLevel.Information;
            // Set on the shared context before every entry, so a user id changed between writes
            // takes effect at once.
            _telemetryClient.Context.User.Id = _userId;
            if (logEvent.Exception != null)
            {
                // The exception telemetry's message is replaced by the rendered layout, and it
                // gets the same severity a trace would.
                _telemetryClient.TrackException(new ExceptionTelemetry(logEvent.Exception) { Message = message, SeverityLevel = severity });
            }
            else
            {
                _telemetryClient.TrackTrace(message, severity);
            }
        }

        protected override void FlushAsync(AsyncContinuation asyncContinuation)
        {
            _telemetryClient?.Flush();
            // The continuation is called with no error even when there is no client, so NLog never
            // waits on this target.
            asyncContinuation(null);
        }
    }
}
