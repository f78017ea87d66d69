// Stand-in for Microsoft.AppCenter.Analytics (not served): tracked events are written to the log.
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static readonly Logger Logger = LogManager.GetLogger("Microsoft.AppCenter.Analytics");

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Logger.Info("AppCenter event {0} {1}", name,
                properties == null ? "" : string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
