/*
 * Fetches a maximum difficulty asynchronously with UI handlers and keeps a cache that can be
 * cleared.
 */
using System.Threading.Tasks;
using Welrito.Mobile.Interfaces.UI;

namespace Welrito.Mobile.ViewModels._Helper.MaxDifficultyFetcher
{
    public interface IMaxDifficultyFetcher : IHasClearableCache
    {
        Task<int> GetMaxDifficultyAsync(IHasUiHandlers hasUiHandlers);
    }
}
