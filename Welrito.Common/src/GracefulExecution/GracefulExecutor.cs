/*
 * Runs actions and functions, synchronous or async, and routes any exception through
 * HandleException, which decides between swallowing and rethrowing. Cancellation is always
 * rethrown. When the environment provider reports production, the failure is logged through the
 * caller's logHandler and the call returns normally, with default(T) or the caller's default for
 * functions. Elsewhere the failure is logged and rethrown, so defaults are returned only in
 * production. The generic async overloads funnel into the one that takes an async default
 * producer: a plain value is wrapped in a Func, and a Func in a completed Task.
 */
namespace Welrito.Common.GracefulExecution
{
    using System;
    using System.Threading.Tasks;

    public class GracefulExecutor : IGracefulExecutor
    {
        private readonly IEnvironmentProvider _environmentProvider;

        public GracefulExecutor(IEnvironmentProvider environmentProvider)
        {
            _environmentProvider = environmentProvider.CheckNonNull(nameof(environmentProvider));
        }

        public async Task ExecuteGracefullyAsync(
            Func<Task> asyncAction,
            Action<Exception, string, object[]> logHandler,
            string description,
            bool continueOnCapturedContext = true)
        {
            try
            {
                await asyncAction().ConfigureAwait(continueOnCapturedContext);
            }
            catch (Exception e)
            {
                HandleException(e, logHandler, description);
            }
        }

        /// <summary>
        /// defaultValue is always wrapped into a producer, so this path never reaches the
        /// null-producer fallback to default(T).
        /// </summary>
        public Task<T> ExecuteGracefullyAsync<T>(
            Func<Task<T>> asyncFunction,
            Action<Exception, string, object[]> logHandler,
            string description,
            T defaultValue = default,
            bool continueOnCapturedContext = true)
        {
            return this.ExecuteGracefullyAsync(
                asyncFunction,
                logHandler,
                description,
                new Func<T>(() => defaultValue),
                continueOnCapturedContext);
        }

        public Task<T> ExecuteGracefullyAsync<T>(
            Func<Task<T>> asyncFunction,
            Action<Exception, string, object[]> logHandler,
            string description,
            Func<T> defaultValueProducer = null,
            bool continueOnCapturedContext = true)
        {
            // A null producer stays null so the final async overload can return default(T).
            Func<Task<T>> asyncDefaultValueProducer = defaultValueProducer != null
                ? () => Task.FromResult(defaultValueProducer())
                : null;
            return this.ExecuteGracefullyAsync(
                asyncFunction,
                logHandler,
                description,
                asyncDefaultValueProducer,
                continueOnCapturedContext);
        }

        public async Task<T> ExecuteGracefullyAsync<T>(
            Func<Task<T>> asyncFunction,
            Action<Exception, string, object[]> logHandler,
            string description,
            Func<Task<T>> asyncDefaultValueProducer = null,
            bool continueOnCapturedContext = true)
        {
            try
            {
                return await asyncFunction().ConfigureAwait(continueOnCapturedContext);
            }
            catch (Exception e)
            {
                HandleException(e, logHandler, description);
                // The default producer is awaited only after the exception has been logged, and an
                // exception it throws is not caught here.
                return asyncDefaultValueProducer != null ? await asyncDefaultValueProducer() : default(T);
            }
        }

        public void ExecuteGracefully(
            Action action,
            Action<Exception, string, object[]> logHandler,
            string description)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                HandleException(e, logHandler, description);
            }
        }

        public T ExecuteGracefully<T>(
            Func<T> function,
            Action<Exception, string, object[]> logHandler,
            string description,
            T defaultValue = default)
        {
            return this.ExecuteGracefully(function, logHandler, description, new Func<T>(() => defaultValue));
        }

        public T ExecuteGracefully<T>(
            Func<T> function,
            Action<Exception, string, object[]> logHandler,
            string description,
            Func<T> defaultValueProducer = null)
        {
            try
            {
                return function();
            }
            catch (Exception e)
            {
                HandleException(e, logHandler, description);
                return defaultValueProducer == null
                           ? default(T)
                           : defaultValueProducer();
            }
        }

        /// <summary>
        /// logHandler receives the exception, a format string with {0} for the description and {1}
        /// for the exception message, and the argument array. In production this produces text like
        /// "Load feed failed (timeout). Error handled gracefully.".
        /// </summary>
        private void HandleException(Exception exception, Action<Exception, string, object[]> logHandler, string description)
        {
            // This also covers TaskCanceledException, which derives from
            // OperationCanceledException. Cancellation is rethrown without logging in every
            // environment.
            if (exception is OperationCanceledException ocException)
            {
                throw ocException;
            }

            if (_environmentProvider.IsProductionEnvironment())
            {
                logHandler(exception, "{0} failed ({1}). Error handled gracefully.", new object[] { description, exception.Message });
                return;
            }

            logHandler(exception, "{0} failed ({1})", new object[] { description, exception.Message });
            throw exception;
        }
    }
}
