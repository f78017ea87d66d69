/*
 * Fetches the maximum difficulty level once and keeps it in a static field shared by all
 * instances. Access goes through each instance's own semaphore, which lets one caller in at a
 * time. GetMaxDifficultyAsync returns the stored value, or loads it through the web request
 * manager and stores it. ClearCacheAsync empties both the field and the request manager's cached
 * entry under the same lock, so the next call fetches again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels._Helper.MaxDifficultyFetcher
{
    public class MaxDifficultyFetcher : IMaxDifficultyFetcher, IHasClearableCache, IDisposable
    {
        private readonly IWebRequestManager _webRequestManager;
        /// <summary>
        /// Static, so a value loaded by one instance is seen by every instance; null means not
        /// loaded yet.
        /// </summary>
        private static int? _maxDifficulty;
        private readonly SemaphoreSlim _semaphoreSlim;

        public MaxDifficultyFetcher(IWebRequestManager webRequestManager)
        {
            _webRequestManager = webRequestManager;
            // An initial and maximum count of one turns the semaphore into a lock that can be held
            // across awaits.
            _semaphoreSlim = new SemaphoreSlim(1, 1);
        }

        public async Task<int> GetMaxDifficultyAsync(IHasUiHandlers hasUiHandlers)
        {
            await _semaphoreSlim.WaitAsync();

            try
            {
                var maxDifficulty = _maxDifficulty.GetValueOrDefault();
                var isCached = _maxDifficulty.HasValue;
                if (!isCached)
                {
                    // If the fetch throws, the field stays null and the finally block still
                    // releases the lock, so a later call tries again.
                    maxDifficulty = await InternalGetMaxDifficultyAsync(hasUiHandlers);
                    _maxDifficulty = maxDifficulty;
                }
            }
            finally
            {
                _semaphoreSlim.Release();
            }

            return _maxDifficulty.GetValueOrDefault();
        }

        public void Dispose()
        {
            _semaphoreSlim?.Dispose();
        }

        public async Task ClearCacheAsync()
        {
            await _semaphoreSlim.WaitAsync();

            try
            {
                _maxDifficulty = null;
                // Uses the same two key parts that InternalGetMaxDifficultyAsync passes to
                // FetchCached; the two must stay in step for this clear to hit the cached
                // response.
                await _webRequestManager.ClearCacheAsync(nameof(MaxDifficultyFetcher), nameof(InternalGetMaxDifficultyAsync));
            }
            finally
            {
                _semaphoreSlim.Release();
            }
        }

        private async Task<int> InternalGetMaxDifficultyAsync(IHasUiHandlers hasUiHandlers)
        {
            var maxDifficultyResponse = await _webRequestManager
                                               .FetchCached(hasUiHandlers, (client,cToken) => client.GetMaxLevelOfDifficultyCategoriesAsync(cToken), nameof(MaxDifficultyFetcher), nameof(InternalGetMaxDifficultyAsync))
                                               .WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong getting max difficulty")
                                               .RemoveDefaultBusyHandling()
                                               .FetchAndGetAsync();

            // Throws when the response is null, so nothing is stored in that case.
            return maxDifficultyResponse!.Value;
        }
    }
}
