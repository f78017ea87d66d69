/*
 * Declares a fluent handler for one web request that yields a TResult. Each On method registers an
 * async callback and returns the handler, so registrations can be chained before FetchAsync or
 * Preload is called. Every callback has two overloads, one of which also receives a
 * CancellationToken. Error callbacks return Task<bool>, giving the handler a yes or no answer from
 * each one. The start and finally handlers can be removed again, and the handler offers Cancel and
 * Dispose.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Welrito.Mobile.Auth;

namespace Welrito.Mobile.WebRequestManagement.Api
{
    /// <summary>
    /// TResult is restricted to reference types, matching the constraint on IWebResult&lt;T&gt;
    /// that FetchAsync returns.
    /// </summary>
    public interface IWebRequestHandler<TResult> : IDisposable
        where TResult : class
    {
        IWebRequestHandler<TResult> OnNewDataAsync(Func<TResult, Task> newDataReceived);

        IWebRequestHandler<TResult> OnNewDataAsync(Func<TResult, System.Threading.CancellationToken, Task> newDataReceived);

        IWebRequestHandler<TResult> OnStartAsync(Func<Task> startHandler);

        IWebRequestHandler<TResult> OnStartAsync(Func<System.Threading.CancellationToken, Task> startHandler);

        IWebRequestHandler<TResult> RemoveOnStart();

        IWebRequestHandler<TResult> OnFinallyAsync(Func<Task> finallyHandler);

        IWebRequestHandler<TResult> OnFinallyAsync(Func<System.Threading.CancellationToken, Task> finallyHandler);

        IWebRequestHandler<TResult> RemoveOnFinally();

        /// <summary>
        /// Error callbacks are split by exception type: HttpStatusException, HttpRequestException
        /// for connectivity, OperationCanceledException, AppVersionOutdatedException,
        /// AuthException, and a general Exception.
        /// </summary>
        IWebRequestHandler<TResult> OnHttpStatusExceptionAsync(Func<HttpStatusException, Task<bool>> httpStatusExceptionHandler);

        IWebRequestHandler<TResult> OnHttpStatusExceptionAsync(Func<HttpStatusException, System.Threading.CancellationToken, Task<bool>> httpStatusExceptionHandler);

        IWebRequestHandler<TResult> OnConnectivityErrorAsync(Func<HttpRequestException, Task<bool>> connectivityError);

        IWebRequestHandler<TResult> OnConnectivityErrorAsync(Func<HttpRequestException, System.Threading.CancellationToken, Task<bool>> connectivityError);

        IWebRequestHandler<TResult> OnOperationCanceledExceptionAsync(Func<OperationCanceledException, Task<bool>> operationCanceledError);

        IWebRequestHandler<TResult> OnOperationCanceledExceptionAsync(Func<OperationCanceledException, System.Threading.CancellationToken, Task<bool>> operationCanceledError);

        IWebRequestHandler<TResult> OnAppVersionOutdatedAsync(Func<AppVersionOutdatedException, Task<bool>> appVersionOutdated);

        IWebRequestHandler<TResult> OnAppVersionOutdatedAsync(Func<AppVersionOutdatedException, System.Threading.CancellationToken, Task<bool>> appVersionOutdated);

        IWebRequestHandler<TResult> OnAuthExceptionAsync(Func<AuthException, Task<bool>> authExceptionOccured);

        IWebRequestHandler<TResult> OnAuthExceptionAsync(Func<AuthException, System.Threading.CancellationToken, Task<bool>> authExceptionOccured);

        IWebRequestHandler<TResult> OnExceptionAsync(Func<Exception, Task<bool>> exceptionOccured);

        IWebRequestHandler<TResult> OnExceptionAsync(Func<Exception, System.Threading.CancellationToken, Task<bool>> exceptionOccured);

        /// <summary>
        /// Returns an IWebResult that carries either a Value or an Exception for the caller to
        /// inspect.
        /// </summary>
        Task<IWebResult<TResult>> FetchAsync();

        /// <summary>
        /// Returns void. The optional addition, null by default, receives the TResult and a
        /// CancellationToken.
        /// </summary>
        void Preload(Func<TResult, System.Threading.CancellationToken, Task> asyncPreloadAddition = null);

        void Cancel();
    }
}
