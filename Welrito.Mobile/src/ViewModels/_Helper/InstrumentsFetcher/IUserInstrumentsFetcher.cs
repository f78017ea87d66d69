/*
 * Declares fetching the user's instrument group collections, either all of them or the active ones
 * only, plus a parameterless Preload that returns void.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model;

namespace Welrito.Mobile.ViewModels._Helper.InstrumentsFetcher
{
    public interface IUserInstrumentsFetcher
    {
        void Preload();

        Task<IReadOnlyList<InstrumentGroupCollectionModel>> GetAllInstrumentsAsync(IHasUiHandlers handlers);

        Task<IReadOnlyList<InstrumentGroupCollectionModel>> GetActiveInstrumentsOnlyAsync(IHasUiHandlers handlers);
    }
}
