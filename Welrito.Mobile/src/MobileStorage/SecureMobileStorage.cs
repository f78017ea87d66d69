/*
 * Stores typed values asynchronously in a secure string store: strings go straight to the wrapper,
 * objects as JSON and booleans as "True" or "False". Reads return null when the key is missing or
 * a boolean does not parse, and ContainsKeyAsync answers by reading the value.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Welrito.Mobile.MobileStorage.Wrappers;

namespace Welrito.Mobile.MobileStorage
{
    public class SecureMobileStorage : ISecureMobileStorage
    {
        private readonly ISecureStorageWrapper _secureStorageWrapper;

        public SecureMobileStorage(ISecureStorageWrapper secureStorageWrapper)
        {
            _secureStorageWrapper = secureStorageWrapper;
        }

        public Task SetStringAsync(string key, string value, CancellationToken cancellationToken = default)
        {
            // Passes the cancellation token through; no error handling is added here.
            return _secureStorageWrapper.SetAsync(key, value, cancellationToken);
        }

        public Task SetAsync<T>(string key, T? value, CancellationToken cancellationToken = default)
            where T : class
        {
            // A null value is written as the text "null": GetAsync then returns null, while
            // ContainsKeyAsync reports true.
            var stringValue = JsonConvert.SerializeObject(value);
            return SetStringAsync(key, stringValue, cancellationToken);
        }

        public Task<string?> GetStringAsync(string key, CancellationToken cancellationToken = default)
        {
            return _secureStorageWrapper.GetAsync(key, cancellationToken);
        }

        public async Task<T?> GetAsync<T>(string key, CancellationToken cancellationToken = default) where T : class
        {
            var jsonValue = await GetStringAsync(key, cancellationToken)
                .ConfigureAwait(false);

            // Malformed JSON is not caught, so the deserializer's exception faults the returned
            // task.
            return jsonValue != null
                ? JsonConvert.DeserializeObject<T>(jsonValue)
                : null;
        }

        public Task SetBoolAsync(string key, bool value, CancellationToken cancellationToken = default)
        {
            return SetStringAsync(key, value.ToString(), cancellationToken);
        }

        public async Task<bool?> GetBoolAsync(string key, CancellationToken cancellationToken = default)
        {
            var stringValue = await GetStringAsync(key, cancellationToken)
                .ConfigureAwait(false);

            // Any text other than true or false, in any letter case, gives null.
            return stringValue != null && bool.TryParse(stringValue, out var boolValue)
                ? boolValue
                : null;
        }

        public Task<bool> RemoveAsync(string key, CancellationToken cancellationToken = default)
        {
            return _secureStorageWrapper.RemoveAsync(key, cancellationToken);
        }

        public async Task<bool> ContainsKeyAsync(string key, CancellationToken cancellationToken = default)
        {
            // Reads the whole value and reports true for any non-null result from the wrapper.
            return await _secureStorageWrapper.GetAsync(key, cancellationToken)
                .ConfigureAwait(false) != null;
        }
    }
}
