/*
 * Single-method contract for types whose state can be reset asynchronously through ClearAsync.
 */
using System.Threading.Tasks;

namespace Welrito.Mobile.ViewModels._Helper
{
    public interface IClearable
    {
        Task ClearAsync();
    }
}
