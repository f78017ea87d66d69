/*
 * Lets a value computed in the app pass wherever an Azure SDK Response<T> is expected. Value
 * returns the given object, and GetRawResponse returns a private Response that holds only a status
 * code and reason phrase. The one-argument constructor fills these with 200 and "OK".
 */
using System.Collections.Generic;
using System.IO;
using Azure;
using Azure.Core;

namespace Welrito.Mobile.RestClient
{
    /// <summary>
    /// A response made on the app side (a value computed or combined from other requests), so it
    /// can go through the same request pipeline as a server response: status 200 unless given.
    /// </summary>
    public class CustomAzureResponse<T> : Response<T>
    {
        /// <summary>
        /// Built once in the constructor; every GetRawResponse call returns this same instance.
        /// </summary>
        private readonly LocalResponse _rawResponse;

        public CustomAzureResponse(T value) : this(value, "OK", 200)
        {
        }

        public CustomAzureResponse(T value, string reasonPhrase, int status)
        {
            Value = value;
            _rawResponse = new LocalResponse(status, reasonPhrase);
        }

        public override T Value { get; }

        public override Response GetRawResponse() => _rawResponse;

        /// <summary>
        /// A Response with no headers and no body. Every header lookup reports not found, header
        /// enumeration yields an empty array, and ContentStream stays null until someone sets it.
        /// </summary>
        private sealed class LocalResponse : Response
        {
            public LocalResponse(int status, string reasonPhrase)
            {
                Status = status;
                ReasonPhrase = reasonPhrase;
            }

            public override int Status { get; }
            public override string ReasonPhrase { get; }
            public override Stream ContentStream { get; set; }
            /// <summary>
            /// No request was sent, so there is no request id; it starts as an empty string rather
            /// than null.
            /// </summary>
            public override string ClientRequestId { get; set; } = string.Empty;

            /// <summary>
            /// Opens no streams or connections, so there is nothing to release here.
            /// </summary>
            public override void Dispose()
            {
            }

            protected override bool TryGetHeader(string name, out string value)
            {
                value = null;
                return false;
            }

            protected override bool TryGetHeaderValues(string name, out IEnumerable<string> values)
            {
                values = null;
                return false;
            }

            protected override bool ContainsHeader(string name) => false;

            protected override IEnumerable<HttpHeader> EnumerateHeaders() => new HttpHeader[0];
        }
    }
}
