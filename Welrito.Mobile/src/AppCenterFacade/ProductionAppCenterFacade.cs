/*
 * Passes each IAppCenterFacade call straight to the static AppCenter, Analytics and Crashes APIs.
 * Configure is the only call that changes state: it installs a crash attachment callback. That
 * callback reads the two injected providers from this instance when a crash report is built.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using NLog;
using Welrito.Mobile.Api;
using Welrito.Mobile.Auth;

namespace Welrito.Mobile.AppCenterFacade;

public partial class ProductionAppCenterFacade : IAppCenterFacade
{
    private readonly ICpuFallbackManager _cpuFallbackManager;
    private readonly IOperatingSystemVersionProvider _operatingSystemVersionProvider;
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public ProductionAppCenterFacade(ICpuFallbackManager cpuFallbackManager, IOperatingSystemVersionProvider operatingSystemVersionProvider)
    {
        _cpuFallbackManager = cpuFallbackManager;
        _operatingSystemVersionProvider = operatingSystemVersionProvider;
    }

    /// <inheritdoc />
    public void Configure(Func<Task<IdentityInfo?>> identityInfoProvider)
    {
        // Crash reports carry the signed-in user and the device (ErrorAttachmentsProvider).
        var attachmentsProvider = new ErrorAttachmentsProvider { identityInfoProvider = identityInfoProvider, facade = this };
        // This is a static, process-wide hook, so calling Configure again replaces the earlier
        // provider.
        Crashes.GetErrorAttachments = attachmentsProvider.GetErrorAttachments;
    }

    /// <inheritdoc />
    public void TrackEvent(string eventName, Dictionary<string, string> properties)
    {
        Analytics.TrackEvent(eventName, properties);
    }

    /// <inheritdoc />
    public Guid? GetInstallId()
    {
        // Result blocks until the SDK's asynchronous lookup completes, which makes this interface
        // method synchronous.
        return AppCenter.GetInstallIdAsync().Result;
    }

    /// <inheritdoc />
    public void TrackError(Exception exception)
    {
        Crashes.TrackError(exception);
    }

    /// <inheritdoc />
    public void SetUserId(string? userId)
    {
        // The value is passed through unchanged, including null.
        AppCenter.SetUserId(userId);
    }
}
