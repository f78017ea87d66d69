/*
 * Adapts FFImageLoading's logger interface to NLog, writing debug text at Debug level and errors
 * at Error level; a message-only error is wrapped in a MessageOnlyException so it also carries an
 * exception object.
 */
using FFImageLoading.Helpers;
using NLog;
using Welrito.Common;

namespace Welrito.Mobile.Logging
{
    public class CustomFFImageLoadingLogger : IMiniLogger
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public void Debug(string message) => Logger.Debug(message);
        public void Error(string errorMessage) => Logger.Error(new MessageOnlyException(errorMessage), errorMessage);
        public void Error(string errorMessage, System.Exception ex) => Logger.Error(ex, errorMessage);
    }
}
