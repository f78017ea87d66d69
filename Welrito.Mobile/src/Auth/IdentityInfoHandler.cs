/*
 * Saves, loads and deletes the identity info in local secure storage under a single key, the type
 * name "IdentityInfo" produced by nameof. All three methods share that key, so renaming the
 * IdentityInfo type changes the key and leaves earlier stored data unreachable. The storage is
 * taken from the factory on every call rather than held in a field.
 */
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Welrito.Mobile.MobileStorage;

namespace Welrito.Mobile.Auth
{
    public class IdentityInfoHandler : IIdentityInfoHandler
    {
        private readonly IMobileStorageFactory _mobileStorageFactory;

        public IdentityInfoHandler(IMobileStorageFactory mobileStorageFactory)
        {
            _mobileStorageFactory = mobileStorageFactory;
        }

        public async Task PersistAsync(IdentityInfo identityInfo, CancellationToken cancellationToken = default)
        {
            var secureLocalStorage = _mobileStorageFactory.LocalSecureStorage;
            await secureLocalStorage.SetAsync(nameof(IdentityInfo), identityInfo, cancellationToken);
        }

        public async Task<IdentityInfo> FetchAsync(CancellationToken cancellationToken = default)
        {
            var secureLocalStorage = _mobileStorageFactory.LocalSecureStorage;
            return await secureLocalStorage.GetAsync<IdentityInfo>(nameof(IdentityInfo), cancellationToken);
        }

        public Task<bool> RemovePersistedInfoAsync(CancellationToken cancellationToken = default)
        {
            var secureLocalStorage = _mobileStorageFactory.LocalSecureStorage;
            return secureLocalStorage.RemoveAsync(nameof(IdentityInfo), cancellationToken);
        }
    }
}
