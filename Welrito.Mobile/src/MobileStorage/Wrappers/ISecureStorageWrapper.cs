/*
 * Async string-only secure store with set, get and remove, each taking an optional cancellation
 * token.
 */
namespace Welrito.Mobile.MobileStorage.Wrappers
{
    public interface ISecureStorageWrapper
    {
        Task SetAsync(string key, string value, CancellationToken cancellationToken = default);
        Task<string> GetAsync(string key, CancellationToken cancellationToken = default);
        Task<bool> RemoveAsync(string key, CancellationToken cancellationToken = default);
    }
}
