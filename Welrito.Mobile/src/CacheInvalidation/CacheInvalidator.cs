using System.Threading.Tasks;
using Welrito.Mobile.Akavache;
using Welrito.Mobile.Auth;

namespace Welrito.Mobile.CacheInvalidation
{
    /// <summary>
    /// Local: the data cached on the device (Akavache). Remote: the server's cache of the current
    /// user.
    /// </summary>
    public class CacheInvalidator : ICacheInvalidator
    {
        private readonly IAkavacheUtil _akavacheUtil;
        private readonly IAuthManager _authManager;

        public CacheInvalidator(IAkavacheUtil akavacheUtil, IAuthManager authManager)
        {
            _akavacheUtil = akavacheUtil;
            _authManager = authManager;
        }

        public Task ClearRemoteCacheAsync()
        {
            return _authManager.ExecuteServiceAsync(client => client.InvalidateUserCacheAsync());
        }

        public Task ClearLocalCacheAsync()
        {
            return _akavacheUtil.PurgeAllAsync();
        }
    }
}
