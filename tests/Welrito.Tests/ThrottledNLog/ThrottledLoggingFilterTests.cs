/*
 * Runs the throttled logging filter in an NLog factory of its own. Three entries each go to a
 * throttled and a plain logger, and only the first throttled one may be written, then one more
 * after the one-second interval.
 */
using System.Linq;
using System.Threading;
using NLog;
using NLog.Config;
using NLog.Targets;
using Welrito.ThrottledNLog;
using Xunit;

namespace Welrito.Tests.ThrottledNLog
{
    public class ThrottledLoggingFilterTests
    {
        [Fact]
        public void RepeatsOfAThrottledLoggerAreDroppedUntilTheIntervalPasses()
        {
            var memory = new MemoryTarget { Layout = "${logger}|${message}" };
            var config = new LoggingConfiguration();
            // Log as the default action writes every event the filter passes without deciding, so
            // all the plain logger's entries reach memory.
            var rule = new LoggingRule("*", LogLevel.Trace, memory) { FilterDefaultAction = NLog.Filters.FilterResult.Log };
            rule.Filters.Add(ThrottledLogManager.CreateThrottledLoggingFilter(logThrottlingTimeoutInSeconds: 1));
            config.LoggingRules.Add(rule);
            // A factory of its own, so that the app started by other tests can't reconfigure it.
            var factory = new LogFactory { Configuration = config };

            // Only the throttled logger's name is reused here; the assertions count on its
            // "Throttled-" prefix.
            var throttled = factory.GetLogger(ThrottledLogManager.GetThrottledLogger(typeof(ThrottledLoggingFilterTests)).Name);
            var plain = factory.GetLogger("Plain");
            for (var i = 0; i < 3; i++)
            {
                throttled.Info("tick");
                plain.Info("tick");
            }

            Assert.Equal(3, memory.Logs.Count(l => l.StartsWith("Plain|")));
            Assert.Single(memory.Logs, l => l.StartsWith("Throttled-"));

            // 1100 ms clears the one-second timeout with 100 ms to spare.
            Thread.Sleep(1100);
            throttled.Info("tick");
            Assert.Equal(2, memory.Logs.Count(l => l.StartsWith("Throttled-")));
        }
    }
}
