/*
 * Passes pending notification payloads from the platform callbacks to one consumer loop.
 * AddPayload stores a payload in a static slot under a lock and signals a semaphore. The loop
 * started by StartNotificationPayloadProcessor takes it with TryToTakePayload and awaits the
 * processor. The taken payload stays in a second static slot until
 * TrackNotificationHandledAndClearPayload logs it, and ClearPayload then empties both slots.
 * Instance members only add the storage and tracker used for launch counting and event logging.
 */
using System.Linq;
using NLog;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.Notifications
{
    /// <summary>
    /// Holds the payload of the last push notification, dynamic link or app action until the main
    /// page takes it. AddPayload is static because the platform reports payloads before the app
    /// and its container exist; a payload replaces a waiting one of lower confidence only.
    /// </summary>
    public class NotificationPayloadManager : INotificationPayloadManager
    {
        private const string AppLaunchCountKey = "AppLaunchCount";
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private static readonly object PayloadLock = new object();
        /// <summary>
        /// Starts at zero and gains one count per stored payload. A count can outlive its payload
        /// when a newer payload replaces it or TryToTakePayload is called directly; that only costs
        /// the loop an extra empty pass.
        /// </summary>
        private static readonly SemaphoreSlim PayloadAdded = new SemaphoreSlim(0);
        private static NotificationPayload _payload;
        private static NotificationPayload _lastTakenPayload;

        private readonly IMobileStorageFactory _mobileStorageFactory;
        private readonly IBehaviorTracker _behaviorTracker;

        public NotificationPayloadManager(IMobileStorageFactory mobileStorageFactory, IBehaviorTracker behaviorTracker)
        {
            _mobileStorageFactory = mobileStorageFactory;
            _behaviorTracker = behaviorTracker;
        }

        public static void AddPayload(NotificationPayload notificationPayload)
        {
            lock (PayloadLock)
            {
                // A newcomer is dropped only when the waiting payload's confidence is strictly
                // higher, so on equal confidence the newer one wins. A dropped payload returns
                // before the semaphore is released.
                if (_payload != null && _payload.NotificationConfidence > notificationPayload.NotificationConfidence)
                {
                    return;
                }

                _payload = notificationPayload;
            }

            PayloadAdded.Release();
        }

        public void ClearPayload()
        {
            lock (PayloadLock)
            {
                _payload = null;
                // Also forgets the last taken payload, so a later
                // TrackNotificationHandledAndClearPayload logs nothing.
                _lastTakenPayload = null;
            }
        }

        public void CountAppLaunch()
        {
            var storage = _mobileStorageFactory.LocalStorage;
            // A missing value counts as zero, so the first launch stores 1 and sends 1 to the
            // tracker as a user property under the same key.
            var launches = (storage.GetInt(AppLaunchCountKey) ?? 0) + 1;
            storage.SetInt(AppLaunchCountKey, launches);
            _behaviorTracker.SetUserProperty(AppLaunchCountKey, launches);
        }

        public string GetNavigationPath(NotificationPayload notificationPayload)
        {
            return notificationPayload.NotificationProperties.TryGetValue("navigation-path", out var path) ? path : null;
        }

        public bool ShouldOpenAppStore(NotificationPayload notificationPayload)
        {
            return notificationPayload.NotificationPayloadType == NotificationPayloadType.OpenAppStore;
        }

        public void TrackNotificationHandledAndClearPayload()
        {
            NotificationPayload handled;
            lock (PayloadLock)
            {
                handled = _lastTakenPayload;
            }

            if (handled != null)
            {
                // Copied into an object dictionary so the source and the foreground flag can be
                // added. These two keys overwrite any notification property of the same name.
                var properties = handled.NotificationProperties.ToDictionary(e => e.Key, e => (object)e.Value);
                properties["NotificationSource"] = handled.NotificationSource.ToString();
                properties["IsForegroundNotification"] = handled.IsForegroundNotification;
                _behaviorTracker.LogEvent("NotificationHandled", properties);
            }

            // Runs after logging, so a payload that arrived in the meantime is discarded as well.
            ClearPayload();
        }

        /// <summary>
        /// Hands every payload, the waiting one first, to the processor until cancelled.
        /// </summary>
        public void StartNotificationPayloadProcessor(Func<NotificationPayload, Task> asyncProcessor, CancellationToken cancellationToken)
        {
            // Runs on the thread pool, so the processor is called off the main thread. If the
            // token is already cancelled, the task never starts. A processor that throws is logged
            // and the loop moves on.
            Task.Run(async () =>
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    var payload = TryToTakePayload();
                    if (payload != null)
                    {
                        try
                        {
                            await asyncProcessor(payload).ConfigureAwait(false);
                        }
                        catch (Exception e)
                        {
                            Logger.Error(e, "processing a notification payload failed");
                        }

                        continue;
                    }

                    try
                    {
                        // Waits outside the lock; cancellation ends the loop instead of faulting
                        // the task.
                        await PayloadAdded.WaitAsync(cancellationToken).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }
                }
            }, cancellationToken);
        }

        public NotificationPayload TryToTakePayload()
        {
            lock (PayloadLock)
            {
                var payload = _payload;
                _payload = null;
                if (payload != null)
                {
                    // Only a real take updates the last-taken record, so an empty take keeps the
                    // earlier payload available for tracking.
                    _lastTakenPayload = payload;
                }

                return payload;
            }
        }
    }
}
