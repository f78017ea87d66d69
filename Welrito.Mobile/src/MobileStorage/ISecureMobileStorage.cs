/*
 * Asynchronous key-value storage with string, generic reference-type and bool values, removal and
 * key lookup, each call accepting an optional cancellation token.
 */
namespace Welrito.Mobile.MobileStorage
{
    public interface ISecureMobileStorage
    {
        Task SetStringAsync(string key, string value, CancellationToken cancellationToken = default);
        Task SetAsync<T>(string key, T value, CancellationToken cancellationToken = default) where T : class;
        Task<string> GetStringAsync(string key, CancellationToken cancellationToken = default);
        Task<T> GetAsync<T>(string key, CancellationToken cancellationToken = default) where T : class;
        Task SetBoolAsync(string key, bool value, CancellationToken cancellationToken = default);
        Task<bool?> GetBoolAsync(string key, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns a bool result, unlike the void Remove of the synchronous storage.
        /// </summary>
        Task<bool> RemoveAsync(string key, CancellationToken cancellationToken = default);
        Task<bool> ContainsKeyAsync(string key, CancellationToken cancellationToken = default);
    }
}
