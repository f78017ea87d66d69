/*
 * Builds NLog's configuration in the background at app start and sends all log output to an
 * Application Insights target tagged with device details, version and user id. StartConfiguration
 * launches the setup and keeps its task, which WaitForConfigurationEndAsync awaits. Setup resolves
 * the device id, builds the target and a throttled rule, installs the exception-tolerant time
 * source and applies the configuration. AssignUserIdToApplicationInsightsLogger later rebuilds the
 * layout around the one captured at setup.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using NLog;
using NLog.Config;
using NLog.Filters;
using NLog.Layouts;
using NLog.Targets;
using NLog.Time;
using Welrito.Common;
using Welrito.ThrottledNLog;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using LogLevel = NLog.LogLevel;
using Logger = NLog.Logger;
using TimeSource = NLog.Time.TimeSource;
using Layout = NLog.Layouts.Layout;

namespace Welrito.Mobile.Logging
{
    public static class MobileLoggingConfiguration
    {
        private const string DebugConsoleLoggerName = "debugConsole";

        private static readonly LogLevel DefaultLogLevel = LogLevel.Info;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The target's layout as constructed; it is kept so that every rebuilt layout wraps this
        /// one rather than an already prefixed layout.
        /// </summary>
        private static Layout? _defaultApplicationInsightsLayout = null;
        /// <summary>
        /// Set by StartConfiguration and awaited by WaitForConfigurationEndAsync; null means setup
        /// was never started.
        /// </summary>
        private static Task? _loggingConfigurationTask;

        private static readonly Lazy<string> VersionStringWithBuildNumber =
            new Lazy<string>(() => Device.RuntimePlatform == Device.Android
                ? AppInfo.VersionString + "." + AppInfo.BuildString
                : AppInfo.BuildString);

        private static async Task ConfigureAsync(Func<Task<Guid?>> asyncDeviceIdProvider)
        {
            Guid deviceId;
            try
            {
                // A null id or any exception from the provider falls back to Guid.Empty, so
                // logging is still configured without a device id.
                deviceId = await asyncDeviceIdProvider() ?? Guid.Empty;
            }
            catch (Exception)
            {
                deviceId = Guid.Empty;
            }

            await Task.Run(() =>
            {
                var config = new LoggingConfiguration();

                AddApplicationInsightsLogger(config, deviceId);

                // Routes every NLog timestamp through the time source that falls back to UTC.
                TimeSource.Current = new FastLocalExceptionHandlingTimeSource();
                LogManager.Configuration = config;
                // Re-applies the rules to loggers created earlier, such as the static Logger field
                // here, so they do not keep the previous configuration.
                LogManager.ReconfigExistingLoggers();
            });
        }

        private static void AddApplicationInsightsLogger(LoggingConfiguration config, Guid deviceId)
        {
            var deviceModel = DeviceInfo.Model ?? "<nomodel>";
            var deviceInterface = $"{DeviceInfo.Platform} {DeviceInfo.Idiom}";
            var deviceManufacturer = DeviceInfo.Manufacturer ?? "<nomanufacturer>";
            var deviceVersionString = DeviceInfo.VersionString ?? "<noversionstring>";
            var versionString = App.Settings.AppVersion ?? "<noversion>";
            var instrumentationKey = App.Settings.ApplicationInsightsToken;

            var target = new TaltatraApplicationInsightsTarget(
                deviceId.ToString(),
                deviceModel,
                deviceInterface,
                deviceManufacturer,
                deviceVersionString,
                versionString)
            {
                InstrumentationKey = instrumentationKey,
                Name = App.Settings.AppStoreInstanceAppName + "-applicationinsights-target"
            };

            // Must run before the next line: GetAppInsightsLayout reads this field and uses
            // target.Layout only while the field is null.
            _defaultApplicationInsightsLayout = target.Layout;
            // No user may be signed in yet; in that case the user part of the layout is built from
            // "nouser".
            target.Layout = GetAppInsightsLayout(target, App.User?.Id);

            // Sends Info and higher from every logger to the target; entries that the filters
            // leave Neutral are logged.
            var rule = new LoggingRule("*", DefaultLogLevel, target)
            {
                FilterDefaultAction = FilterResult.Neutral
            };
            // The throttle groups entries by logger, level and message text.
            rule.Filters.Add(ThrottledLogManager.CreateThrottledLoggingFilter(10,
                "${logger}|${level}|${message}"));
            config.AddRule(rule);
        }

        /// <summary>
        /// Sets the user id on the single Application Insights target, rebuilds its layout with
        /// that id and re-applies loggers. Any exception, such as Single finding no target or
        /// several targets of that type, is logged instead of thrown.
        /// </summary>
        public static void AssignUserIdToApplicationInsightsLogger(Guid? userId)
        {
            try
            {
                var target = GetConfiguredTarget<TaltatraApplicationInsightsTarget>();

                target.SetUserId(userId);

                target.Layout = GetAppInsightsLayout(target, userId);

                LogManager.ReconfigExistingLoggers();
            }
            catch (Exception e)
            {
                Logger.Error(e, $"error during AssignUserIdToApplicationInsightsLogger");
            }
        }

        private static T? GetConfiguredTarget<T>() where T : Target
        {
            // Matches the exact runtime type, so subclasses are not found; Single throws when
            // there is no match or more than one.
            return LogManager.Configuration.AllTargets.Single(t => t.GetType() == typeof(T)) as T;
        }

        private static void AddDebugConsoleLogger(LoggingConfiguration config)
        {
            var version = GetVersionString();
            var userId = App.User?.Id;
            var consoleTarget = new ConsoleTarget(DebugConsoleLoggerName)
            {
                Layout = GetConsoleLoggerLayout(version, userId)
            };

            var rule = new LoggingRule("*", LogLevel.Debug, consoleTarget)
            {
                FilterDefaultAction = FilterResult.Neutral
            };

            rule.Filters.Add(ThrottledLogManager.CreateThrottledLoggingFilter(10,
                "${logger}|${level}|${message}"));
            config.AddRule(rule);
        }

        private static string GetAppInsightsLayout(TaltatraApplicationInsightsTarget target, Guid? userId)
        {
            // Doubled braces come out of string.Format as single ones, leaving
            // ${level:uppercase=true} and ${logger} for NLog to render; the last slot puts the
            // original layout at the end.
            return string.Format(
                "{0}|v:{1}|${{level:uppercase=true}}|${{logger}}|${2}|{3}",
                App.Settings.AppStoreInstanceAppName,
                GetVersionString(),
                userId?.ToString() ?? "nouser",
                _defaultApplicationInsightsLayout ?? target.Layout);
        }

        private static string GetConsoleLoggerLayout(string version, Guid? userId)
        {
            return
                "[v:" +
                version +
                "] [${longdate}] [${uppercase:${level}}] [${logger:shortName=true}] [" +
                (userId?.ToString() ?? "nouser") +
                "] ${message} ${exception:format=tostring}";
        }

        public static void StartConfiguration(Func<Task<Guid?>> asyncDeviceIdProvider)
        {
            // Starts setup without awaiting it; its exceptions surface only when the stored task
            // is awaited.
            _loggingConfigurationTask = ConfigureAsync(asyncDeviceIdProvider);
        }

        public static async Task<bool> WaitForConfigurationEndAsync()
        {
            // Returns false when setup was never started and true once it has finished; a failed
            // setup rethrows here.
            if (_loggingConfigurationTask != null)
            {
                await _loggingConfigurationTask.ConfigureAwait(false);
                return true;
            }

            return false;
        }

        private static string GetVersionString()
        {
            return VersionStringWithBuildNumber.Value;
        }
    }

    public class IllegalLogLevelException : MessageOnlyException
    {
        public IllegalLogLevelException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
