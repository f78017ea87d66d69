/*
 * Declares fetching the onboarding tracks as a read-only list, with a parameterless Preload that
 * returns nothing to await.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.ViewModels._Helper.OnBoardingSongsFetcher
{
    public interface IOnboardingSongsFetcher
    {
        void Preload();

        Task<IReadOnlyList<ClientGeneralTrack>> GetOnboardingSongsAsync(IHasUiHandlers handlers);
    }
}
