/*
 * Connects the app to Sentry. The instance methods record tracked events as breadcrumbs and set
 * the scope user, while the static methods prepare the MAUI and NLog Sentry options. Both
 * configure methods apply the shared settings through ConfigureSentryOptions first and then add
 * their own. Release, environment and the app tag come from App.Settings, with fixed marker
 * strings when the settings are null.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using NLog;
using Sentry;
using Sentry.Maui;
using Sentry.NLog;
using TimeSpan = System.TimeSpan;

namespace Welrito.Mobile.SentryFacade;

public class ProductionSentryFacade : ISentryFacade
{
    public void TrackEvent(string eventName, IDictionary<string, string> properties,
        SentryEventLevel sentryEventLevel = SentryEventLevel.Info)
    {
        // Events become breadcrumbs, not captured events, so they reach Sentry only attached to a
        // later report.
        SentrySdk.AddBreadcrumb(
            eventName,
            category: null,
            type: null,
            data: properties,
            level: ConvertSentryEventLevel(sentryEventLevel)
        );
    }

    public void SetUser(string userId, string userIdentifier, string email)
    {
        // Each call replaces the whole scope user, so any user fields not passed here are cleared.
        SentrySdk.ConfigureScope(scope =>
        {
            scope.User = new SentryUser
            {
                Id = userId,
                Username = userIdentifier,
                Email = email
            };
        });
    }

    public static void ConfigureSentryMauiOptions(SentryMauiOptions sentryMauiOptions)
    {
        ConfigureSentryOptions(sentryMauiOptions);

        sentryMauiOptions.IncludeTitleInBreadcrumbs = true;
        sentryMauiOptions.IncludeBackgroundingStateInBreadcrumbs = true;
        sentryMauiOptions.IncludeTextInBreadcrumbs = true;
        sentryMauiOptions.AttachScreenshot = true;
    }

    public static void ConfigureSentryNLogOptions(SentryNLogOptions sentryNLogOptions)
    {
        ConfigureSentryOptions(sentryNLogOptions);

        // ${logger} is an NLog layout, so each event is tagged with the name of its logger.
        sentryNLogOptions.AddTag("logger", "${logger}");
    }

    private static void ConfigureSentryOptions(SentryOptions sentryOptions)
    {
        sentryOptions.Dsn =
            "https://<SENTRY_PUBLIC_KEY>@<SENTRY_HOST>/<SENTRY_PROJECT_ID>";

        // A rate of 1.0 samples every transaction.
        sentryOptions.TracesSampleRate = 1.0;

        sentryOptions.IsGlobalModeEnabled = true;
        sentryOptions.StackTraceMode = StackTraceMode.Enhanced;
        sentryOptions.AttachStacktrace = true;

        sentryOptions.AutoSessionTracking = true;
        // An app that stays in the background for longer than 30 seconds starts a new session when
        // it returns.
        sentryOptions.AutoSessionTrackingInterval = TimeSpan.FromSeconds(30);
        sentryOptions.SendDefaultPii = true;
        sentryOptions.IsEnvironmentUser = true;
        sentryOptions.SendClientReports = true;

        // Flushing waits at most 2 seconds for queued events.
        sentryOptions.FlushTimeout = TimeSpan.FromSeconds(2);

        var appSettings = App.Settings;
        var appName = appSettings?.AppStoreInstanceAppName ?? "<APPNAMEMISSING>";
        sentryOptions.Release = appSettings?.AppVersion ?? "<APPVERSIONMISSING>";
        sentryOptions.Environment = appSettings?.EnvironmentName ?? "<ENVIRONMENTMISSING>";

        sentryOptions.DefaultTags["app"] = appName;
        sentryOptions.DefaultTags["version"] = VersionStringWithBuildNumber.Value;
        sentryOptions.DefaultTags["platform"] = DeviceInfo.Platform.ToString().ToLowerInvariant();

        // Suppressed exceptions are not silently lost, because the filter reports each one as a
        // breadcrumb.
        sentryOptions.AddExceptionFilter(new TaltatraSentryExceptionFilter(
            suppressionCallback: (message, data) => SentrySdk.AddBreadcrumb(message, data: data)
        ));
    }

    private static BreadcrumbLevel ConvertSentryEventLevel(SentryEventLevel sentryEventLevel)
    {
        switch (sentryEventLevel)
        {
            case SentryEventLevel.Debug:
                return BreadcrumbLevel.Debug;
            case SentryEventLevel.Info:
                return BreadcrumbLevel.Info;
            case SentryEventLevel.Warning:
                return BreadcrumbLevel.Warning;
            case SentryEventLevel.Error:
                return BreadcrumbLevel.Error;
            case SentryEventLevel.Critical:
                return BreadcrumbLevel.Critical;
            default:
                // An unknown level is reported to Sentry as an exception and mapped to Critical,
                // so the breadcrumb is still recorded.
                SentrySdk.CaptureException(new ArgumentOutOfRangeException(nameof(sentryEventLevel), sentryEventLevel, null));
                return BreadcrumbLevel.Critical;
        }
    }

    /// <summary>
    /// On Android this joins version and build, so 2.3 and 45 give "2.3.45"; other platforms use
    /// the build string alone. Lazy computes the value once, on first access.
    /// </summary>
    public static readonly Lazy<string> VersionStringWithBuildNumber = new(() =>
        DeviceInfo.Platform == DevicePlatform.Android
            ? AppInfo.VersionString + "." + AppInfo.BuildString
            : AppInfo.BuildString);
}
