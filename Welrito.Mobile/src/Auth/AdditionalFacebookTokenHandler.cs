/*
 * Saves, loads and deletes a single AdditionalFacebookToken in local secure storage taken from the
 * injected factory, always under the same literal key, so all three methods share one storage
 * slot.
 */
using Welrito.Mobile.MobileStorage;
using System.Threading.Tasks;
using System.Threading;

namespace Welrito.Mobile.Auth
{
    public class AdditionalFacebookTokenHandler : IAdditionalFacebookTokenHandler
    {
        private readonly IMobileStorageFactory _mobileStorageFactory;

        public AdditionalFacebookTokenHandler(IMobileStorageFactory mobileStorageFactory)
        {
            _mobileStorageFactory = mobileStorageFactory;
        }

        public async Task PersistAsync(AdditionalFacebookToken additionalFacebookToken, CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) lets the rest of the method continue without returning to the
            // caller's synchronization context.
            await _mobileStorageFactory.LocalSecureStorage.SetAsync("AdditionalFacebookToken", additionalFacebookToken, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The nullable return type leaves room for no token being stored under the key.
        /// </summary>
        public async Task<AdditionalFacebookToken?> FetchAsync(CancellationToken cancellationToken)
        {
            return await _mobileStorageFactory.LocalSecureStorage.GetAsync<AdditionalFacebookToken>("AdditionalFacebookToken", cancellationToken)
                .ConfigureAwait(false);
        }

        public Task<bool> RemovePersistedAdditionalFacebookTokenAsync(CancellationToken cancellationToken)
        {
            return _mobileStorageFactory.LocalSecureStorage.RemoveAsync("AdditionalFacebookToken", cancellationToken);
        }
    }
}
