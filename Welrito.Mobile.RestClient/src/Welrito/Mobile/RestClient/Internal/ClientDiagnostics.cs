// Stands in for Azure.Core's internal ClientDiagnostics/DiagnosticScope, which generated clients
// compile in from Azure.Core's shared sources. Written from the calls TaltatraClient and
// TaltatraRestClient make: named operation scopes traced through an ActivitySource, and the
// RequestFailedException raised for a failed response.

#nullable disable

using System;
using System.Diagnostics;

namespace Azure.Core.Pipeline
{
    internal class ClientDiagnostics
    {
        private static readonly ActivitySource Source = new ActivitySource("Welrito.Mobile.RestClient");

        private readonly bool _isActivityEnabled;

        public ClientDiagnostics(ClientOptions options)
        {
            _isActivityEnabled = options?.Diagnostics.IsDistributedTracingEnabled ?? true;
        }

        public DiagnosticScope CreateScope(string name)
        {
            return new DiagnosticScope(_isActivityEnabled ? Source : null, name);
        }

        /// <summary>
        /// The exception for a response with a failing status. The response headers are copied into
        /// <see cref="Exception.Data"/> under their lower-case names (the app reads the download URL
        /// of a forced update from there).
        /// </summary>
        public RequestFailedException CreateRequestFailedException(Response response)
        {
            var exception = new RequestFailedException(response);
            foreach (var header in response.Headers)
            {
                exception.Data[header.Name.ToLowerInvariant()] = header.Value;
            }
            return exception;
        }
    }

    /// <summary> One traced operation: started, possibly failed, ended on dispose. </summary>
    internal sealed class DiagnosticScope : IDisposable
    {
        private readonly ActivitySource _source;
        private readonly string _name;
        private Activity _activity;

        public DiagnosticScope(ActivitySource source, string name)
        {
            _source = source;
            _name = name;
        }

        public void Start()
        {
            _activity = _source?.StartActivity(_name, ActivityKind.Client);
        }

        public void Failed(Exception exception)
        {
            _activity?.SetStatus(ActivityStatusCode.Error, exception?.Message);
        }

        public void Dispose()
        {
            _activity?.Dispose();
        }
    }
}
