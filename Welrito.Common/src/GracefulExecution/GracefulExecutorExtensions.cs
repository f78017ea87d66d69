using System;
using NLog;
using Welrito.Common.GracefulExecution;

namespace Welrito.Common.Loggers
{
    public static class GracefulExecutorExtensions
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Runs the action; an exception is logged as an error and not rethrown.
        /// </summary>
        public static void Execute(this IGracefulExecutor gracefulExecutor, Action action)
        {
            gracefulExecutor.ExecuteGracefully(action, (exception, message, args) => Logger.Error(exception, message, args), "graceful execution");
        }

        /// <summary>
        /// Runs the action; an exception is logged and handed to onException.
        /// </summary>
        public static void Execute(this IGracefulExecutor gracefulExecutor, Action action, Action<Exception> onException)
        {
            gracefulExecutor.ExecuteGracefully(action, (exception, message, args) =>
            {
                Logger.Error(exception, message, args);
                onException(exception);
            }, "graceful execution");
        }
    }
}
