/*
 * Handles a pending notification payload: maps it to a navigation path or an app-store decision,
 * lets callers take it via a nullable result or feed it to an async processor started with a
 * cancellation token, counts app launches, and clears it with or without tracking.
 */
namespace Welrito.Mobile.Notifications
{
    public interface INotificationPayloadManager
    {
        void ClearPayload();

        void CountAppLaunch();

        string GetNavigationPath(NotificationPayload notificationPayload);

        bool ShouldOpenAppStore(NotificationPayload notificationPayload);

        void TrackNotificationHandledAndClearPayload();

        void StartNotificationPayloadProcessor(
            Func<NotificationPayload, Task> asyncProcessor,
            CancellationToken cancellationToken);

        NotificationPayload? TryToTakePayload();
    }

    public enum NotificationConfidence
    {
        None = 0,
        Maybe = 1,
        QuiteSure = 2,
        Sure = 3,
    }

    public enum NotificationPayloadType
    {
        Unknown = 0,
        PayloadNotSet = 1,
        Navigation = 2,
        OpenAppStore = 3,
    }

    public enum NotificationSource
    {
        Push = 0,
        DynamicLink = 1,
        AppAction = 2,
    }
}
