/*
 * Holds the Adjust app token, the production-environment switch and a token string for each
 * tracked event.
 */
using System.Collections.Generic;
using Welrito.Mobile.Tracking;

namespace Welrito.Mobile.AppSettings
{
    public class AdjustSettings
    {
        public string AppToken { get; set; }
        public bool IsProductionEnvironment { get; set; }
        public IDictionary<TaltatraAdjustEvent, string> EventTokens { get; set; }
    }
}
