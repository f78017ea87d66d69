/*
 * Runs a series of actions, synchronous or awaited, and collects whatever they throw instead of
 * letting it escape, then reports the collected failures when disposed. Each run counts itself in
 * _running for its duration, and Dispose refuses to finish while that count is above zero. Dispose
 * calls CompleteAdding to close the collection, after which further Execute or ExecuteAsync calls
 * throw InvalidOperationException. Dispose returns quietly when nothing failed. It wraps a single
 * failure in an Exception naming the calling member and throws an AggregateException for two or
 * more.
 */
namespace Welrito.Common
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;

    public class ExceptionAggregator : IDisposable
    {
        private const string InvalidCallErrorMessage = "This run is illegal. Dispose has already been called.";
        private readonly string _callerMemberName;
        private readonly BlockingCollection<Exception> _exceptions = new BlockingCollection<Exception>();
        private volatile int _running;

        /// <summary>
        /// The compiler fills this in with the name of the member that creates the aggregator, and
        /// it appears only in the messages Dispose throws.
        /// </summary>
        public ExceptionAggregator([CallerMemberName] string callerMemberName = null)
        {
            _callerMemberName = callerMemberName;
        }

        public void Execute(Action action, Action<Exception> customHandler = null)
        {
            if (_exceptions.IsAddingCompleted)
            {
                throw new InvalidOperationException(InvalidCallErrorMessage);
            }

            try
            {
                Interlocked.Increment(ref _running);
                action();
            }
            catch (Exception e)
            {
                // The handler runs before the exception is stored. If the handler throws, that
                // exception escapes and e is not recorded, though the finally block still
                // decrements _running.
                customHandler?.Invoke(e);

                _exceptions.Add(e);
            }
            finally
            {
                Interlocked.Decrement(ref _running);
            }
        }

        public async Task ExecuteAsync(
            Func<Task> asyncAction,
            bool continueOnCapturedContext = true,
            Action<Exception> customHandler = null)
        {
            if (_exceptions.IsAddingCompleted)
            {
                throw new InvalidOperationException(InvalidCallErrorMessage);
            }

            try
            {
                Interlocked.Increment(ref _running);
                await asyncAction().ConfigureAwait(continueOnCapturedContext);
            }
            catch (Exception e)
            {
                customHandler?.Invoke(e);

                _exceptions.Add(e);
            }
            finally
            {
                Interlocked.Decrement(ref _running);
            }
        }

        public void Dispose()
        {
            if (_running > 0)
            {
                throw new InvalidOperationException("Cannot dispose aggregator while tasks are still running");
            }

            _exceptions.CompleteAdding();
            // GetConsumingEnumerable stops once the collection is empty, because adding was
            // completed on the line before instead of blocking for more items.
            var exceptionsList = new List<Exception>(_exceptions.GetConsumingEnumerable());
            if (exceptionsList.Count == 0)
            {
                return;
            }

            if (exceptionsList.Count == 1)
            {
                var exception = exceptionsList[0];
                throw new Exception("aggregated call in " + _callerMemberName + " failed (" + exception.Message + ")", exception);
            }

            throw new AggregateException("aggregated calls in " + _callerMemberName + " failed", exceptionsList);
        }
    }
}
