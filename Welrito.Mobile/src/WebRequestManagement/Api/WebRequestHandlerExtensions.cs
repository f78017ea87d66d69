using System.Runtime.ExceptionServices;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI;

namespace Welrito.Mobile.WebRequestManagement.Api
{
    public static class WebRequestHandlerExtensions
    {
        /// <summary>
        /// The usual handling on a page: busy while the request runs, the no-internet alert for a
        /// connectivity error, silence for a cancellation, and the given message (a resource key
        /// or a text) for every other failure. No handler asks for a retry.
        /// </summary>
        public static IWebRequestHandler<TResult> WithDefaultFailureHandlers<TResult>(this IWebRequestHandler<TResult> handler,
                                                                                      IHasUiHandlers handlers, string messageForUi, string messageForDev)
            where TResult : class
        {
            return handler.OnStartAsync(() =>
                          {
                              handlers.IsBusy = true;
                              return Task.CompletedTask;
                          })
                          .OnFinallyAsync(() =>
                          {
                              handlers.IsBusy = false;
                              return Task.CompletedTask;
                          })
                          .OnConnectivityErrorAsync(async exception =>
                          {
                              await handlers.DisplayAlertAsync(ResxHelper.Localize("ApplicationNoInternetConnectionTitle"),
                                                               ResxHelper.Localize("ApplicationNoInternetConnectionMessage"),
                                                               ResxHelper.Localize("ApplicationDialogConfirmMessage")).ConfigureAwait(false);
                              return false;
                          })
                          .OnOperationCanceledExceptionAsync(_ => Task.FromResult(false))
                          .OnAppVersionOutdatedAsync(exception =>
                          {
                              handlers.HandleError(exception.InnerException?.Message ?? ResxHelper.Localize(messageForUi), messageForDev, exception);
                              return Task.FromResult(false);
                          })
                          .OnExceptionAsync(exception =>
                          {
                              handlers.HandleError(ResxHelper.Localize(messageForUi), messageForDev, exception);
                              return Task.FromResult(false);
                          });
        }

        /// <summary>
        /// Leaves the busy state alone, e.g. for a request the user should not wait on.
        /// </summary>
        public static IWebRequestHandler<TResult> RemoveDefaultBusyHandling<TResult>(this IWebRequestHandler<TResult> handler)
            where TResult : class
        {
            return handler.RemoveOnStart().RemoveOnFinally();
        }

        /// <summary>
        /// Returns the fetched value, or throws the exception the fetch failed with: every failure
        /// goes back to the caller, none is retried or shown (a cancelled owner throws
        /// OperationCanceledException).
        /// </summary>
        public static async Task<TResult> FetchAndGetOrRethrowAsync<TResult>(this IWebRequestHandler<TResult> handler, IHasRequestsCancellationToken hasRequestsCancellationToken)
            where TResult : class
        {
            var result = await handler.OnConnectivityErrorAsync(_ => Task.FromResult(false))
                                      .OnOperationCanceledExceptionAsync(_ => Task.FromResult(false))
                                      .OnAppVersionOutdatedAsync(_ => Task.FromResult(false))
                                      .OnExceptionAsync(_ => Task.FromResult(false))
                                      .FetchAsync().ConfigureAwait(false);
            hasRequestsCancellationToken.RequestsCancellationToken.ThrowIfCancellationRequested();
            if (result.Exception != null)
            {
                ExceptionDispatchInfo.Capture(result.Exception).Throw();
            }

            return result.Value;
        }

        /// <summary>
        /// Returns the fetched value; a failed fetch (already handled by its failure handlers)
        /// returns null.
        /// </summary>
        public static async Task<TResult> FetchAndGetAsync<TResult>(this IWebRequestHandler<TResult> handler)
            where TResult : class
        {
            var result = await handler.FetchAsync().ConfigureAwait(false);
            return result.Value;
        }

        /// <summary>
        /// Returns the fetched value; with useDefaultOnFailure, a failed fetch (already handled by
        /// its failure handlers) returns defaultValue instead of null.
        /// </summary>
        public static async Task<TResult> FetchAndGetAsync<TResult>(this IWebRequestHandler<TResult> handler, TResult defaultValue, bool useDefaultOnFailure)
            where TResult : class
        {
            var result = await handler.FetchAsync().ConfigureAwait(false);
            return result.Exception != null && useDefaultOnFailure ? defaultValue : result.Value;
        }

        public static IWebRequestHandler<TResult> OnConnectivityErrorSynchronous<TResult>(this IWebRequestHandler<TResult> handler, Func<System.Net.Http.HttpRequestException, bool> connectivityError)
            where TResult : class
        {
            return handler.OnConnectivityErrorAsync(exception => Task.FromResult(connectivityError(exception)));
        }

        public static IWebRequestHandler<TResult> OnAppVersionOutdatedSynchronous<TResult>(this IWebRequestHandler<TResult> handler, Func<AppVersionOutdatedException, bool> appVersionOutdated)
            where TResult : class
        {
            return handler.OnAppVersionOutdatedAsync(exception => Task.FromResult(appVersionOutdated(exception)));
        }

        public static IWebRequestHandler<TResult> OnExceptionSynchronous<TResult>(this IWebRequestHandler<TResult> handler, Func<Exception, bool> exceptionOccured)
            where TResult : class
        {
            return handler.OnExceptionAsync(exception => Task.FromResult(exceptionOccured(exception)));
        }

        public static IWebRequestHandler<TResult> OnNewDataSynchronous<TResult>(this IWebRequestHandler<TResult> handler, Action<TResult> newDataReceived)
            where TResult : class
        {
            return handler.OnNewDataAsync(data =>
            {
                newDataReceived(data);
                return Task.CompletedTask;
            });
        }

        public static bool IsSuccess(this IWebResult webResult)
        {
            return webResult.Exception == null;
        }

        /// <summary>
        /// The value of a successful request; a failed one rethrows its exception.
        /// </summary>
        public static T GetOrThrow<T>(this IWebResult<T> webResult)
            where T : class
        {
            if (webResult.Exception != null)
            {
                ExceptionDispatchInfo.Capture(webResult.Exception).Throw();
            }

            return webResult.Value;
        }
    }
}
