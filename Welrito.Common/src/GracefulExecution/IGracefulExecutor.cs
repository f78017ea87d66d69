/*
 * Declares overloads for running an action or function, either synchronous or async, together with
 * a log handler that takes an exception, a message string and its arguments, plus a description.
 * Value-returning overloads also take a fallback, given as a fixed value, a producer or an async
 * producer.
 */
using System;
using System.Threading.Tasks;

namespace Welrito.Common.GracefulExecution {
    public interface IGracefulExecutor {
        Task ExecuteGracefullyAsync(
            Func<Task> asyncAction,
            Action<Exception, string, object[]> logHandler,
            string description,
            bool continueOnCapturedContext = true);

        /// <summary>
        /// The fallback is passed directly; when omitted it is default(T), such as null for
        /// references or 0 for int.
        /// </summary>
        Task<T> ExecuteGracefullyAsync<T>(
            Func<Task<T>> asyncFunction,
            Action<Exception, string, object[]> logHandler,
            string description,
            T defaultValue = default,
            bool continueOnCapturedContext = true);

        /// <summary>
        /// Naming the argument defaultValueProducer selects this overload over its generic
        /// siblings.
        /// </summary>
        Task<T> ExecuteGracefullyAsync<T>(
            Func<Task<T>> asyncFunction,
            Action<Exception, string, object[]> logHandler,
            string description,
            Func<T> defaultValueProducer = null,
            bool continueOnCapturedContext = true);

        /// <summary>
        /// Naming asyncDefaultValueProducer selects this overload.
        /// </summary>
        Task<T> ExecuteGracefullyAsync<T>(
            Func<Task<T>> asyncFunction,
            Action<Exception, string, object[]> logHandler,
            string description,
            Func<Task<T>> asyncDefaultValueProducer = null,
            bool continueOnCapturedContext = true);

        void ExecuteGracefully(
            Action action,
            Action<Exception, string, object[]> logHandler,
            string description);

        T ExecuteGracefully<T>(
            Func<T> function,
            Action<Exception, string, object[]> logHandler,
            string description,
            T defaultValue = default);

        /// <summary>
        /// Synchronous producer variant; naming defaultValueProducer chooses it over the
        /// fixed-value overload.
        /// </summary>
        T ExecuteGracefully<T>(
            Func<T> function,
            Action<Exception, string, object[]> logHandler,
            string description,
            Func<T> defaultValueProducer = null);
    }
}
