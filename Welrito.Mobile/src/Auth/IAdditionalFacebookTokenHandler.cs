/*
 * Contract for storing, loading and deleting an AdditionalFacebookToken, with every call taking an
 * optional cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.Auth
{
    public interface IAdditionalFacebookTokenHandler
    {
        Task PersistAsync(AdditionalFacebookToken additionalFacebookToken, CancellationToken cancellationToken = default(CancellationToken));

        Task<AdditionalFacebookToken> FetchAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Unlike the other calls, removal reports its outcome as a bool.
        /// </summary>
        Task<bool> RemovePersistedAdditionalFacebookTokenAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
