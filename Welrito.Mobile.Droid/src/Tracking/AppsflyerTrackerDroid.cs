using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using NLog;
using Welrito.Mobile.Tracking.FunnelTracking.Appsflyer;

namespace Welrito.Mobile.Droid.Tracking
{
    /// <summary>
    /// AppsFlyer attribution events. No AppsFlyer library is part of this build, so events and the
    /// signed-in user are kept in the log only. Names follow AppsFlyer's af_snake_case form.
    /// </summary>
    public class AppsflyerTrackerDroid : AbstractAppsflyerTrackerBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private Guid? _userId;

        public AppsflyerTrackerDroid() : base(Logger)
        {
        }

        protected override void InternalLogEvent(string eventName, IDictionary<string, object> parameters)
        {
            Logger.Debug("appsflyer event {0} for user {1} ({2} parameters)", eventName, _userId, parameters?.Count ?? 0);
        }

        protected override string InternalConvertEventName(AppsflyerEventName eventName) => ToAppsflyerName(eventName.ToString().Replace("AndroidOnly", ""));

        protected override string InternalConvertEventParameter(AppsflyerEventParameter parameter) => ToAppsflyerName(parameter.ToString());

        protected override void InternalLogin(Guid userId)
        {
            _userId = userId;
        }

        protected override void InternalLogout()
        {
            _userId = null;
        }

        private static string ToAppsflyerName(string name) =>
            "af_" + Regex.Replace(name.Trim('_'), "(?<=[a-z0-9])([A-Z])", "_$1").ToLowerInvariant();
    }
}
