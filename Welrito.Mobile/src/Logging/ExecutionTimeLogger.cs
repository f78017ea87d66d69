/*
 * Measures elapsed time for a using block: the constructor captures the calling member's name and
 * starts a stopwatch, and Dispose logs the elapsed milliseconds at Info level.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using NLog;

namespace Welrito.Mobile.Logging
{
    
    public class ExecutionTimeLogger : IDisposable
    {
        private readonly string _methodName;
        private readonly Stopwatch _stopwatch;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CallerMemberName supplies the caller's name when the argument is left out.
        /// </summary>
        public ExecutionTimeLogger([CallerMemberName] string methodName = "")
        {
            _methodName = methodName;
            _stopwatch = Stopwatch.StartNew();
        }

        public void Dispose()
        {
            _logger.Info($"{_methodName} () took {_stopwatch.ElapsedMilliseconds} ms.");
            GC.SuppressFinalize(this);
        }
    }
}
