/*
 * Declares event tracking with string properties and a severity level, plus setting a user by id,
 * identifier and email.
 */
namespace Welrito.Mobile.SentryFacade;

public interface ISentryFacade
{
    /// <summary>
    /// The level defaults to Info when callers omit it.
    /// </summary>
    void TrackEvent(string eventName, IDictionary<string, string> properties,
        SentryEventLevel sentryEventLevel = SentryEventLevel.Info);

    void SetUser(string userId, string userIdentifier, string email);
}

public enum SentryEventLevel
{
    Debug,
    Info,
    Warning,
    Error,
    Critical
}
