/*
 * Stores string values by key through Xamarin.Essentials SecureStorage. When the device's key
 * store fails a one-time probe, it uses an in-memory dictionary owned by each instance instead.
 * Set, get and remove all run inside the same async mutex, so calls on one instance are
 * serialized. The probe result is cached in a static field, so the first probe in the process
 * picks the backend for every instance after it. Values in the fallback dictionary last only as
 * long as the instance that holds them.
 */
namespace Welrito.Mobile.Droid.Impl
{
    using Welrito.Common;
    using Welrito.Mobile.MobileStorage.Wrappers;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Xamarin.Essentials;

    public class SecureStorageWrapperDroid : ISecureStorageWrapper
    {
        /// <summary>
        /// Null until the first probe finishes, then fixed at true or false for the rest of the
        /// process and shared by every instance.
        /// </summary>
        private static bool? _isKeyStoreGood;
        private readonly Dictionary<string, string> _fallbackInMemoryStorage = new Dictionary<string, string>();
        private readonly AsyncMutex _mutex = new AsyncMutex();

        public Task SetAsync(string key, string value, CancellationToken cancellationToken = default) =>
            _mutex.LockAsync(async () =>
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Each call checks the cached probe result, so the backend is chosen per call but
                // stays the same once the probe has run.
                if (!await CheckIfTheDeviceHasWorkingKeyStore().ConfigureAwait(false))
                {
                    _fallbackInMemoryStorage[key] = value;
                    return;
                }

                await SecureStorage.SetAsync(key, value).ConfigureAwait(false);
            }, cancellationToken: cancellationToken);

        public Task<string> GetAsync(string key, CancellationToken cancellationToken = default) =>
            _mutex.LockAsync(async () =>
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (!await CheckIfTheDeviceHasWorkingKeyStore().ConfigureAwait(false))
                {
                    // In the fallback path a missing key gives an empty string, while the
                    // SecureStorage path returns whatever SecureStorage.GetAsync gives for it.
                    return _fallbackInMemoryStorage.TryGetValue(key, out var value) ? value : "";
                }

                return await SecureStorage.GetAsync(key).ConfigureAwait(false);
            }, cancellationToken: cancellationToken);

        public Task<bool> RemoveAsync(string key, CancellationToken cancellationToken = default) =>
            _mutex.LockAsync(async () =>
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (!await CheckIfTheDeviceHasWorkingKeyStore().ConfigureAwait(false))
                {
                    return _fallbackInMemoryStorage.Remove(key);
                }

                return SecureStorage.Remove(key);
            }, cancellationToken: cancellationToken);

        /// <summary>
        /// Writes a test entry and reads it back. A matching value marks the key store as working.
        /// A mismatch or a Java exception marks it as not working. Once cached, the result is not
        /// probed again.
        /// </summary>
        private static async Task<bool> CheckIfTheDeviceHasWorkingKeyStore()
        {
            if (_isKeyStoreGood != null)
            {
                return _isKeyStoreGood.Value;
            }

            try
            {
                await SecureStorage.SetAsync("TestKey", "Data dump").ConfigureAwait(false);
                var result = await SecureStorage.GetAsync("TestKey").ConfigureAwait(false);
                _isKeyStoreGood = result == "Data dump";
            }
            catch (Java.Lang.Exception)
            {
                _isKeyStoreGood = false;
            }

            return _isKeyStoreGood.Value;
        }
    }
}
