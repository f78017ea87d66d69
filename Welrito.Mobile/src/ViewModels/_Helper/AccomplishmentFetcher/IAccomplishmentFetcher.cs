/*
 * Declares fetching of the user's client accomplishments as a read-only list, plus ClearAsync
 * inherited from IClearable. Preload takes only a cancellation-token holder, not UI handlers, and
 * returns nothing to await.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.ViewModels._Helper.AccomplishmentFetcher
{
    public interface IAccomplishmentFetcher : IClearable
    {
        Task<IReadOnlyList<ClientAccomplishment>> GetAllCachedAsync(IHasUiHandlers hasUiHandlers);

        void Preload(IHasRequestsCancellationToken hasRequestsCancellationToken);
    }
}
