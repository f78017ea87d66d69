/*
 * Marks a type whose cached data can be cleared asynchronously.
 */
using System.Threading.Tasks;

namespace Welrito.Mobile.ViewModels._Helper
{
    public interface IHasClearableCache
    {
        Task ClearCacheAsync();
    }
}
