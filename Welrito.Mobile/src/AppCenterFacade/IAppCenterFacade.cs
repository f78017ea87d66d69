using Welrito.Mobile.Auth;

namespace Welrito.Mobile.AppCenterFacade;

/// <summary>
/// Thin wrapper over App Center so callers can swap in another implementation.
/// </summary>
public interface IAppCenterFacade
{
    /// <summary>
    ///     Synchronous method to get the AppCenter install id. Please provide at least a default value for debug builds or
    ///     initialize it first ;-) see AppCenter.setInstallId()
    /// </summary>
    /// <returns>The app center install id or null if not initialized</returns>
    public Guid? GetInstallId();

    /// <summary>
    ///     Needs to be called to enable crash reporting. Without configuring the AppCenter only statistical events are
    ///     tracked. Errors are then ignored.
    /// </summary>
    /// <param name="identityInfoProvider">
    ///     Provides a method to load the identity information that is added to an error report that
    ///     helps us debugging. Needs to be provided since it can currently not be injected by the container.
    /// </param>
    public void Configure(Func<Task<IdentityInfo?>> identityInfoProvider);

    // ReSharper disable once UnusedMemberInSuper.Global
    public void TrackEvent(string eventName, Dictionary<string, string> properties);

    // ReSharper disable once UnusedMemberInSuper.Global
    public void TrackError(Exception exception);

    /// <summary>
    /// Takes a non-null id here, while the production implementation also accepts null.
    /// </summary>
    public void SetUserId(string userId);
}
