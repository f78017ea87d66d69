/*
 * Hooks into Microsoft.Rest service client tracing and logs each HTTP response with a non-success
 * status as an NLog error carrying an HttpRequestException built from the status and request URI.
 * RegisterAndEnable must be called to install the interceptor and switch tracing on; every other
 * tracing callback has an empty body.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Microsoft.Rest;
using NLog;

namespace Welrito.Mobile.Logging
{
    public class ErrorReportingServiceClientTracingInterceptor : IServiceClientTracingInterceptor
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        public static void RegisterAndEnable()
        {
            ServiceClientTracing.AddTracingInterceptor(new ErrorReportingServiceClientTracingInterceptor());
            // The interceptor receives callbacks only while tracing is enabled, so the flag is set
            // after adding it.
            ServiceClientTracing.IsEnabled = true;
        }

        public void Configuration(string source, string name, string value)
        {
        }

        public void EnterMethod(string invocationId, object instance, string method, IDictionary<string, object> parameters)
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
            if (!response.IsSuccessStatusCode)
            {
                // RequestMessage is read with ?. so a response without a request still yields a
                // message, with an empty URI part.
                var message = $"http request failed with status {response.StatusCode}: {response.RequestMessage?.RequestUri}";
                Logger.Error(new HttpRequestException(message), message);
            }
        }

        public void SendRequest(string invocationId, HttpRequestMessage request)
        {
        }

        public void TraceError(string invocationId, Exception exception)
        {
        }
    }
}
