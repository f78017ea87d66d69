/*
 * Runs one web fetch through a subclass's InternalFetchAsync and sends every failure to
 * caller-registered async handlers, each of which returns whether to try again. Callers chain the
 * On... methods to fill single-slot handler fields, then call FetchAsync. FetchAsync checks that
 * the required handlers exist, runs the start handler, fetches, sorts any exception by type in
 * HandleFailureAsync, and always runs the finally handler. Every handler gets the token of one
 * linked CancellationTokenSource, which Cancel and Dispose trip. A handler that is missing or
 * throws falls back to the general handler, and if that also fails the request is not retried.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.RestClient.Extensions;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.WebRequestManagement.Impl
{
	public abstract class WebRequestHandlerBase<TResult> : IWebRequestHandler<TResult> where TResult : class
	{
		/// <summary>
		/// Static, so one logger is shared by every handler instance and every TResult.
		/// </summary>
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
		
		/// <summary>
		/// Linked to the constructor's token, so either the caller's token or Cancel/Dispose
		/// cancels the token passed to every handler.
		/// </summary>
		protected readonly CancellationTokenSource CancellationSource;
		protected readonly Func<CancellationToken, Task<Azure.Response<TResult>>> FetchDataAsync;

		/// <summary>
		/// Each handler field holds at most one delegate; registering again replaces the earlier
		/// one.
		/// </summary>
		private Func<TResult, CancellationToken, Task> _newDataReceivedAsync;

		private Func<CancellationToken, Task> _startHandlerAsync;
		private Func<CancellationToken, Task> _finallyHandlerAsync;

		/// <summary>
		/// A true result from any of these handlers makes HandleFailureAsync call
		/// InternalFetchAsync again; false ends the request with the exception.
		/// </summary>
		private Func<HttpStatusException, CancellationToken, Task<bool>> _httpStatusExceptionHandlerAsync;
		private Func<HttpRequestException, CancellationToken, Task<bool>> _connectivityErrorHandlerAsync;
		private Func<OperationCanceledException, CancellationToken, Task<bool>> _operationCanceledExceptionHandlerAsync;
		private Func<AppVersionOutdatedException, CancellationToken, Task<bool>> _appVersionOutdatedHandlerAsync;
		private Func<AuthException, CancellationToken, Task<bool>> _authExceptionHandlerAsync;
		private Func<Exception, CancellationToken, Task<bool>> _generalExceptionHandlerAsync;

		public abstract void Preload(Func<TResult, CancellationToken, Task> asyncPreloadAddition = null);
		
		protected WebRequestHandlerBase(Func<CancellationToken, Task<Azure.Response<TResult>>> fetchDataAsync, CancellationToken cancellationToken)
		{
			FetchDataAsync = fetchDataAsync;
			// A linked source is needed because the caller's token can't be cancelled from here,
			// but Cancel must still be able to stop handlers that observe the token.
			CancellationSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
		}

		public void Cancel()
		{
			CancellationSource.Cancel();
		}
		
		public async Task<IWebResult<TResult>> FetchAsync()
		{
			// Throws ArgumentException before the start handler runs, so a missing required
			// handler is never treated as a request failure.
			CheckValidity();
			
			try
			{
				try
				{
					// Inside the inner try, so an exception from the start handler is classified
					// and may be retried like a fetch failure.
					await NotifyStartAsync().ConfigureAwait(false);
					return new WebResult<TResult>(await InternalFetchAsync().ConfigureAwait(false));
				}
				catch (Exception exception)
				{
					return await HandleFailureAsync(exception).ConfigureAwait(false);
				}
			}
			finally
			{
				// Runs once per FetchAsync call, after every retry has finished, and also when
				// HandleFailureAsync itself throws.
				await NotifyFinallyAsync().ConfigureAwait(false);
			}
		}

		protected abstract Task<ValueAndStatusCode<TResult>> InternalFetchAsync();

		protected async Task<IWebResult<TResult>> HandleFailureAsync(Exception exception)
		{
			// Arms are tested top to bottom, so order decides which handler sees an exception. For
			// example, a RequestFailedException with Status 404, or 0 because 0 < 200, goes to
			// ReportInvalidHttpStatusAsync. One with Status 204 skips that arm and reaches the
			// general handler.
			var retryHandling = exception switch
				{
				// this must come before HttpRequestException - TimeoutException derives from HttpRequestException in Xamarin.iOS
				OperationCanceledException operationCanceledException =>
					operationCanceledException.InnerException switch
					{
						System.Net.Sockets.SocketException socketException => await NotifyConnectivityErrorHandlerAsync(new SocketDueToHttpRequestTimeoutException("Socket problem", socketException)).ConfigureAwait(false),
						ObjectDisposedException objectDisposedException => await NotifyConnectivityErrorHandlerAsync(new ObjectDisposedDueToHttpRequestTimeoutException("Object disposed", objectDisposedException)).ConfigureAwait(false),
						_ => await NotifyOperationCanceledException(operationCanceledException).ConfigureAwait(false),
						},
				HttpRequestException httpRequestException => await NotifyConnectivityErrorHandlerAsync(httpRequestException).ConfigureAwait(false),
				AppVersionOutdatedException appVersionOutdatedException => await NotifyAppVersionOutdatedHandlerAsync(appVersionOutdatedException).ConfigureAwait(false),
				Azure.RequestFailedException { Status: < 200 or > 299 } httpOperationException => await ReportInvalidHttpStatusAsync(httpOperationException).ConfigureAwait(false),
				Azure.RequestFailedException httpOperationException => await NotifyGeneralExceptionHandlerAsync(httpOperationException).ConfigureAwait(false),
				AuthException authException => IsAuthExceptionHandlerRegistered() ? await NotifyAuthExceptionHandlerAsync(authException).ConfigureAwait(false) : await NotifyGeneralExceptionHandlerAsync(authException).ConfigureAwait(false),
				NullReferenceException nullReferenceException => await NotifyConnectivityErrorHandlerAsync(new LowInternetConnectionHttpRequestException(nullReferenceException)).ConfigureAwait(false),
				_ => await NotifyGeneralExceptionHandlerAsync(exception).ConfigureAwait(false)
				};
			
			// Retries skip the start and finally handlers. A failed retry is sorted again by the
			// same switch, so retries repeat as long as the chosen handler keeps returning true.
			if (retryHandling)
			{
				try
				{
					return new WebResult<TResult>(await InternalFetchAsync().ConfigureAwait(false));
				}
				catch (Exception exception2)
				{
					return await HandleFailureAsync(exception2).ConfigureAwait(false);
				}
			}

			// The failure is returned inside the result rather than thrown, so FetchAsync's caller
			// sees it only through the WebResult.
			return new WebResult<TResult>(exception);
		}

		/// <summary>
		/// Lets subclasses turn an unsuccessful response into a RequestFailedException built from
		/// the raw response, which HandleFailureAsync then routes by its Status.
		/// </summary>
		protected void CheckHttpResponse(Azure.Response<TResult> httpResponse)
		{
			if (!httpResponse.IsSuccessStatusCode())
			{
				throw new Azure.RequestFailedException(httpResponse.GetRawResponse());
			}
		}

		/// <summary>
		/// Wraps the request failure in HttpStatusException so the status handler, or the general
		/// handler when none is registered, receives that type.
		/// </summary>
		private async Task<bool> ReportInvalidHttpStatusAsync(Azure.RequestFailedException httpOperationException)
		{
			var httpStatusException = new HttpStatusException(httpOperationException);
			return IsHttpStatusExceptionHandlerRegistered()
				? await NotifyHttpStatusExceptionHandlerAsync(httpStatusException).ConfigureAwait(false)
				: await NotifyGeneralExceptionHandlerAsync(httpStatusException).ConfigureAwait(false);
		}

		private bool IsHttpStatusExceptionHandlerRegistered() => _httpStatusExceptionHandlerAsync != null;
		private bool IsAuthExceptionHandlerRegistered() => _authExceptionHandlerAsync != null;
		
		/// <summary>
		/// Only these three handlers are required. Start, finally, new-data, status, cancel and
		/// auth handlers are optional, and missing ones are skipped or replaced by the general
		/// handler.
		/// </summary>
		private void CheckValidity()
		{
			if (_connectivityErrorHandlerAsync == null)
			{
				throw new ArgumentException("no connectivity exception handler registered");
			}

			if (_appVersionOutdatedHandlerAsync == null)
			{
				throw new ArgumentException("no app version outdated exception handler registered");
			}

			if (_generalExceptionHandlerAsync == null)
			{
				throw new ArgumentException("no general exception handler registered");
			}
		}

		/// <summary>
		/// Protected so subclasses can pass fetched data on. With no handler registered it returns
		/// a completed task, so awaiting it is always valid.
		/// </summary>
		protected Task NotifyNewDataReceivedAsync(TResult newData) => _newDataReceivedAsync?.Invoke(newData, CancellationSource.Token) ?? Task.CompletedTask;
		private Task NotifyStartAsync() => _startHandlerAsync?.Invoke(CancellationSource.Token) ?? Task.CompletedTask;
		private Task NotifyFinallyAsync() => _finallyHandlerAsync?.Invoke(CancellationSource.Token) ?? Task.CompletedTask;

		/// <summary>
		/// Throwing inside the try when no handler is set sends the original exception to the
		/// general handler. Any exception the connectivity handler throws is also handed over, and
		/// it replaces the original.
		/// </summary>
		private async Task<bool> NotifyConnectivityErrorHandlerAsync(HttpRequestException httpRequestException)
		{
			try
			{
				if (_connectivityErrorHandlerAsync == null) throw httpRequestException;
				Logger.Warn(httpRequestException, "error during http request");
				return await _connectivityErrorHandlerAsync(httpRequestException, CancellationSource.Token).ConfigureAwait(false);
			}
			catch (Exception exception)
			{
				return await NotifyGeneralExceptionHandlerAsync(exception).ConfigureAwait(false);
			}
		}
		
		/// <summary>
		/// Not async, unlike its siblings. A missing handler still makes the method throw inside
		/// its own try, which hands the exception to the general handler.
		/// </summary>
		private Task<bool> NotifyOperationCanceledException(OperationCanceledException operationCanceledException)
		{
			try
			{
				if (_operationCanceledExceptionHandlerAsync == null) throw operationCanceledException;
				Logger.Warn(operationCanceledException, "operation canceled during http request");
				return _operationCanceledExceptionHandlerAsync(operationCanceledException, CancellationSource.Token);
			}
			catch (Exception exception)
			{
				return NotifyGeneralExceptionHandlerAsync(exception);
			}
		}
		
		/// <summary>
		/// Uses the same fallback as the other Notify methods: a missing or throwing handler passes
		/// control to the general handler.
		/// </summary>
		private async Task<bool> NotifyAppVersionOutdatedHandlerAsync(AppVersionOutdatedException appVersionOutdatedException)
		{
			try
			{
				if (_appVersionOutdatedHandlerAsync == null) throw appVersionOutdatedException;
				Logger.Warn(appVersionOutdatedException, "app is outdated");
				return await _appVersionOutdatedHandlerAsync(appVersionOutdatedException, CancellationSource.Token).ConfigureAwait(false);
			}
			catch (Exception exception)
			{
				return await NotifyGeneralExceptionHandlerAsync(exception).ConfigureAwait(false);
			}
		}
		
		/// <summary>
		/// Logged as an error, not a warning. It is only reached when an auth handler is
		/// registered, because HandleFailureAsync checks that first.
		/// </summary>
		private async Task<bool> NotifyAuthExceptionHandlerAsync(AuthException authException)
		{
			try
			{
				if (_authExceptionHandlerAsync == null) throw authException;
				Logger.Error(authException, "auth exception during http request");
				return await _authExceptionHandlerAsync(authException, CancellationSource.Token).ConfigureAwait(false);
			}
			catch (Exception exception)
			{
				return await NotifyGeneralExceptionHandlerAsync(exception).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// End of every fallback chain. If the handler is missing or throws, the failure is logged
		/// with the concrete subclass type and false is returned, so no retry happens and the
		/// exception is never rethrown from here.
		/// </summary>
		private async Task<bool> NotifyGeneralExceptionHandlerAsync(Exception exception)
		{
			try
			{
				if (_generalExceptionHandlerAsync == null) throw exception;
				Logger.Error(exception, "error during http request");
				return await _generalExceptionHandlerAsync(exception, CancellationSource.Token).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				Logger.Error(e, "failed to handle general exception when loading data {0}", GetType());
				return false;
			}
		}

		/// <summary>
		/// Called only when a status handler is registered. The null check keeps it consistent with
		/// the other Notify methods.
		/// </summary>
		private async Task<bool> NotifyHttpStatusExceptionHandlerAsync(HttpStatusException httpStatusException)
		{
			try
			{
				if (_httpStatusExceptionHandlerAsync == null) throw httpStatusException;
				Logger.Error(httpStatusException, "error during http request");
				return await _httpStatusExceptionHandlerAsync(httpStatusException, CancellationSource.Token).ConfigureAwait(false);
			}
			catch (Exception exception)
			{
				return await NotifyGeneralExceptionHandlerAsync(exception).ConfigureAwait(false);
			}
		}
		
		/// <summary>
		/// The null check runs on the caller's delegate before wrapping, because the wrapping
		/// lambda itself is never null and would pass the check in the other overload.
		/// </summary>
		public IWebRequestHandler<TResult> OnNewDataAsync(Func<TResult, Task> newDataReceived)
		{
			_ = newDataReceived.CheckNonNull(nameof(newDataReceived));
			return OnNewDataAsync((result, cancellationToken) => newDataReceived(result));
		}

		public IWebRequestHandler<TResult> OnNewDataAsync(Func<TResult, CancellationToken, Task> newDataReceived)
		{
			_newDataReceivedAsync = newDataReceived.CheckNonNull(nameof(newDataReceived));
			return this;
		}
		
		/// <summary>
		/// Same pattern as above: the token-less delegate is checked, then adapted to the
		/// token-taking overload, which stores it.
		/// </summary>
		public IWebRequestHandler<TResult> OnStartAsync(Func<Task> startHandler)
		{
			_ = startHandler.CheckNonNull(nameof(startHandler));
			return OnStartAsync(_ => startHandler());
		}
		
		public IWebRequestHandler<TResult> OnStartAsync(Func<CancellationToken, Task> startHandler)
		{
			_startHandlerAsync = startHandler.CheckNonNull(nameof(startHandler));
			return this;
		}
		
		/// <summary>
		/// Clearing the start handler is allowed because NotifyStartAsync treats null as a
		/// completed task. There is no such remover for the three handlers CheckValidity requires.
		/// </summary>
		public IWebRequestHandler<TResult> RemoveOnStart()
		{
			_startHandlerAsync = null;
			return this;
		}

		/// <summary>
		/// The finally handler runs even after failures. An exception it throws escapes FetchAsync
		/// and takes the place of the returned result.
		/// </summary>
		public IWebRequestHandler<TResult> OnFinallyAsync(Func<Task> finallyHandler)
		{
			_ = finallyHandler.CheckNonNull(nameof(finallyHandler));
			return OnFinallyAsync(_ => finallyHandler());
		}
		
		public IWebRequestHandler<TResult> OnFinallyAsync(Func<CancellationToken, Task> finallyHandler)
		{
			_finallyHandlerAsync = finallyHandler.CheckNonNull(nameof(finallyHandler));
			return this;
		}
		
		public IWebRequestHandler<TResult> RemoveOnFinally()
		{
			_finallyHandlerAsync = null;
			return this;
		}
		
		/// <summary>
		/// Optional. Without it, failures with a status outside 200–299 go to the general handler
		/// as HttpStatusException.
		/// </summary>
		public IWebRequestHandler<TResult> OnHttpStatusExceptionAsync(Func<HttpStatusException, Task<bool>> httpStatusExceptionHandler)
		{
			_ = httpStatusExceptionHandler.CheckNonNull(nameof(httpStatusExceptionHandler));
			return OnHttpStatusExceptionAsync((exception, cancellationToken) => httpStatusExceptionHandler(exception));
		}
		
		public IWebRequestHandler<TResult> OnHttpStatusExceptionAsync(Func<HttpStatusException, CancellationToken, Task<bool>> httpStatusExceptionHandler)
		{
			_httpStatusExceptionHandlerAsync = httpStatusExceptionHandler.CheckNonNull(nameof(httpStatusExceptionHandler));
			return this;
		}

		/// <summary>
		/// Required by CheckValidity. It receives plain HttpRequestException as well as the wrapped
		/// socket, disposed-object and null-reference cases built in HandleFailureAsync.
		/// </summary>
		public IWebRequestHandler<TResult> OnConnectivityErrorAsync(Func<HttpRequestException, Task<bool>> connectivityError)
		{
			_ = connectivityError.CheckNonNull(nameof(connectivityError));
			return OnConnectivityErrorAsync((exception, cancellationToken) => connectivityError(exception));
		}
		
		public IWebRequestHandler<TResult> OnConnectivityErrorAsync(Func<HttpRequestException, CancellationToken, Task<bool>> connectivityError)
		{
			_connectivityErrorHandlerAsync = connectivityError.CheckNonNull(nameof(connectivityError));
			return this;
		}
		
		/// <summary>
		/// Optional. It sees only cancellations whose inner exception is neither a SocketException
		/// nor an ObjectDisposedException.
		/// </summary>
		public IWebRequestHandler<TResult> OnOperationCanceledExceptionAsync(Func<OperationCanceledException, Task<bool>> operationCanceledError)
		{
			_ = operationCanceledError.CheckNonNull(nameof(operationCanceledError));
			return OnOperationCanceledExceptionAsync((exception, cancellationToken) => operationCanceledError(exception));
		}
		
		public IWebRequestHandler<TResult> OnOperationCanceledExceptionAsync(Func<OperationCanceledException, CancellationToken, Task<bool>> operationCanceledError)
		{
			_operationCanceledExceptionHandlerAsync = operationCanceledError.CheckNonNull(nameof(operationCanceledError));
			return this;
		}
		
		public IWebRequestHandler<TResult> OnAppVersionOutdatedAsync(Func<AppVersionOutdatedException, Task<bool>> appVersionOutdated)
		{
			_ = appVersionOutdated.CheckNonNull(nameof(appVersionOutdated));
			return OnAppVersionOutdatedAsync((exception, cancellationToken) => appVersionOutdated(exception));
		}

		public IWebRequestHandler<TResult> OnAppVersionOutdatedAsync(Func<AppVersionOutdatedException, CancellationToken, Task<bool>> appVersionOutdated)
		{
			_appVersionOutdatedHandlerAsync = appVersionOutdated.CheckNonNull(nameof(appVersionOutdated));
			return this;
		}
		
		/// <summary>
		/// Optional. When it is absent, HandleFailureAsync routes AuthException straight to the
		/// general handler.
		/// </summary>
		public IWebRequestHandler<TResult> OnAuthExceptionAsync(Func<AuthException, Task<bool>> authExceptionOccured)
		{
			_ = authExceptionOccured.CheckNonNull(nameof(authExceptionOccured));
			return OnAuthExceptionAsync((exception, cancellationToken) => authExceptionOccured(exception));
		}
		
		public IWebRequestHandler<TResult> OnAuthExceptionAsync(Func<AuthException, CancellationToken, Task<bool>> authExceptionOccured)
		{
			_authExceptionHandlerAsync = authExceptionOccured.CheckNonNull(nameof(authExceptionOccured));
			return this;
		}

		public IWebRequestHandler<TResult> OnExceptionAsync(Func<Exception, Task<bool>> exceptionOccured)
		{
			_ = exceptionOccured.CheckNonNull(nameof(exceptionOccured));
			return OnExceptionAsync((exception, cancellationToken) => exceptionOccured(exception));
		}
		
		/// <summary>
		/// Required by CheckValidity. This handler is also the fallback whenever a specific handler
		/// is missing or throws.
		/// </summary>
		public IWebRequestHandler<TResult> OnExceptionAsync(Func<Exception, CancellationToken, Task<bool>> exceptionOccured)
		{
			_generalExceptionHandlerAsync = exceptionOccured.CheckNonNull(nameof(exceptionOccured));
			return this;
		}

		/// <summary>
		/// Cancels before disposing so handlers still running observe cancellation. Call it last,
		/// because the handlers read CancellationSource.Token, and a disposed source throws
		/// ObjectDisposedException on that read.
		/// </summary>
		public void Dispose()
		{ 
			CancellationSource.Cancel();
			CancellationSource.Dispose();
		}
	}
}
