/*
 * Hooks into Microsoft.Rest service-client tracing to time HTTP calls and log their outcome
 * through NLog. SendRequest tags each request with a fresh Request-Id header and stores its
 * stopwatch, URI and id under the invocation id. ReceiveResponse takes that entry back out and
 * logs success as JSON at Info level or failure at Error level. The dictionary is the only shared
 * state and is locked on every access. The other interceptor callbacks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using Microsoft.Rest;
using Newtonsoft.Json;
using NLog;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Logging
{
    public class AppCenterServiceClientTracingInterceptor : IServiceClientTracingInterceptor
    {
        public static void RegisterAndEnable()
        {
            // Registers a new instance and switches service-client tracing on globally.
            ServiceClientTracing.AddTracingInterceptor(new AppCenterServiceClientTracingInterceptor());
            ServiceClientTracing.IsEnabled = true;
        }

        public void Configuration(string source, string name, string value)
        {
        }

        public void EnterMethod(string invocationId, object instance, string method,
            IDictionary<string, object> parameters)
        {
        }

        public void ExitMethod(string invocationId, object returnValue)
        {
        }

        public void Information(string message)
        {
        }

        public void ReceiveResponse(string invocationId, HttpResponseMessage response)
        {
            // Called before the status check, so the entry is removed for failed responses too.
            var requestInfo = GetRequestInfo(invocationId);

            if (response.IsSuccessStatusCode)
            {
                // Guards against building and serializing the object when Info logging is off.
                if (Logger.IsInfoEnabled)
                {
                    // Uri and RequestId are null and elapsed time is -1 when no entry exists for
                    // this invocation id; UserId is null without App.User. The stopwatch was never
                    // stopped, so elapsed time is read here.
                    var logInfo = new
                    {
                        Uri = requestInfo?.Uri?.ToString(),
                        requestInfo?.RequestId,
                        ElapsedMilliseconds = requestInfo?.Stopwatch?.ElapsedMilliseconds ?? -1,
                        UserId = App.User?.Id.ToString()
                    };
                    var logMessage = JsonConvert.SerializeObject(logInfo);
                    Logger.Info("http succeeded: {0}", logMessage);
                }
            }
            else
            {
                Logger.Error("http request failed with status {0}: {1}", response.StatusCode, response.RequestMessage?.RequestUri);
            }
        }

        public void SendRequest(string invocationId, HttpRequestMessage request)
        {
            // Add a request-id which will be send additionally to the server for correlation of requests/responses.
            // Note that the well-known request-id header might already be present
            // or will be added in the future when it becomes standarized:
            // see https://www.rfc-editor.org/rfc/rfc7231.html#section-5.5.3 and/or https://github.com/dotnet/corefx/issues/6576
            var requestId = Guid.NewGuid().ToString();
            request.Headers.Add("Request-Id", requestId);

            //Start measuring time
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var uri = request.RequestUri;
            Logger.Trace("http request started: {0}", uri);

            // Requests can be traced concurrently and Dictionary is not thread-safe, hence the
            // lock; a repeated invocation id overwrites the older entry.
            lock (_requestInfos)
            {
                _requestInfos[invocationId] = new RequestInfo(stopWatch, uri, requestId);
            }
        }

        public void TraceError(string invocationId, Exception exception)
        {
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly Dictionary<string, RequestInfo> _requestInfos = new Dictionary<string, RequestInfo>();

        private RequestInfo GetRequestInfo(string invocationId)
        {
            lock (_requestInfos)
            {
                // Removing on lookup consumes each entry once, so a second response with the same
                // id logs without timing.
                if (_requestInfos.TryGetValue(invocationId, out var requestInfo))
                {
                    _requestInfos.Remove(invocationId);
                }

                return requestInfo;
            }
        }

        private class RequestInfo
        {
            public RequestInfo(Stopwatch stopwatch, Uri uri, string requestId)
            {
                Stopwatch = stopwatch;
                Uri = uri;
                RequestId = requestId;
            }

            public Stopwatch Stopwatch { get; }
            public Uri Uri { get; }
            public string RequestId { get; }
        }
    }
}
