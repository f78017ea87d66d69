/*
 * Chooses the root tab page navigation target, with a default path for the no-instrument case, and
 * reports whether to show the legacy campaign.
 */
using System.Threading.Tasks;
using Welrito.Mobile.Interfaces.UI;

namespace Welrito.Mobile.Helper.RootTabPageNavigator
{
    public interface IRootTabPageNavigator
    {
        Task<string> GetRootTabPageNavTargetAsync(IHasUiHandlers hasUiHandlers, string noInstrumentNavigationTarget = "/NavigationPage/PreRootTabPage");
        Task<bool> IsShowLegacyCampaignAsync();
    }
}
