/*
 * Puts a prefix and a hyphen in front of every key, then hands each asynchronous secure-storage
 * call, with its cancellation token, to an inner secure store, so one secure store holds separate
 * keys per prefix. Values and results pass through unchanged.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.MobileStorage
{
    public class PrefixedSecureMobileStorage : ISecureMobileStorage
    {
        private readonly ISecureMobileStorage _secureMobileStorage;
        private readonly string _prefix;

        /// <summary>
        /// The factory passes the device id as the prefix.
        /// </summary>
        public PrefixedSecureMobileStorage(ISecureMobileStorage secureMobileStorage, string prefix)
        {
            _secureMobileStorage = secureMobileStorage;
            _prefix = prefix;
        }

        public Task SetStringAsync(string key, string value, CancellationToken cancellationToken = default)
        {
            return _secureMobileStorage.SetStringAsync(PrefixKey(key), value, cancellationToken);
        }

        public Task SetAsync<T>(string key, T? value, CancellationToken cancellationToken = default) where T : class
        {
            // JSON serialization, including of a null value, is done by the inner store.
            return _secureMobileStorage.SetAsync(PrefixKey(key), value, cancellationToken);
        }

        public Task<string?> GetStringAsync(string key, CancellationToken cancellationToken = default)
        {
            return _secureMobileStorage.GetStringAsync(PrefixKey(key), cancellationToken);
        }

        public Task<T?> GetAsync<T>(string key, CancellationToken cancellationToken = default) where T : class
        {
            return _secureMobileStorage.GetAsync<T>(PrefixKey(key), cancellationToken);
        }

        public Task SetBoolAsync(string key, bool value, CancellationToken cancellationToken = default)
        {
            return _secureMobileStorage.SetBoolAsync(PrefixKey(key), value, cancellationToken);
        }

        public Task<bool?> GetBoolAsync(string key, CancellationToken cancellationToken = default)
        {
            return _secureMobileStorage.GetBoolAsync(PrefixKey(key), cancellationToken);
        }

        public Task<bool> RemoveAsync(string key, CancellationToken cancellationToken = default)
        {
            // Only the prefixed key is removed; the result is the inner store's.
            return _secureMobileStorage.RemoveAsync(PrefixKey(key), cancellationToken);
        }

        public Task<bool> ContainsKeyAsync(string key, CancellationToken cancellationToken = default)
        {
            return _secureMobileStorage.ContainsKeyAsync(PrefixKey(key), cancellationToken);
        }

        /// <summary>
        /// Example: prefix "abc" and key "token" give "abc-token", the same key shape
        /// PrefixedMobileStorage uses.
        /// </summary>
        private string PrefixKey(string key)
        {
            return _prefix + "-" + key;
        }
    }
}
