/*
 * Declares a factory that builds IWebRequestHandler instances around a delegate that calls the
 * TaltatraClient and returns an Azure Response<TResult>. The variants differ in three ways:
 * whether the name starts with Public, whether cache keys are given, and whether the delegate
 * receives a CancellationToken. Only the Public family has a cached variant without cancellation.
 * Cached variants take a base key, a specific key and params parameters, the same three arguments
 * ClearCacheAsync takes. The returned handler still needs its callbacks and a FetchAsync or
 * Preload call.
 */
using System.Threading.Tasks;
using Azure;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.RestClient.Proxy;

namespace Welrito.Mobile.WebRequestManagement.Api
{
    public interface IWebRequestManager
    {
        /// <summary>
        /// The delegate receives the client and a CancellationToken. The token holder is passed
        /// separately as the first argument.
        /// </summary>
        IWebRequestHandler<TResult> FetchUncached<TResult>(IHasRequestsCancellationToken hasRequestsCancellationToken, System.Func<TaltatraClient, System.Threading.CancellationToken, Task<Response<TResult>>> fetchAction)
            where TResult : class;

        /// <summary>
        /// The delegate receives only the client, so there is no token for the request to observe.
        /// </summary>
        IWebRequestHandler<TResult> FetchUncachedWithoutCancellation<TResult>(System.Func<TaltatraClient, Task<Response<TResult>>> fetchAction)
            where TResult : class;

        /// <summary>
        /// parameters is params, so the key parts after specificKey can be listed inline or left
        /// out entirely.
        /// </summary>
        IWebRequestHandler<TResult> FetchCached<TResult>(IHasRequestsCancellationToken hasRequestsCancellationToken,
                                                         System.Func<TaltatraClient, System.Threading.CancellationToken, Task<Response<TResult>>> fetchAction,
                                                         string baseKey, string specificKey, params object[] parameters)
            where TResult : class;

        IWebRequestHandler<TResult> PublicFetchUncached<TResult>(IHasRequestsCancellationToken hasRequestsCancellationToken,
                                                                 System.Func<TaltatraClient, System.Threading.CancellationToken, Task<Response<TResult>>> fetchAction)
            where TResult : class;

        IWebRequestHandler<TResult> PublicFetchUncachedWithoutCancellation<TResult>(System.Func<TaltatraClient, Task<Response<TResult>>> fetchAction)
            where TResult : class;

        IWebRequestHandler<TResult> PublicFetchCached<TResult>(IHasRequestsCancellationToken hasRequestsCancellationToken,
                                                               System.Func<TaltatraClient, System.Threading.CancellationToken, Task<Response<TResult>>> fetchAction,
                                                               string baseKey, string specificKey, params object[] parameters)
            where TResult : class;

        IWebRequestHandler<TResult> PublicFetchCachedWithoutCancellation<TResult>(System.Func<TaltatraClient, Task<Response<TResult>>> fetchAction,
                                                                                  string baseKey, string specificKey, params object[] parameters)
            where TResult : class;

        /// <summary>
        /// Takes the same baseKey, specificKey and parameters shape as the cached fetch methods.
        /// </summary>
        Task ClearCacheAsync(string baseKey, string specificKey, params object[] parameters);
    }
}
