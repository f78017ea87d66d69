namespace Welrito.Mobile.RestClient.Proxy
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Collections;
    using System.Collections.Generic;
    using Welrito.Mobile.RestClient.Proxy.Models;
    using NLog;
    using System.Text.Json;
    using System.Net.Http;
    using Azure;
    using Azure.Core;
    using Azure.Core.Pipeline;

    public partial class TaltatraClient
    {

        /// <summary>
        /// Get the picture urls, original, small, medium, large for a particular user
        /// </summary>
        /// <param name="cancellationToken">The cancellation token to use.</param>
        /// <exception cref="RequestFailedException">Thrown when the operation returned an invalid status code.</exception>
        [ForwardsClientCalls]
        public virtual async Task<Response<PictureUrls>> GetPictureUrlsAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.GetPictureUrls");
            scope.Start();
            try
            {
                // This call takes no user id, so the picture addresses returned are for the user
                // the client is signed in as.
                return await RestClient.GetPictureUrlsAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }
    }
}
