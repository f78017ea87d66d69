/*
 * Declares an asynchronous lookup that produces a Config for a query string.
 */
using System.Threading.Tasks;

namespace Welrito.Mobile.Helper
{
    public interface IConfiguration
    {
        Task<Config> GetConfig(string query);
    }
}
