/*
 * Base for funnel trackers: the constructor runs the subclass's InternalInitialize once and
 * records whether it finished without throwing, and TrackEvent forwards events to InternalTrack
 * only when it did. Each track call runs through the graceful executor with Logger.Error as its
 * error handler.
 */
namespace Welrito.Mobile.Tracking.FunnelTracking
{
    using System;
    using System.Collections.Generic;
    using NLog;
    using Xamarin.Forms.Internals;
    using Welrito.Common.GracefulExecution;

    public abstract class AbstractFunnelTracker : IFunnelTracker
    {
        protected readonly Logger Logger;
        protected readonly IGracefulExecutor GracefulExecutor;

        private bool _isInitialized;

        public AbstractFunnelTracker(Logger logger, IGracefulExecutor gracefulExecutor)
        {
            Logger = logger;
            GracefulExecutor = gracefulExecutor;

            Initialize();
        }

        private void Initialize()
        {
            try
            {
                InternalInitialize();
                _isInitialized = true;
            }
            catch (Exception e)
            {
                // A throwing InternalInitialize is logged, not rethrown, so construction still
                // succeeds and the tracker afterwards ignores every event.
                _isInitialized = false;
                Logger.Error(e, "Something went wrong initializing logger");
            }
        }

        /// <summary>
        /// Does nothing when initialization failed; a failing track is only logged.
        /// </summary>
        public void TrackEvent(string eventName, IDictionary<string, object> eventProperties = null)
        {
            if (!_isInitialized)
            {
                return;
            }

            // The description string names the event for the executor's error reporting.
            GracefulExecutor.ExecuteGracefully(() => InternalTrack(eventName, eventProperties), Logger.Error, $"tracking funnel event {eventName}");
        }

        protected abstract void InternalInitialize();

        protected abstract void InternalTrack(string eventName, IDictionary<string, object> eventProperties = null);
    }
}
