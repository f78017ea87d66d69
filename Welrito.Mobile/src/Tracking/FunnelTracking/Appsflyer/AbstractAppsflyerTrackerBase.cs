/*
 * Wraps platform AppsFlyer tracking. Enum event names and parameter keys are converted to strings
 * through abstract converters, then validated, then passed to the abstract Internal* members.
 * LogEvent, Login and Logout catch and log every exception from validation and the Internal*
 * calls, so those failures never reach the caller. A failed name or parameter conversion does not
 * stop the event; it is sent under a placeholder string built from the enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace Welrito.Mobile.Tracking.FunnelTracking.Appsflyer
{
    public abstract class AbstractAppsflyerTrackerBase : IAppsflyerTracker
    {
        private readonly Logger _logger;

        protected AbstractAppsflyerTrackerBase(Logger logger)
        {
            _logger = logger;
        }

        public void LogEvent(AppsflyerEventName eventName, IDictionary<AppsflyerEventParameter, object> parameters)
        {
            string internalEventName = ConvertEventName(eventName);
            // A null parameter map stays null all the way to InternalLogEvent. If two parameters
            // convert to the same string, ToDictionary throws.
            Dictionary<string, object> internalParameters = parameters?.ToDictionary(
                e => ConvertEventParameter(e.Key),
                e => e.Value);
            LogEvent(internalEventName, internalParameters);
        }

        public void LogEvent(AppsflyerEventName eventName, IDictionary<string, object> parameters)
        {
            string internalEventName = ConvertEventName(eventName);
            LogEvent(internalEventName, parameters);
        }

        public void LogEvent(string eventName, IDictionary<string, object> parameters)
        {

            try
            {
                // If validation throws, InternalLogEvent is skipped and the event is dropped. Only
                // the parameter keys are checked; their values are passed through unchecked.
                ValidateEventName(eventName);
                ValidateEventValues(parameters?.Keys);

                InternalLogEvent(eventName, parameters);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "something went wrong while tracking appsflyer event");
            }
        }

        public void Login(Guid userId)
        {
            try
            {
                InternalLogin(userId);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "womething went wrong while appsflyer login");
            }
        }

        public void Logout()
        {
            try
            {
                InternalLogout();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "womething went wrong while appsflyer logout");
            }
        }

        private string ConvertEventParameter(AppsflyerEventParameter eventParameter)
        {
            try
            {
                return InternalConvertEventParameter(eventParameter);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "failed to convert event parameter {0}", eventParameter);
                // The enum value goes into the placeholder so that failed conversions stay
                // distinguishable and can be traced in the event data.
                return $"parameterconversionerror_{eventParameter}";
            }
        }

        private string ConvertEventName(AppsflyerEventName eventName)
        {
            try
            {
                return InternalConvertEventName(eventName);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "failed to convert event name {0}", eventName);
                return $"nameconversionerror_{eventName}";
            }
        }

        private static void ValidateEventName(string eventName)
        {
            if (string.IsNullOrWhiteSpace(eventName)) throw new Exception("event name null or empty");

            // Names that start with '+', '=', '"' or '-' are rejected.
            switch (eventName.First())
            {
                case '+':
                case '=':
                case '"':
                case '-':
                    throw new Exception($"event name starts with illegal character '{eventName.First()}'");
            }
        }

        private static void ValidateEventValues(ICollection<string> eventValues)
        {
            if (eventValues == null) return;

            // Every key is checked before anything is thrown, so all the problems are reported
            // together.
            List<Exception> exceptions = new List<Exception>();
            foreach (string eventValue in eventValues)
            {
                try
                {
                    ValidateEventValue(eventValue);
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                }
            }

            // More than one error is wrapped in an AggregateException. A single error is rethrown
            // as it is.
            if (exceptions.Count > 1) throw new AggregateException(exceptions);
            if (exceptions.Count == 1) throw exceptions.Single();
        }

        private static void ValidateEventValue(string eventValue)
        {
            if (string.IsNullOrWhiteSpace(eventValue)) throw new Exception("event value is null or empty");
            // Keys of exactly 1000 characters are still accepted.
            if (eventValue.Length > 1000) throw new Exception("event value must not be longer than 1000 characters");
        }

        protected abstract void InternalLogEvent(string eventName, IDictionary<string, object> parameters);

        protected abstract string InternalConvertEventName(AppsflyerEventName eventName);

        protected abstract string InternalConvertEventParameter(AppsflyerEventParameter parameter);

        protected abstract void InternalLogin(Guid userId);

        protected abstract void InternalLogout();
    }
}
