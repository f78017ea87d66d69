#nullable disable

using System;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Core;
using Azure.Core.Pipeline;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.RestClient.Proxy
{
    public partial class TaltatraClient
    {


        /// <summary> Refreshes anonymous JWT. </summary>
        /// <param name="jwt"> Taltatra Authorization JWT. </param>
        /// <param name="anonymousRefreshToken"> Anonymous refresh token. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="jwt"/> or <paramref name="anonymousRefreshToken"/> is null. </exception>
        public async virtual Task<Response<AnonymousAuthResult>> RefreshAnonymousAccessTokenAsync(string jwt, string anonymousRefreshToken, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("TaltatraClient.RefreshAnonymousAccessToken");
            scope.Start();
            try
            {
                // Both the current jwt and the refresh token are passed through unchanged; a null
                // in either surfaces as ArgumentNullException from the inner call after the scope
                // has started.
                return await RestClient.RefreshAnonymousAccessTokenAsync(jwt, anonymousRefreshToken, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }
    }
}
