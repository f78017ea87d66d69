/*
 * Contract that holds identity state: it exposes authenticated and unauthenticated REST clients
 * and a settable unauthenticated HTTP pipeline, persists, fetches and removes an IdentityInfo, and
 * answers whether the user is logged in other than anonymously.
 */
using Azure.Core.Pipeline;
using Welrito.Mobile.RestClient.Proxy;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.Auth
{

    /// <summary>
    /// Handles identity state and issuance of identity infos
    /// </summary>
    public interface IIdentityInfoHandler
    {
        TaltatraClient UnauthenticatedRestClient { get; }
        TaltatraClient AuthenticatedRestClient { get; }
        /// <summary>
        /// Unlike the two clients, this pipeline has a setter, so callers can replace it.
        /// </summary>
        HttpPipeline UnauthenticatedHttpPipeline { get; set; }

        Task PersistAsync(IdentityInfo identityInfo, CancellationToken cancellationToken = default(CancellationToken));

        Task<IdentityInfo> FetchAsync(CancellationToken cancellationToken = default(CancellationToken));

        Task<bool> RemovePersistedInfoAsync(CancellationToken cancellationToken = default(CancellationToken));

        Task<IdentityInfo> GetIdentityInfoAsync(CancellationToken cancellationToken);

        Task<bool> IsLoggedInNonAnonymouslyAsync(CancellationToken cancellationToken);
    }
}
