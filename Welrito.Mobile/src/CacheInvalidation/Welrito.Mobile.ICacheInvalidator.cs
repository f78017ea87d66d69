/*
 * Contract for clearing the remote cache and the local cache separately.
 */
using System.Threading.Tasks;

namespace Welrito.Mobile.CacheInvalidation
{
    public interface ICacheInvalidator
    {
        Task ClearRemoteCacheAsync();
        Task ClearLocalCacheAsync();
    }
}
